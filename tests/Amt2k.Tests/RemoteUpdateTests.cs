using System;
using System.IO;
using System.Linq;
using System.Threading;
using Amt2k.Core.ViewModels;
using Xunit;

namespace Amt2k.Tests
{
	// UpdateFirmware through the app: AMT 8000 from Online → Firmware (the panel downloads and installs its firmware),
	// ANM 24 NET offered by the Menu at login for an obligatory offer (the image fetched through the panel goes to its
	// bootloader in fragments). The confirm dialogs are answered "s".
	[Collection("PanelExchange")]
	public class RemoteUpdateTests
	{
		static Phone Start(string model, int confirms, int mode = 0)
		{
			// The confirm dialogs read Console input, one "s" line per confirm; the ANM 24 NET
			// asks twice.
			Console.SetIn(new StringReader(string.Concat(Enumerable.Repeat("s\n", confirms))));
			var phone = new Phone(model);
			phone.Panel.State.OfferObligatory = 1;
			// as Phone.Login, without waiting for the Menu: the ANM 24 NET's goes on to the update at once
			phone.Set("ConnectionMode", mode);
			// Every field is set whatever the mode; the login screen uses those its mode needs.
			foreach (var (property, value) in new[] { ("IpAddress", "127.0.0.1"), ("PortAddress", phone.Panel.Port.ToString()), ("Password", "123456"),
				("Account", phone.Panel.State.Account), ("MacAddress", phone.Panel.State.Mac) })
				phone.Set(property, value);
			phone.Do("ClickloginCommand");
			// The AMT 8000 reaches the update only from Online → Firmware.
			if (model == "AMT 8000")
			{
				MessagesTests.Settle<MenuViewModel>(phone);
				Firmware(phone).Tap("Verificar atualização");
			}
			MessagesTests.Settle<UpdateFirmwareViewModel>(phone);
			// Starts the update the screen offers.
			phone.Do("SaveChangesCommand");
			return phone;
		}

		// Menu → Online → Firmware
		static Phone Firmware(Phone phone)
		{
			phone.Tap("Online");
			MessagesTests.Settle<OnlineMainViewModel>(phone);
			phone.Tap("Firmware");
			MessagesTests.Settle<OnlineFirmwareViewModel>(phone);
			return phone;
		}

		static bool Shown(Phone phone, string text, int seconds)
		{
			// seconds × 10 passes of 100 ms.
			for (int i = 0; i < seconds * 10 && !phone.Output.Contains(text); i++)
				Thread.Sleep(100);
			// Checked again so text arriving during the last sleep still counts.
			return phone.Output.Contains(text);
		}

		// The update runs to its end, the app reconnects and reads the panel again: Online → Firmware shows the new version.
		[Theory]
		[InlineData("AMT 8000", 1, "[success] Central atualizada com sucesso!", "2.1.0")]
		[InlineData("ANM 24 NET", 2, "[success] Central atualizada com sucesso!", "1.5")]
		public void UpdatesToTheEndAndShowsTheNewVersion(string model, int confirms, string done, string version)
		{
			using var phone = Start(model, confirms);
			Assert.True(Shown(phone, done, 150));
			// The update screen settles before the Back presses walk down to the Menu.
			MessagesTests.Settle<UpdateFirmwareViewModel>(phone);
			while (!(phone.ViewModel is MenuViewModel))
				phone.Back();
			Assert.Equal(version, Firmware(phone).Cell(1).ItemValue);
		}

		// Away from the panel's network the update is refused: AMT 8000 by account (IP receiver), ANM 24 NET other than local.
		[Theory]
		[InlineData("AMT 8000", 0, 1, "Conecte na central de alarme pelo IP local ou Cloud para realizar a atualização!")]
		[InlineData("ANM 24 NET", 1, 1, "Conecte na central de alarme pelo IP local para realizar a atualização!")]
		[InlineData("ANM 24 NET", 1, 2, "Conecte na central de alarme pelo IP local para realizar a atualização!")]
		public void RefusedAwayFromThePanel(string model, int confirms, int mode, string error)
		{
			using var phone = Start(model, confirms, mode);
			Assert.True(Shown(phone, "[error] " + error, 10));
			// -1 and false: the panel never started a download nor entered its bootloader.
			Assert.Equal(-1, phone.Panel.State.Download);
			Assert.False(phone.Panel.State.Bootloader);
		}

		// AMT 8000: the panel drops off while it downloads; the app tells the download failed, the panel keeps its version.
		[Fact]
		public void AnInterruptedConnectionIsReported()
		{
			using var phone = Start("AMT 8000", 1);
			// Waiting for 25% makes the stop fall during the download.
			Assert.True(Shown(phone, "[progress] Baixando Atualização...: 25%", 30));
			phone.Panel.Stop();
			Assert.True(Shown(phone, "[error] Ocoreu falha no dowload do firmware", 120));
			// The panel still holds 2.0.5.
			Assert.Equal(new byte[] { 2, 0, 5 }, phone.Panel.State.Version);
		}
	}
}
