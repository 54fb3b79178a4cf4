/*
 * Drives the app's online features against a PanelServer whose PanelState each test sets up and
 * checks, in two ways. Run points DataService's shared singleton straight at a freshly started
 * server and hands the test its Information objects, while the Phone tests tap through the screens
 * as a user would. Both share DataService.Instance and the static refresh timer, so the class sits
 * in the PanelExchange collection, which xUnit does not run in parallel with other members of that
 * collection. Phone tests keep their phone in _phone so Dispose can stop the refresh, wait for
 * quiet and release it. Until, Quiet and HoldsBusyWhileRefreshing poll because the screens refresh
 * unprompted.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralModel = Amt2k.Core.Models.CentralModel;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
	// The Information classes as DataService hands them out, on a local connection to the panel stand-in.
	[Collection("PanelExchange")]
	public class OnlineTests : IDisposable
	{
		/// <summary>
		/// Set only by Open; it stays null for the Run-based tests, so Dispose does nothing for
		/// them.
		/// </summary>
		Phone _phone;

		/// <summary>
		/// Keeps the phone so Dispose releases it after the test, whether it passed or failed.
		/// </summary>
		Phone Open(string model) => _phone = new Phone(model);

		// The live screens' refresh timer is static: stopped, and what it started let finish, before the panel goes, so
		// that it does not reach into the next test.
		public void Dispose()
		{
			if (_phone == null)
				return;
			// Any instance reaches the shared timer, so a fresh BaseViewModel is enough to cancel
			// what an earlier screen started.
			new BaseViewModel().CancelPeriodicRefreshCommand.Execute(null);
			// Waits out refreshes already under way before the phone and its panel are disposed.
			Quiet(_phone);
			_phone.Dispose();
		}

		internal static async Task Run(string model, Func<PanelServer, ICentralInformation, Task> test)
		{
			var panel = new PanelServer(new PanelState(model));
			panel.Start(0);
			try
			{
				DataService.Instance.CleanAll();
				DataService.Instance.CurrentConnectedCentral = new CentralModel { IpAddress = "127.0.0.1", PortAddress = panel.Port.ToString(), Password = "123456" };
				var central = DataService.Instance.CentralInformation;
				await central.ConnectAsyncLocal();
				Assert.True(central.IsConnected);
				await test(panel, central);
				// Checked after the test body, so a protocol error logged along the way fails the
				// test even if its own asserts passed.
				Assert.Empty(central.ProtocolErrors.ErrorList);
			}
			finally { panel.Stop(); }
		}

		/// <summary>
		/// The AMT 8000 keys partition one as ItemKeysAmt8000.AlarmPart_1 cast to ItemKeys, other
		/// models as ItemKeys.PartOne. The value is a string parsed as bool, and a missing entry
		/// throws.
		/// </summary>
		static bool Armed(OnlineWrapper live, bool amt8000)
		{
			return bool.Parse(live.Partitions.PartitionsList.Find(p => p.Key == (amt8000 ? (ItemKeys)ItemKeysAmt8000.AlarmPart_1 : ItemKeys.PartOne)).Value);
		}

		[Theory]
		[InlineData("AMT 8000")]
		[InlineData("AMT 2018 E/EG")]
		public Task ArmsAndDisarmsAPartition(string model) => Run(model, async (panel, central) =>
		{
			var online = DataService.Instance.OnlineInformation;
			var partition = central.IsAmt8000 ? PartitionType.SectorOne : PartitionType.A;
			panel.State.Partitioned = true;
			// Each EnablePartition call toggles the partition, so three calls read back armed,
			// disarmed, armed.
			foreach (var armed in new[] { true, false, true })
			{
				Assert.True(await online.EnablePartition(partition));
				Assert.Equal(armed, Armed(await online.Request(), central.IsAmt8000));
			}
			Assert.True(await online.EnablePartition(PartitionType.All));   // Completo, off with one partition armed: arms all
			// Index 1 is the second partition, which only the Completo command can have armed
			// here.
			Assert.True(panel.State.Partitions[1]);
			for (int i = 0; i < 2; i++)   // Desligar sirene disarms, and leaves a disarmed panel disarmed
			{
				Assert.True(await online.DisableAlarm());
				Assert.False(Armed(await online.Request(), central.IsAmt8000));
			}
		});

		[Theory]
		[InlineData("AMT 8000")]
		[InlineData("ANM 24 NET")]
		[InlineData("AMT 2018 E/EG")]
		public Task SwitchesAPgm(string model) => Run(model, async (panel, central) =>
		{
			var online = DataService.Instance.OnlineInformation;
			// On and then off, so the second pass shows that the PGM really switches back.
			foreach (var on in new[] { true, false })
			{
				Assert.True(await online.EnablePgm(1, on));
				Assert.Equal(on, panel.State.Pgms[0]);
				// On the AMT 8000 the PGM is checked only at the panel, not in the status read
				// back.
				if (model != "AMT 8000")
					Assert.Equal(on, bool.Parse((await online.Request()).PGMs[0].Active.Value));
			}
		});

		[Theory]
		[InlineData("AMT 8000")]
		[InlineData("AMT 2018 E/EG")]
		public Task BypassesAZoneAndClearsTheTriggered(string model) => Run(model, async (panel, central) =>
		{
			var online = DataService.Instance.OnlineInformation;
			var live = await online.Request();
			// Only zone 2 is marked. ZonesCancelling sends the whole group, so zone 1 must come
			// back not bypassed.
			live.ZonesGroup[2].CancelledZone.Value = "True";
			Assert.True(await online.ZonesCancelling(live.ZonesGroup));
			live = await online.Request();
			Assert.True(bool.Parse(live.ZonesGroup[2].CancelledZone.Value));
			Assert.False(bool.Parse(live.ZonesGroup[1].CancelledZone.Value));
			// Fired directly in PanelState, so the next Request has to report it.
			panel.State.TriggeredZones[4] = true;
			Assert.True(bool.Parse((await online.Request()).ZonesGroup[4].TriggeredZone.Value));
			// CleanTriggeredZones returns false on the AMT 8000 and the trigger stays; other
			// models return true and clear it, hence the two mirrored asserts.
			Assert.Equal(!central.IsAmt8000, await online.CleanTriggeredZones());
			Assert.Equal(central.IsAmt8000, bool.Parse((await online.Request()).ZonesGroup[4].TriggeredZone.Value));
		});

		[Theory]
		[InlineData("AMT 8000")]
		[InlineData("AMT 2018 E/EG")]
		public Task WritesZonesAndPasswordsAndReadsThemBack(string model) => Run(model, async (panel, central) =>
		{
			var zonesInformation = DataService.Instance.ZonesInformation;
			var zones = await zonesInformation.Request();
			// Changed locally and written with Update. The fresh Request afterwards proves the
			// values come from the panel, and zone 2 still false shows that only zone 1 changed.
			zones.WarningsToCancelZone.Value = "3";
			zones.Zones[1].FastZone.Value = "True";
			await zonesInformation.Update(zones);
			zones = await zonesInformation.Request();
			Assert.Equal("3", zones.WarningsToCancelZone.Value);
			Assert.True(bool.Parse(zones.Zones[1].FastZone.Value));
			Assert.False(bool.Parse(zones.Zones[2].FastZone.Value));

			var passwordInformation = DataService.Instance.PasswordInformation;
			var passwords = await passwordInformation.Request();
			passwords.MasterPassword.Value = "4321";
			await passwordInformation.Update(passwords);
			Assert.Equal("4321", (await passwordInformation.Request()).MasterPassword.Value);
		});

		[Fact]
		public Task ArmsTheAnm24NetInStayAndDisarmsIt() => Run("ANM 24 NET", async (panel, central) =>
		{
			var online = DataService.Instance.OnlineInformation;
			foreach (var stay in new[] { true, false })
			{
				Assert.True(await online.EnablePartition(PartitionType.Stay));
				var partitions = (await online.Request()).Partitions.PartitionsList;
				// Each Stay call toggles Parcial, True on the first pass and False on the second,
				// while Completo stays False throughout.
				Assert.Equal(new[] { "False", stay.ToString() }, partitions.Take(2).Select(p => p.Value));   // Completo, Parcial
			}
		});

		[Theory]
		[InlineData("AMT 8000", "low", "Bateria Baixa")]
		[InlineData("AMT 8000", "absent", "Bateria Ausente")]
		[InlineData("AMT 8000", "full", "Bateria Ativa")]
		[InlineData("AMT 2018 E/EG", "low", "Bateria Baixa")]
		[InlineData("AMT 2018 E/EG", "absent", "Bateria Ausente")]
		[InlineData("AMT 2018 E/EG", "full", "Bateria Ativa")]
		public Task ReadsTheBatteryStatus(string model, string battery, string status) => Run(model, async (panel, central) =>
		{
			// Battery takes console-style arguments; here one of low, absent or full.
			PanelConsole.Battery(panel.State, new[] { battery });
			Assert.Equal(status, (await DataService.Instance.OnlineInformation.Request()).BatteryStatus.Value);
		});

		/// <summary>
		/// Polls every 100 ms for up to about 10 s, then asserts once more, so a timeout fails the
		/// test instead of hanging it.
		/// </summary>
		static void Until(Func<bool> done)
		{
			for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
			Assert.True(done());
		}

		// Waits until the screen's own refreshes are over (nothing printed, no exchange with the panel, for 0.7 s), as a user
		// does before a tap: a command sent during a refresh finds the connection busy.
		static void Quiet(Phone phone)
		{
			// still counts consecutive 100 ms samples with an unchanged output length. Seven in a
			// row end the wait, and 100 samples, about 10 s, cap it without failing. Because seen
			// starts at -1, the first sample always resets the count.
			for (int still = 0, i = 0, seen = -1; still < 7 && i < 100; i++, Thread.Sleep(100))
				(still, seen) = phone.Output.Length == seen ? (still + 1, seen) : (0, phone.Output.Length);
		}

		// Through the app: a partition armed from its cell, a zone fired at the panel shows on OnlineMain and the alarm is
		// disabled there, a zone bypassed on OnlineZones.
		[Theory]
		[InlineData("AMT 8000", "Partição 1")]
		[InlineData("AMT 2018 E/EG", "Partição A")]
		public void ArmsDisablesTheAlarmAndBypassesAZone(string model, string partition)
		{
			var phone = Open(model);
			// Set before login so the screen reads the partitioning during its Init.
			PanelConsole.Partitioned(phone.Panel.State, new[] { "on" });
			phone.Login().Tap("Online");
			phone.WaitFor<OnlineMainViewModel>(v => v.TimePeriodicTask == 15);   // its Init done: partitioning read
			phone.Tap("Ativar/Desativar");
			// Waits until the partition's own cell exists, because the cells arrive only after the
			// read.
			phone.WaitFor<OnlinePartitionsViewModel>(v => phone.Cells.Any(c => ((CellViewModel)c).CellDisplayText == partition));
			Quiet(phone);
			phone.Tap(partition);
			// Both conditions hold: the panel is armed and the app has reported completion, so the
			// next step does not collide with that exchange.
			Until(() => phone.Panel.State.Partitions[0] && phone.Output.Contains("Processo concluído"));
			// Zone "3" fired here is the one that shows as triggered in cell 2 at the end.
			PanelConsole.Trigger(phone.Panel.State, new[] { "3" });
			Quiet(phone);
			phone.Back();
			var main = phone.WaitFor<OnlineMainViewModel>(v => v.AlarmStatusText == "A sirene disparou");
			Assert.Equal("A sirene disparou", main.AlarmStatusText);
			Quiet(phone);
			phone.Do("GoToDisableAlarm");
			Until(() => main.AlarmStatusText == "Desligada" && phone.Output.Contains("[success] Sirene desligada."));
			// Disabling the alarm must both silence the siren and disarm partition 0.
			Assert.False(phone.Panel.State.Siren || phone.Panel.State.Partitions[0]);
			phone.Tap("Zonas");
			phone.WaitFor<OnlineZonesViewModel>();
			Quiet(phone);
			phone.Do("ToggleButtonCommand");
			phone.Tap(4);
			phone.Do("NullifyCommand");
			Until(() => phone.Output.Contains("Zonas anuladas com sucesso!"));
			var zones = phone.Cells.Cast<OnlineZoneCellViewModel>().ToArray();
			// Cell 4 is bypassed both at the panel and on screen, and the zone fired earlier still
			// shows as triggered.
			Assert.True(phone.Panel.State.BypassedZones[4] && zones[4].ZoneIsCancelled && zones[2].ZoneIsTriggered);
		}

		// Through the app: battery, clock and firmware as the panel has them; PGM 1 switched on where OnlineMain offers PGMs.
		[Theory]
		[InlineData("AMT 8000", "Nível da bateria", "Baixo", "2.0.5")]
		[InlineData("AMT 2018 E/EG", "Tensão da bateria", "10.49 V", "6.3")]
		public void ShowsBatteryClockFirmwareAndPgms(string model, string battery, string level, string version)
		{
			var phone = Open(model);
			PanelConsole.Battery(phone.Panel.State, new[] { "low" });
			phone.Login().Tap("Online");
			// The predicate holds the test until a refresh has read the low battery set before
			// login.
			Assert.Equal("Bateria Baixa", phone.WaitFor<OnlineMainViewModel>(v => v.BatteryStatusText == "Bateria Baixa").BatteryStatusText);
			HoldsBusyWhileRefreshing(phone);
			// PGM's is offered on every model here except the AMT 8000.
			Assert.Equal(model != "AMT 8000", phone.Cells.Any(c => ((CellViewModel)c).CellDisplayText == "PGM's"));
			phone.Do("GoToBatteryView");
			phone.WaitFor<OnlineBatteryViewModel>(v => !phone.Cell(0).CellIsGap);
			Assert.Equal(level, phone.Cell(battery).ItemValue);
			phone.Back();
			phone.WaitFor<OnlineMainViewModel>();
			phone.Tap("Data/Hora");
			phone.WaitFor<OnlineDateTimeViewModel>();
			// Expects the host's current date.
			Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), phone.Cell("Data").ItemValue);
			phone.Back();
			phone.WaitFor<OnlineMainViewModel>();
			phone.Tap("Firmware");
			phone.WaitFor<OnlineFirmwareViewModel>();
			Assert.Equal(new[] { model, version }, new[] { phone.Cell("Modelo").ItemValue, phone.Cell("Versão").ItemValue });
			HoldsBusyWhileRefreshing(phone);
			// The AMT 8000 offers no PGM screen, so the test ends here.
			if (model == "AMT 8000")
				return;
			phone.Back();
			phone.WaitFor<OnlineMainViewModel>();
			phone.Tap("PGM's");
			phone.WaitFor<OnlinePgmViewModel>(v => !phone.Cell(0).CellIsGap);
			HoldsBusyWhileRefreshing(phone);
			phone.Tap("PGM 1");
			Until(() => phone.Panel.State.Pgms[0] && phone.Output.Contains("[loading done] Ativando"));
			// switched off at the panel, it shows so at the screen's next refresh
			phone.Panel.State.Pgms[0] = false;
			// Waits up to 25 s, longer than Until's 10 s, for a periodic refresh to pick up the
			// change made at the panel.
			for (int i = 0; i < 250 && bool.Parse(phone.Cell("PGM 1").ItemValue); i++) Thread.Sleep(100);
			Assert.False(bool.Parse(phone.Cell("PGM 1").ItemValue));
		}

		// The screen's refresh holds it busy (its next refresh, or a PGM tapped, waits) until its exchanges are over.
		static void HoldsBusyWhileRefreshing(Phone phone)
		{
			Quiet(phone);
			var screen = (BaseViewModel)phone.ViewModel;
			bool? held = null;
			// Refresh and the IsBusy read run in one UI-thread callback, so held records whether
			// busy was already set when Refresh returned, before any exchange could finish.
			phone.Manager.RunOnUiThread(() => { screen.Refresh(); held = screen.IsBusy; });
			Until(() => held != null);
			Assert.True(held);
			// Then busy must clear once the refresh's exchanges end; otherwise the screen would
			// stay blocked.
			Until(() => !screen.IsBusy);
		}

		// Through the app: the partitions OnlineMain offers, by model and by the panel's partitioning.
		[Theory]
		[InlineData("AMT 8000", "off", "Completo")]
		[InlineData("AMT 8000", "on", "Completo, Partição 1, Partição 2, Partição 3, Partição 4, Partição 5, Partição 6, Partição 7, Partição 8, Partição 9, Partição 10, Partição 11, Partição 12, Partição 13, Partição 14, Partição 15, Partição 16")]
		[InlineData("ANM 24 NET", "off", "Completo, Parcial")]
		[InlineData("AMT 2018 E/EG", "off", "Completo")]
		[InlineData("AMT 2018 E/EG", "on", "Completo, Partição A, Partição B")]
		public void OffersThePartitionsOfThePanel(string model, string partitioned, string cells)
		{
			var phone = Open(model);
			PanelConsole.Partitioned(phone.Panel.State, new[] { partitioned });
			phone.Login().Tap("Online");
			phone.WaitFor<OnlineMainViewModel>(v => v.TimePeriodicTask == 15);   // its Init done: partitioning read
			phone.Tap("Ativar/Desativar");
			// A first cell that is no longer a gap means the list has been filled.
			phone.WaitFor<OnlinePartitionsViewModel>(v => !((CellViewModel)phone.Cells[0]).CellIsGap);
			// The titles are joined with ", " so a single string comparison checks the whole list
			// and its order.
			Assert.Equal(cells, string.Join(", ", phone.Cells.Select(c => ((CellViewModel)c).CellDisplayText)));
		}
	}
}
