using System.Linq;
using System.Text;
using System.Threading;
using Amt2k.Core.ViewModels;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
	// Configuration → Communication, as a user runs it against the panel stand-in.
	[Collection("PanelExchange")]
	public class CommunicationTests
	{
		// Presses Save and waits for the screen to be done with it; what the dialogs printed meanwhile.
		internal static string Save(Phone phone)
		{
			// Only text printed after this point is searched, so a marker left by an earlier save
			// does not end the wait.
			int from = Printed(phone).Length;
			phone.Do("SaveChangesCommand");
			// Waits up to 300 × 100 ms = 30 s with no assertion of its own; callers check what
			// comes back.
			for (int i = 0; i < 300 && !Printed(phone).Substring(from).Contains("[loading done]") && !Printed(phone).Substring(from).Contains("[error]"); i++)
				Thread.Sleep(100);
			return Printed(phone).Substring(from);
		}

		// The dialogs print from other threads through the synchronized Console.Out: read it under the same lock.
		internal static string Printed(Phone phone)
		{
			lock (System.Console.Out) return phone.Output;
		}

		// The panel holds these bytes (its EEPROM or one of its parameters).
		internal static bool Holds(PanelState panel, params byte[] bytes)
		{
			// Tries every start offset where the pattern fits. For example, an area of 5 and a
			// pattern of 2 give offsets 0 to 3. A pattern longer than the area gives an empty
			// range, so the check is false.
			bool In(byte[] area) => Enumerable.Range(0, System.Math.Max(0, area.Length - bytes.Length + 1)).Any(i => area.Skip(i).Take(bytes.Length).SequenceEqual(bytes));
			lock (panel) return In(panel.Eeprom) || panel.Parameters.Values.Any(In);
		}

		internal static bool Holds(PanelState panel, string text) => Holds(panel, Encoding.ASCII.GetBytes(text));

		internal static void Open(Phone phone, string section, string screen)
		{
			phone.Tap(section);
			// The category menu is the first cell screen that is not Configuration; the second
			// wait needs a screen other than it.
			var menu = phone.WaitFor<BaseCellViewModel>(v => !(v is ConfigurationViewModel) && phone.Cells.Length > 0);
			phone.Tap(screen);
			phone.WaitFor<BaseCellViewModel>(v => v != menu && phone.Cells.Length > 0);
		}

		internal static Phone Configure(string model)
		{
			var phone = new Phone(model).Login();
			phone.Tap("Configurar Central");
			phone.WaitFor<ConfigurationViewModel>();
			return phone;
		}

		[Theory]
		[InlineData("AMT 8000")]
		[InlineData("AMT 2018 E/EG")]
		public void TelephoneAccountAndPeriodicTestAreSavedAndReadBack(string model)
		{
			using var phone = Configure(model);
			Open(phone, "Comunicação", "Telefones");
			phone.SetCell(1, "12a4");
			Assert.Contains("[error] Monitoramento #2 deve conter somente números", Save(phone));
			// The refused cell is cleared first, or the next save would stop on the same error.
			phone.SetCell(1, "");
			phone.SetCell(0, "1133445566");
			Assert.Contains("[loading done]", Save(phone));
			Assert.Equal("1133445566", phone.Cell(0).ItemValue);
			// The number is held as packed digits: 1133445566 becomes 11 33 44 55 66.
			Assert.True(Holds(phone.Panel.State, 0x11, 0x33, 0x44, 0x55, 0x66));
			phone.Back();

			phone.Tap("Contas de monitoramento");
			phone.WaitFor<CommunicationMonitoredAccountViewModel>();
			phone.SetCell(0, "12G4");
			Assert.Contains("[error] A conta", Save(phone));
			phone.SetCell(0, "0C12");
			// This save's text is not checked; the read-back and the held bytes check it instead.
			Save(phone);
			Assert.Equal("0C12", phone.Cell(0).ItemValue);
			// Account 0C12 is held as AC 12, with the digit 0 kept as A.
			Assert.True(Holds(phone.Panel.State, 0xAC, 0x12));
			phone.Back();

			phone.Tap("Teste periódico");
			phone.WaitFor<CommunicationPeriodicTestViewModel>();
			phone.SetCell(2, "25:61");
			Assert.Contains("[error] A hora informada não é válida", Save(phone));
			phone.SetCell(0, "24");
			phone.SetCell(2, "10:25");
			Save(phone);
			Assert.Equal(new[] { "24", "10:25" }, new[] { phone.Cell(0).ItemValue, phone.Cell(2).ItemValue });
		}

		// A radio choice replaces the one before it, and the choice is what the panel keeps.
		[Theory]
		[InlineData("AMT 8000", "Protocolo monitoramento #1", 1)]
		[InlineData("AMT 8000", "Modo de reportagem", 4)]
		[InlineData("AMT 2018 E/EG", "Modo de reportagem", 3)]
		public void ARadioChoiceIsSavedAlone(string model, string screen, int choice)
		{
			using var phone = Configure(model);
			Open(phone, "Comunicação", screen);
			phone.Tap(choice);
			Save(phone);
			// Exactly one cell, the tapped index, may read "true" after the save.
			Assert.Equal(new[] { choice }, Enumerable.Range(0, phone.Cells.Length).Where(i => phone.Cell(i).ItemValue == "true"));
		}
	}
}
