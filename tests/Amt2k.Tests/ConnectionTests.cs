/*
 * Connects CentralService to a PanelServer in each connection mode. After connecting, the tests
 * read the model, request general and online data, refresh and disconnect. A wrong password must
 * leave "Senha inválida!" among the service errors. The demo connection must work with no server
 * at all.
 */
using System.IO;
using System.Threading.Tasks;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Cirrious.CrossCore;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
	/// <summary>
	/// xUnit does not run tests of the same collection in parallel, and these share the panel
	/// exchange with the other classes.
	/// </summary>
	[Collection("PanelExchange")]
	public class ConnectionTests
	{
		// As LoginViewModel connects through CentralService: 0 local (IP, port), 1 remote through the IP receiver
		// (account), 2 cloud by MAC ("AMT8000-" first, then the AMT 2018 family's cloud connect).
		static async Task<ICentralService> Connect(PanelServer panel, int mode, string password)
		{
			// Each connection gets a fresh setup in a new temporary folder, followed by cleaned
			// data.
			new AppStartTests.Setup(Directory.CreateTempSubdirectory("amt2k").FullName).Initialize();
			DataService.Instance.CleanAll();
			// Cloud mode reaches the server through CloudPort, so CloudPort is pointed at the
			// panel's port.
			CentralInformation.CloudPort = panel.Port;
			var service = Mvx.Resolve<ICentralService>();
			service.CentralModel = new CentralModel { IpAddress = "127.0.0.1", PortAddress = panel.Port.ToString(), Password = password,
				ConnectionMode = mode, Account = mode == 1 ? "1234" : "", MacAddress = mode == 2 ? "AMT8000-0011223344AA" : "" };
			// Mode 0 connects locally, mode 1 connects remotely with account 1234, and mode 2
			// tries the AMT 8000 cloud connect with the "AMT8000-" MAC.
			bool connected = mode == 0 ? await service.ConnectAsyncLocal() : mode == 1 ? await service.ConnectAsyncRemote() : await service.ConnectAsyncCloudAmt8000();
			// If the AMT 8000 cloud connect fails, for example with an AMT 2018 E/EG panel, the
			// bare MAC is retried through ConnectAsyncCloud.
			if (mode == 2 && !connected)
			{
				service.CentralModel.MacAddress = "0011223344AA";
				connected = await service.ConnectAsyncCloud();
			}
			// Whatever the result, the connection flag in DataService must agree with it.
			Assert.Equal(connected, DataService.Instance.CentralInformation.IsConnected);
			return service;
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
				var service = await Connect(panel, mode, "123456");
				var central = DataService.Instance.CentralInformation;
				Assert.True(central.IsConnected);
				Assert.Equal(model, central.Model);
				// Protocol errors gathered while connecting are cleared before the requests that
				// follow.
				central.ProtocolErrors.ErrorList.Clear();
				Assert.NotNull(await DataService.Instance.GeneralInformation.Request());
				await DataService.Instance.OnlineInformation.Request();
				// The requests must not change the model that was read at connect time.
				Assert.Equal(model, central.Model);
				Assert.True(await service.RefreshAsync());
				Assert.Empty(service.Errors());
				Assert.True(await service.DisconnectAsync());
				Assert.False(central.IsConnected);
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
				// This password differs in its last digit from the one the accepted connections
				// use.
				var service = await Connect(panel, mode, "123457");
				Assert.Contains("Senha inválida!", service.Errors());
			}
			finally { panel.Stop(); }
		}

		[Fact]
		public async Task TheDemoConnectsWithoutAPanel()
		{
			new AppStartTests.Setup(Directory.CreateTempSubdirectory("amt2k").FullName).Initialize();
			DataService.Instance.CleanAll();
			var service = Mvx.Resolve<ICentralService>();
			// The demo credentials need no address or port.
			service.CentralModel = new CentralModel { IpAddress = "", PortAddress = "", Password = "A7536", MacAddress = "123456123456", ConnectionMode = 2 };
			// The fake connection must be accepted, flagged as fake, and refreshable.
			Assert.True(service.ConnectFake() && service.IsFakeConnection && await service.RefreshAsync());
			Assert.NotEmpty((await DataService.Instance.GeneralInformation.Request()).Timing.Items);
			await service.DisconnectAsync();
			// Disconnecting clears the fake-connection flag.
			Assert.False(service.IsFakeConnection);
		}
	}
}
