using System;
using System.Threading.Tasks;
using CentralModel = Amt2k.Core.Models.CentralModel;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
	// The Information classes as DataService hands them out, on a local connection to the panel stand-in.
	[Collection("PanelExchange")]
	public class OnlineTests
	{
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
				Assert.Empty(central.ProtocolErrors.ErrorList);
			}
			finally { panel.Stop(); }
		}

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
			foreach (var armed in new[] { true, false, true })
			{
				Assert.True(await online.EnablePartition(partition));
				Assert.Equal(armed, Armed(await online.Request(), central.IsAmt8000));
			}
			Assert.True(await online.DisableAlarm());
			Assert.False(Armed(await online.Request(), central.IsAmt8000));
		});

		[Theory]
		[InlineData("AMT 8000")]
		[InlineData("ANM 24 NET")]
		[InlineData("AMT 2018 E/EG")]
		public Task SwitchesAPgm(string model) => Run(model, async (panel, central) =>
		{
			var online = DataService.Instance.OnlineInformation;
			foreach (var on in new[] { true, false })
			{
				Assert.True(await online.EnablePgm(1, on));
				Assert.Equal(on, panel.State.Pgms[0]);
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
			live.ZonesGroup[2].CancelledZone.Value = "True";
			Assert.True(await online.ZonesCancelling(live.ZonesGroup));
			live = await online.Request();
			Assert.True(bool.Parse(live.ZonesGroup[2].CancelledZone.Value));
			Assert.False(bool.Parse(live.ZonesGroup[1].CancelledZone.Value));
			panel.State.TriggeredZones[4] = true;
			Assert.True(bool.Parse((await online.Request()).ZonesGroup[4].TriggeredZone.Value));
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
	}
}
