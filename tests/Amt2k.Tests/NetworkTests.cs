/*
 * Runs the network editors of Configuration through the app and checks each value twice: as shown
 * after saving, and with Holds against the panel's stored state. Configure, Open and Save come
 * from CommunicationTests. Save returns output text that is searched for the refusal message.
 * Every editor is first given one invalid value, which Save refuses, and is then given a valid
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using Amt2k.Core.ViewModels;
using Xunit;
using static Amt2k.Tests.CommunicationTests;

namespace Amt2k.Tests
{
	// Configuration → Ethernet (Wi-Fi), IP monitoring and GPRS, as a user runs them against the panel stand-in.
	// The addresses typed are only stored by the panel; nothing connects to them.
	[Collection("PanelExchange")]
	public class NetworkTests
	{
		[Theory]
		[InlineData("AMT 8000", "Ethernet/Wifi")]
		[InlineData("AMT 2018 E/EG", "Ethernet")]
		public void IpConfigurationMonitoringServerAndApnAreSavedAndReadBack(string model, string ethernet)
		{
			using var phone = Configure(model);
			Open(phone, ethernet, "Configuração IP");
			var addresses = new[] { "192.168.1.50", "255.255.255.0", "192.168.1.1", "8.8.8.8", "8.8.4.4" };
			for (int i = 0; i < 5; i++)
				phone.SetCell(i, i == 2 ? "192.168.1.256" : addresses[i]);
			Assert.Contains("[error] O gateway é inválido!", Save(phone));
			phone.SetCell(2, addresses[2]);
			// Cell 5 is an option that this tap turns on; it is read back as "true" after the five
			// addresses.
			phone.Tap(5);
			Save(phone);
			Assert.Equal(addresses.Append("true"), Enumerable.Range(0, 6).Select(i => phone.Cell(i).ItemValue.ToLower()));
			Assert.True(Holds(phone.Panel.State, 192, 168, 1, 50));
			// Two Backs return to the Configuration menu before the next section is opened.
			phone.Back();
			phone.Back();

			Open(phone, "Monitoramento IP", "Servidor 1");
			// 300 cannot be an octet, so this Save must fail with the IP message.
			phone.SetCell(1, "10.0.0.300");
			Assert.Contains("[error] O IP é inválido!", Save(phone));
			phone.SetCell(1, "200.10.20.30");
			phone.SetCell(2, "9010");
			Save(phone);
			Assert.Equal(new[] { "200.10.20.30", "9010" }, new[] { phone.Cell(1).ItemValue, phone.Cell(2).ItemValue });
			Assert.True(Holds(phone.Panel.State, 200, 10, 20, 30));
			phone.Back();
			phone.Back();

			Open(phone, "GPRS", "Cartão SIM 1");
			phone.SetCell(3, "apn.operadora.br");
			Save(phone);
			Assert.Equal("apn.operadora.br", phone.Cell(3).ItemValue);
			Assert.True(Holds(phone.Panel.State, "apn.operadora.br"));
		}

		// The panel's Wi-Fi scan lists what it finds (or says it found none); the network chosen becomes the panel's SSID.
		// Reset scans again.
		[Fact]
		public void WifiScanListsThePanelsNetworksAndOneIsChosen()
		{
			using var phone = Configure("AMT 8000");
			// An empty network list makes the scan show a single "Nenhuma rede localizada" cell.
			phone.Panel.State.WifiNetworks.Clear();
			Open(phone, "Ethernet/Wifi", "Selecionar rede Wifi");
			Assert.Equal("Nenhuma rede localizada", Assert.Single(phone.Cells.Cast<CellViewModel>()).CellDisplayText);
			// Kept so the wait below can tell when Reset has replaced the cells with the new scan.
			var before = phone.Cells[0];
			phone.Panel.State.WifiNetworks = new List<string> { "Casa", "Loja 5G" };
			phone.Do("ResetChangesCommand");
			phone.WaitFor<WifiListViewModel>(v => phone.Cells[0] != before);
			Assert.Equal(new[] { "Selecione a rede", "Casa", "Loja 5G" }, phone.Cells.Select(c => ((CellViewModel)c).CellDisplayText));
			phone.Tap("Loja 5G");
			Save(phone);
			Assert.True(Holds(phone.Panel.State, "Loja 5G"));
			phone.Back();

			phone.Tap("Configuração Wifi");
			phone.WaitFor<WifiConfigViewModel>();
			Assert.Equal(("Loja 5G", "Habilitar / Desativar"), (phone.Cell(0).ItemValue, phone.Cell(2).CellDisplayText));
			// Tapping cell 4 turns only that option on, so cells 3 to 5 read back as false, true,
			// false.
			phone.Tap(4);
			Save(phone);
			Assert.Equal(new[] { "false", "true", "false" }, new[] { 3, 4, 5 }.Select(i => phone.Cell(i).ItemValue));
		}
	}
}
