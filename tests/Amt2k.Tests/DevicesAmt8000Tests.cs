using System;
using System.Threading;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Xunit;

namespace Amt2k.Tests
{
	// AMT 8000: a sensor's, a remote button's, a keypad's and a siren's settings and the RF channel, and the sensors' test mode.
	[Collection("PanelExchange")]
	public class DevicesAmt8000Tests
	{
		/// <summary>
		/// Polls up to 200 × 100 ms = 20 s, then asserts once more so a timeout fails the test.
		/// </summary>
		internal static void Until(Func<bool> done)
		{
			for (int i = 0; i < 200 && !done(); i++)
				Thread.Sleep(100);
			Assert.True(done());
		}

		// Each path from Configuration (menu texts, then list rows), the option tapped, then the panel's parameter
		// (read command, index) and the byte the choice lands at; reopened, the screen shows what the panel holds.
		[Theory]
		[InlineData("Sensores,Configurações,0", 3, 0x3660, 0xFF, 0, 2)]     // sensor 1: sensitivity level 2
		[InlineData("Dispositivos,Controles,2,0", 3, 0x3651, 0xFF, 2, 2)]   // remote 2, button 1: arm
		[InlineData("Dispositivos,Teclados,1", 3, 0x3223, 0xFF, 1, 2)]      // keypad 2: partition 2
		[InlineData("Dispositivos,Sirenes,Sirenes,0", 4, 0x3222, 0xFF, 0, 3)] // siren 1: partition 3
		[InlineData("Dispositivos,Sirenes,Configurações", 2, 0x3224, 0xFF, 0, 2)] // beep on partition 2
		[InlineData("Dispositivos,Canal RF", 3, 0x363A, 0, 0, 10)]         // channel 10
		public void SavesADeviceSettingAndReadsItBack(string path, int option, int command, int index, int at, int expected)
		{
			using var phone = new Phone("AMT 8000").Login();
			phone.Tap("Configurar Central");
			phone.WaitFor<ConfigurationViewModel>();
			var steps = path.Split(',');
			// Ends as the list screen the last step was tapped on; Back has to lead to it.
			object screen = null;
			foreach (var step in steps)
			{
				screen = phone.ViewModel;
				// A numeric step is a row index, and anything else is a cell text.
				if (int.TryParse(step, out int row)) phone.Tap(row); else phone.Tap(step);
				phone.WaitFor<BaseViewModel>(v => v != screen && phone.Cells.Length > 0);
			}
			phone.Tap(option);
			phone.Do("SaveChangesCommand");
			var stored = phone.Panel.State.Parameters;
			// The parameter exists only once the panel has taken the write, and the save runs
			// asynchronously, so this is polled. For example, 0xFF, 0 or 2 is the index byte of
			// the key.
			Until(() => stored.TryGetValue((command, (byte)index), out var bytes) && bytes[at] == expected);
			phone.Back();
			phone.WaitFor<BaseViewModel>(v => v == screen && phone.Cells.Length > 0);
			// Reopens the same last step, as a row when it is numeric or by its text otherwise.
			phone.Tap(int.TryParse(steps[^1], out int last) ? phone.Cells[last] : phone.Cell(steps[^1]));
			phone.WaitFor<BaseViewModel>(v => v != screen && phone.Cells.Length > 0);
			Assert.Equal("true", phone.Cell(option).ItemValue);
		}

		[Fact]
		public void TurnsTheSensorTestModeOnAndOff()
		{
			using var phone = new Phone("AMT 8000").Login();
			phone.Tap("Configurar Central");
			phone.WaitFor<ConfigurationViewModel>();
			foreach (var on in new[] { true, false })
			{
				phone.Tap("Modo Teste Sensores");
				phone.WaitFor<ModeTestViewModel>();
				// The cell starts opposite to the target: false before turning on, true before
				// turning off.
				Assert.Equal((!on).ToString().ToLower(), phone.Cell(0).ItemValue);
				phone.Tap(0);
				phone.Do("SaveChangesCommand");
				Until(() => phone.Output.Contains(on ? "habilitado com Sucesso" : "desabilitado com Sucesso"));
				Assert.Equal(on, phone.Panel.State.Wireless.TestMode);
				phone.Back();
				phone.WaitFor<ConfigurationViewModel>();
			}
			// a panel already in test mode keeps it when the screen is saved untouched
			phone.Panel.State.Wireless.TestMode = true;
			phone.Tap("Modo Teste Sensores");
			// The state was set directly on the panel, so the wait is for the screen to read it as
			// "true".
			phone.WaitFor<ModeTestViewModel>(v => phone.Cells.Length > 0 && phone.Cell(0).ItemValue == "true");
			// Search from here so that the earlier rounds' "com Sucesso" does not end the wait.
			var said = phone.Output.Length;
			phone.Do("SaveChangesCommand");
			Until(() => phone.Output.IndexOf("com Sucesso", said) >= 0);
			Assert.True(phone.Panel.State.Wireless.TestMode);
		}

		// Asked (2), the panel answers the test mode last set (1 on, 0 off).
		[Theory]
		[InlineData(1, "true")]
		[InlineData(0, "false")]
		public Task SetsAndAsksTheTestMode(int flag, string asked) => OnlineTests.Run("AMT 8000", async (panel, central) =>
		{
			var sensors = DataService.Instance.SensorsInformationAmt8000;
			Assert.True(await sensors.EnableDisableModeTest(flag));
			// 2 is the query, and the answer comes back as a string.
			Assert.Equal(asked, await sensors.VerifyModeTest(2));
		});
	}
}
