using System;
using System.Threading.Tasks;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
	[Collection("PanelExchange")]
	public class ConnectionTests
	{
		// As LoginViewModel connects: 0 local (IP, port), 1 remote through the IP receiver (account), 2 cloud by MAC
		// ("AMT8000-" first, then the AMT 2018 family's cloud connect); the data set as DataService sets it.
		static async Task<CentralInformation> Connect(PanelServer panel, int mode, string password)
		{
			CentralInformation.CloudPort = panel.Port;
			string mac = mode == 2 ? "AMT8000-0011223344AA" : "", account = mode == 1 ? "1234" : "";
			var central = new CentralInformation(new Connection("127.0.0.1", panel.Port, password, mac, account, mode == 2));
			central.SetConnectionData("127.0.0.1", panel.Port, password, mac, account, mode == 2);
			if (mode == 0) await central.ConnectAsyncLocal();
			if (mode == 1) await central.ConnectAsyncRemote();
			if (mode == 2) await central.ConnectAsyncCloudAmt8000();
			if (mode == 2 && !central.IsConnected)
			{
				central.SetConnectionData("127.0.0.1", panel.Port, password, "0011223344AA", account, true);
				try { await central.ConnectAsyncCloud(0); } catch (Exception) { }
			}
			return central;
		}

		[Theory]
		[InlineData("AMT 8000", 0)]
		[InlineData("AMT 8000", 1)]
		[InlineData("AMT 8000", 2)]
		[InlineData("AMT 2018 E/EG", 0)]
		[InlineData("AMT 2018 E/EG", 1)]
		[InlineData("AMT 2018 E/EG", 2)]
		[InlineData("ANM 24 NET", 0)]
		[InlineData("AMT 4010 Smart", 0)]
		public async Task ConnectsReadsTheModelRefreshesAndDisconnects(string model, int mode)
		{
			var panel = new PanelServer(new PanelState(model));
			panel.Start(0);
			try
			{
				var central = await Connect(panel, mode, "123456");
				Assert.True(central.IsConnected);
				Assert.Equal(model, central.Model);
				central.ProtocolErrors.ErrorList.Clear();
				Assert.NotNull(await new GeneralInformation(central).Request());
				if (central.IsAmt8000) await new OnlineInformationAmt8000(central).Request();
				Assert.Equal(model, central.Model);
				Assert.True(await central.SendRefresh());
				if (central.IsAmt8000) await central.DisconnectAsyncAmt8000();
				else await central.DisconnectAsync();
				Assert.False(central.IsConnected);
				Assert.Empty(central.ProtocolErrors.ErrorList);
			}
			finally { panel.Stop(); }
		}

		[Theory]
		[InlineData("AMT 8000", 0)]
		[InlineData("AMT 8000", 2)]
		[InlineData("AMT 2018 E/EG", 0)]
		[InlineData("AMT 2018 E/EG", 1)]
		public async Task AWrongPasswordFailsTheConnection(string model, int mode)
		{
			var panel = new PanelServer(new PanelState(model));
			panel.Start(0);
			try
			{
				var central = await Connect(panel, mode, "123457");
				Assert.False(central.IsConnected);
				Assert.Contains("Senha inválida!", central.ProtocolErrors.ErrorList);
			}
			finally { panel.Stop(); }
		}

		[Fact]
		public async Task TheDemoConnectsWithoutAPanel()
		{
			var central = new CentralInformation(new Connection("", 9009, "A7536", "123456123456", "", true));
			Assert.True(central.ConnectFake() && central.IsConnected && central.IsFakeConnection);
			Assert.NotEmpty((await new GeneralInformation(central).Request()).Timing.Items);
			await central.DisconnectAsync();
			Assert.False(central.IsConnected || central.IsFakeConnection);
		}
	}
}
