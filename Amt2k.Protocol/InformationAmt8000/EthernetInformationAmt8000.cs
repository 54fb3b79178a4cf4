/*
 * Reads and writes a central's Ethernet settings, and its Wi-Fi settings only when the central
 * reports the model "AMT 8000"; it also starts a Wi-Fi scan and collects the SSIDs found. Request
 * connects if needed and sends one read packet per setting through TryToExchangeInfo. It passes a
 * single EthernetWrapper through the InterpreterAmt8000 readers, which each fill in their part,
 * and repeats the whole sequence up to three times. Update connects the same way and sends one
 * WriteInformationBuilder payload per setting, expecting CMD_ACK for each. Both methods use the
 * inherited _anErrorOccurred flag and report failure by adding an entry to
 * Central.ProtocolErrors.ErrorList.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
	/// <summary>
	/// Gets its Central connection from InformationBase. Keep-alive and Wi-Fi steps depend on the
	/// exact value of Central.Model.
	/// </summary>
	public class EthernetInformationAmt8000 : InformationBase, IInformation<EthernetWrapper>
	{
		public EthernetInformationAmt8000(ICentralInformation central) : base(central) { }

		#region IInformation


		/// <summary>
		/// Returns the filled wrapper from the first pass that has no reader failure and no
		/// exception. Returns null after three failed passes.
		/// </summary>
		public async Task<EthernetWrapper> Request()
		{
			var sucess = false;
			var downloadTries = 0;

			// A pass that succeeds leaves through the return. Otherwise each failure, whether
			// flagged or thrown, increments downloadTries, so the loop stops after passes 0, 1 and
			// 2.
			while (!sucess && downloadTries < 3)
			{
				try
				{
					// The else pairs with the inner if. It runs only when disconnected and picks
					// the remote or local connect method.
					if (!Central.IsConnected)
						if (Central.IsRemoteConnection)
							await Central.ConnectAsyncRemote();
						else
							await Central.ConnectAsync();

					// Reset on every pass so that a failure in an earlier pass does not force
					// another retry.
					_anErrorOccurred = false;
					var ethernetWrapper = new EthernetWrapper();

					#region Ethernet IPs

					// Ethernet Local IP Adress 
					var data = new byte[] { 0x00 };
					var packet = new Packet(CommandTypesAmt8000.CMD_READ_ETH_ENDERECO_IP_LOCAL, data, Central.IsRemoteConnection);

					var response0 = await TryToExchangeInfo(packet);

					// The first reader takes only the response and returns the wrapper that the
					// later readers receive and return. A null return marks this step as failed,
					// but the remaining reads still run.
					if ((ethernetWrapper = InterpreterAmt8000.ReadLocalIpAddressAmt8000(response0)) == null)
						_anErrorOccurred = true;

					#endregion

					#region Ethernet Mask

					// Ethernet SubnetMask 
					data = new byte[] { 0x00 };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_ETH_MASCARA_SUBREDE_LOCAL, data, Central.IsRemoteConnection);
					var response1 = await TryToExchangeInfo(packet);

					if ((ethernetWrapper = InterpreterAmt8000.ReadLocalSubnetMaskAmt8000(response1, ethernetWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region Gateway

					// Ethernet Gateway 
					data = new byte[] { 0x00 };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_ETH_GATEWAY_LOCAL, data, Central.IsRemoteConnection);
					var response2 = await TryToExchangeInfo(packet);

					if ((ethernetWrapper = InterpreterAmt8000.ReadGatewayAmt8000(response2, ethernetWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region DNS Servers

					// Ethernet DNS Servers 
					data = new byte[] { 0xff };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_ETH_SERVIDOR_DNS_PARA_ETHERNET, data, Central.IsRemoteConnection);
					var response3 = await TryToExchangeInfo(packet);

					if ((ethernetWrapper = InterpreterAmt8000.ReadDnsServersAmt8000(response3, ethernetWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region Keep Alive

					// Ordinal, case-sensitive string match. Any other model string skips the
					// keep-alive read here and the three Wi-Fi reads below.
					if (Central.Model == "AMT 8000")
					{
						// Ethernet Keep Alive time
						data = new byte[] { 0x00 };
						packet = new Packet(CommandTypesAmt8000.CMD_READ_ETH_TEMPO_KEEPALIVE, data, Central.IsRemoteConnection);
						var response4 = await TryToExchangeInfo(packet);

						if ((ethernetWrapper = InterpreterAmt8000.ReadEthernetKeepAliveAmt8000(response4, ethernetWrapper)) == null)
							_anErrorOccurred = true;
					}

					#endregion

					#region Ethernet Options

					// Read Ethernet Options
					data = new byte[] { 0x00 };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_ETH_OPCOES_ETHERNET_LOCAL, data, Central.IsRemoteConnection);
					var response5 = await TryToExchangeInfo(packet);

					if ((ethernetWrapper = InterpreterAmt8000.ReadEthernetOptionsAmt8000(response5, ethernetWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region WIFI

					if (Central.Model == "AMT 8000")
					{

						// Read WI-FI SSID
						data = new byte[] { 0x00 };
						packet = new Packet(CommandTypesAmt8000.CMD_READ_WIFI_SSID_REDE, data, Central.IsRemoteConnection);
						var response6 = await TryToExchangeInfo(packet);

						if ((ethernetWrapper = InterpreterAmt8000.ReadWifiSsidAmt8000(response6, ethernetWrapper)) == null)
							_anErrorOccurred = true;

						// Read WI-FI Password
						data = new byte[] { 0x00 };
						packet = new Packet(CommandTypesAmt8000.CMD_READ_WIFI_SENHA_REDE, data, Central.IsRemoteConnection);
						var response7 = await TryToExchangeInfo(packet);

						if ((ethernetWrapper = InterpreterAmt8000.ReadWifiPasswordAmt8000(response7, ethernetWrapper)) == null)
							_anErrorOccurred = true;

						// Read WI-FI Security Type
						data = new byte[] { 0x00 };
						packet = new Packet(CommandTypesAmt8000.CMD_READ_WIFI_TIPO_SEGURANCA, data, Central.IsRemoteConnection);
						var response8 = await TryToExchangeInfo(packet);

						if ((ethernetWrapper = InterpreterAmt8000.ReadWifiSecurityAmt8000(response8, ethernetWrapper)) == null)
							_anErrorOccurred = true;
					}

					#endregion

					// After a flagged pass, one try is counted and ErrorDictionary[17] is logged.
					// The next pass then re-reads every setting from the start.
					if (_anErrorOccurred)
					{
						downloadTries++;
						sucess = false;
						Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[17]);
					}
					else
					{
						sucess = true;
						return ethernetWrapper;
					}
				}
				catch (Exception)
				{
					downloadTries++;
					sucess = false;
				}
			}

			return null;
		}

		/// <summary>
		/// Makes one pass with no retry and no catch, so exceptions reach the caller. Every write
		/// is still sent after an earlier one fails, and the result is seen only through ErrorList.
		/// </summary>
		public async Task Update(EthernetWrapper ethernetInfo)
		{
			// Same pairing as in Request with the test inverted. When disconnected, a local
			// central uses ConnectAsync and a remote one uses ConnectAsyncRemote.
			if (!Central.IsConnected)
				if (!Central.IsRemoteConnection)
					await Central.ConnectAsync();
				else
					await Central.ConnectAsyncRemote();


			#region Ethernet IPs

			// Write Ethernet Ip Address
			var dataBuilded = WriteInformationBuilder.WriteEthernetIpAddressAmt8000(ethernetInfo);
			var packet = new Packet(CommandTypesAmt8000.CMD_WRITE_ETH_ENDERECO_IP_LOCAL, dataBuilded, Central.IsRemoteConnection);
			var response0 = await TryToExchangeInfo(packet);

			// A step counts as written only when VerifyExpectedPacket matches the reply to
			// CMD_ACK. Any other reply sets the shared flag.
			if (!InterpreterAmt8000.VerifyExpectedPacket(response0, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Write Ethernet Mask

			// Write Ethernet Subnet Mask
			dataBuilded = WriteInformationBuilder.WriteEthernetSubnetMaskAmt8000(ethernetInfo);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_ETH_MASCARA_SUBREDE_LOCAL, dataBuilded, Central.IsRemoteConnection);
			var response1 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response1, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Write Gateway

			// Write Ethernet Gateway
			dataBuilded = WriteInformationBuilder.WriteEthernetGatewayAmt8000(ethernetInfo);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_ETH_GATEWAY_LOCAL, dataBuilded, Central.IsRemoteConnection);
			var response2 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response2, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Write DNS Servers

			// Write Ethernet DNS Servers
			dataBuilded = WriteInformationBuilder.WriteEthernetDnsServersAmt8000(ethernetInfo);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_ETH_SERVIDOR_DNS_PARA_ETHERNET, dataBuilded, Central.IsRemoteConnection);
			var response3 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response3, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Write Keep Alive

			// Same model gate as in Request, so the keep-alive and Wi-Fi writes are sent only for
			// an exact "AMT 8000".
			if (Central.Model == "AMT 8000")
			{
				// Write Keep Alive Time
				dataBuilded = WriteInformationBuilder.WriteEthernetKeepAliveAmt8000(ethernetInfo);
				packet = new Packet(CommandTypesAmt8000.CMD_WRITE_ETH_TEMPO_KEEPALIVE, dataBuilded, Central.IsRemoteConnection);
				var response4 = await TryToExchangeInfo(packet);

				if (!InterpreterAmt8000.VerifyExpectedPacket(response4, CommandTypesAmt8000.CMD_ACK))
					_anErrorOccurred = true;
			}

			#endregion

			#region Write Ethernet Options

			// Write Ethernet Options
			dataBuilded = WriteInformationBuilder.WriteEthernetOptionsAmt8000(ethernetInfo);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_ETH_OPCOES_ETHERNET_LOCAL, dataBuilded, Central.IsRemoteConnection);
			var response5 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response5, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region WIFI

			if (Central.Model == "AMT 8000")
			{
				// Write WIFI SSID
				dataBuilded = WriteInformationBuilder.WriteWifiSsidAmt8000(ethernetInfo);
				packet = new Packet(CommandTypesAmt8000.CMD_WRITE_WIFI_SSID_REDE, dataBuilded, Central.IsRemoteConnection);
				var response6 = await TryToExchangeInfo(packet);

				if (!InterpreterAmt8000.VerifyExpectedPacket(response6, CommandTypesAmt8000.CMD_ACK))
					_anErrorOccurred = true;

				// Write WIFI Password
				dataBuilded = WriteInformationBuilder.WriteWifiPasswordAmt8000(ethernetInfo);
				packet = new Packet(CommandTypesAmt8000.CMD_WRITE_WIFI_SENHA_REDE, dataBuilded, Central.IsRemoteConnection);
				var response7 = await TryToExchangeInfo(packet);

				if (!InterpreterAmt8000.VerifyExpectedPacket(response7, CommandTypesAmt8000.CMD_ACK))
					_anErrorOccurred = true;

				// Write WIFI Security Type
				dataBuilded = WriteInformationBuilder.WriteWifiSecurityTypeAmt8000(ethernetInfo);
				packet = new Packet(CommandTypesAmt8000.CMD_WRITE_WIFI_TIPO_SEGURANCA, dataBuilded, Central.IsRemoteConnection);
				var response8 = await TryToExchangeInfo(packet);

				if (!InterpreterAmt8000.VerifyExpectedPacket(response8, CommandTypesAmt8000.CMD_ACK))
					_anErrorOccurred = true;
			}

			#endregion

			// One ErrorDictionary[30] entry is added however many steps failed.
			if (_anErrorOccurred)
				Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[30]);
		}

		#endregion

		#region "Wifi"

		/// <summary>
		/// Sends no retry. The payload is the negation of start, so true sends {0x00} and false
		/// sends {0x01}.
		/// </summary>
		public async Task<int> StartWifiScan(bool start)
		{
			// Convert.ToByte(bool) yields 1 for true and 0 for false, which is why the argument is
			// negated.
			var data = new[] { Convert.ToByte(!start) };

			var packet = new Packet(CommandTypesAmt8000.CMD_READ_WIFI_INICIA_SCAN_REDES_DISPONIVEIS, data, Central.IsRemoteConnection);

			var response0 = await TryToExchangeInfo(packet);

			// Requires a reply of at least nine bytes, or an IndexOutOfRangeException escapes.
			// Byte 8 is returned only when bytes 5, 6 and 7 equal 3, 72 and 91.
			if (response0[5].Equals((byte)3) && response0[6].Equals((byte)72) && response0[7].Equals((byte)91))
				return response0[8];
			// Returned whenever those three header checks fail.
			return 255;
		}

		/// <summary>
		/// Requests entries 1 through qtd, one packet each. A qtd of zero or less sends nothing and
		/// returns an empty list. A value above 255 makes Convert.ToByte throw an OverflowException
		/// on index 256.
		/// </summary>
		public async Task<List<Item>> ListWifiSsids(int qtd)
		{
			var wifiAvailable = new List<Item>();

			for (var i = 1; i <= qtd; i++)
			{
				var data = new[] { Convert.ToByte(i) };

				var packet = new Packet(CommandTypesAmt8000.CMD_READ_WIFI_LISTA_SSID_REDES_DISPONIVEIS, data, Central.IsRemoteConnection);

				var response0 = await TryToExchangeInfo(packet);

				// The reader takes the list so far and returns it with this reply's entries added.
				// A null return sets _anErrorOccurred, which this method never reports.
				if ((wifiAvailable = InterpreterAmt8000.ReadWifiSsidsAvailables(response0, wifiAvailable)) == null)
					_anErrorOccurred = true;
			}
			return wifiAvailable;
		}

		#endregion
	}
}
