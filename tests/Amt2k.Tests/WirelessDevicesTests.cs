using System.Threading.Tasks;
using Amt2k.Core;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol;
using PanelSimulator;
using Xunit;
using static Amt2k.Tests.DevicesAmt8000Tests;

namespace Amt2k.Tests
{
	// Wireless devices learned into a slot (the stand-in plays the device), refused when already recorded, removed.
	[Collection("PanelExchange")]
	public class WirelessDevicesTests
	{
		// AMT 8000 reports a device already recorded as an invalid RF (its status 03 and 04 both read so); the AMT 2018
		// family (here the AMT 2118 EG, whose menu offers it) says "already recorded".
		[Theory]
		[InlineData("AMT 8000", "Dispositivos", "Sensor", 1, "Dispositivo RF inválido!")]
		[InlineData("AMT 2118 EG", "Dispositivos sem fio", "Controle", 2, "Dispositivo já gravado!")]
		public void AddsRefusesTheSameAndRemovesADevice(string model, string menu, string type, int slot, string recorded)
		{
			using var phone = new Phone(model).Login();
			phone.Tap("Configurar Central");
			phone.WaitFor<ConfigurationViewModel>();
			phone.Tap(menu);
			// Any loaded screen other than Configuration is the chosen device menu.
			var devices = phone.WaitFor<BaseViewModel>(v => phone.Cells.Length > 0 && !(v is ConfigurationViewModel));
			foreach (var (screen, message) in new[] { ("Cadastrar dispositivo sem fio", "cadastrado com sucesso"), ("Remover dispositivo sem fio", "removido com sucesso") })
			{
				phone.Tap(screen);
				phone.WaitFor<BaseViewModel>(v => v != devices && phone.Cells.Length > 0);
				phone.Tap(type);
				// The title names the type in lower case, which marks that type's slot list as
				// loaded.
				phone.WaitFor<BaseViewModel>(v => v.Title != null && v.Title.Contains(type.ToLower()) && phone.Cells.Length > 1);
				// Saving without a slot prints "Nenhum índice selecionado!"; Output keeps both
				// passes, so Split gives 2 parts on the first pass and 3 on the second.
				phone.Do("SaveChangesCommand");
				Until(() => phone.Output.Split("Nenhum índice selecionado!").Length == (message.StartsWith("cadastrado") ? 2 : 3));
				phone.Tap(slot);
				phone.Do("SaveChangesCommand");
				Until(() => phone.Output.Contains(message));
				// The same slot saved again must give the already-recorded or not-registered
				// answer.
				phone.Do("SaveChangesCommand");
				Until(() => phone.Output.Contains(screen.StartsWith("Cadastrar") ? recorded : "Dispositivo não está cadastrado!"));
				// Two screens back is the device menu again.
				phone.Back();
				phone.Back();
				phone.WaitFor<BaseViewModel>(v => v == devices);
			}
		}

		// Learning goes on for two polls, then the device is recorded; the same slot, or the same RF id in another slot,
		// is already recorded; nothing heard is an invalid RF. Removing a device that is not there says so (the ANM 24 NET
		// has no such answer: it cannot remove). The ANM 24 NET reads the signal level of what it has.
		[Theory]
		[InlineData("AMT 8000", 1, 3, 4, CommandTypes.WIRELESSADDDEVICEINVALID, CommandTypes.NotFoundDevice)]
		[InlineData("ANM 24 NET", 1, 5, 6, CommandTypes.WIRELESSADDDEVICEINVALID, CommandTypes.WIRELESSADDDEVICEINVALID)]
		[InlineData("AMT 2118 EG", 0, 101, 102, CommandTypes.WIRELESSADDDEVICEALREADYRECORDED, CommandTypes.NotFoundDevice)]
		public Task LearnsRefusesAndRemoves(string model, int type, int slot, int other, CommandTypes recorded, CommandTypes notThere) => OnlineTests.Run(model, async (panel, central) =>
		{
			var wireless = DataService.Instance.WirelessDevicesInformation;
			// Learning takes three calls, the first two answering retry, so Learn returns the
			// third answer.
			async Task<CommandTypes> Learn(int at)
			{
				var answer = await wireless.AddDevice(type, at);
				for (int i = 1; i < 3; i++) answer = await wireless.AddDevice(type, at);
				return answer;
			}
			var answers = new[] { await wireless.AddDevice(type, slot), await wireless.AddDevice(type, slot), await wireless.AddDevice(type, slot) };
			Assert.Equal(new[] { CommandTypes.WIRELESSADDDEVICERETRY, CommandTypes.WIRELESSADDDEVICERETRY, CommandTypes.WIRELESSADDDEVICEACK }, answers);
			// The ANM 24 NET reads level 8; the others answer 0xFF.
			Assert.Equal(model == "ANM 24 NET" ? 8 : 0xFF, await wireless.DeviceSignalLevel(type, slot));
			Assert.Equal(recorded, await wireless.AddDevice(type, slot));
			PanelConsole.Run(panel.State, "device " + (panel.State.Wireless.NextRf - 1).ToString("X6"));
			Assert.Equal(recorded, await Learn(other));
			PanelConsole.Run(panel.State, "device none");
			Assert.Equal(CommandTypes.WIRELESSADDDEVICEINVALID, await Learn(other));
			Assert.Equal(CommandTypes.Success, await wireless.DeleteDevice(type, slot));
			// A second delete of the same slot finds nothing there.
			Assert.Equal(notThere, await wireless.DeleteDevice(type, slot));
		});
	}
}
