// Stand-in for the alarm panel (see Program.cs): the communication, Ethernet, Wi-Fi, IP monitoring and GPRS parameters
// of the AMT 8000 that the generic store does not fit (CommunicationInformationAmt8000, EthernetInformationAmt8000,
// IpMonitoringInformationAmt8000, GprsInformationAmt8000), and the Wi-Fi networks the panel finds around it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Amt2k.Protocol;

namespace PanelSimulator
{
	public partial class PanelState
	{
		// The Wi-Fi networks a scan finds (SSIDs).
		public List<string> WifiNetworks = new List<string> { "Casa", "Escritorio 5G", "Vizinho" };
	}

	public static partial class Amt8000Panel
	{
		// Written as a list of [index, value] and read all at once with [FF]: read command → (value size, values).
		static readonly Dictionary<CommandTypesAmt8000, (int Size, int Count)> Lists = new Dictionary<CommandTypesAmt8000, (int, int)>
		{
			{ CommandTypesAmt8000.CMD_READ_MONIT_CONTA_MONITORAMENTO, (2, 16) },
			{ CommandTypesAmt8000.CMD_READ_MONIT_IP_ENDERECO_IP_DESTINO, (4, 2) },
			{ CommandTypesAmt8000.CMD_READ_MONIT_IP_PORTA_IP_DESTINO, (2, 2) },
			{ CommandTypesAmt8000.CMD_READ_MONIT_IP_NOME_DOMINIO_DESTINO, (40, 2) },
			{ CommandTypesAmt8000.CMD_READ_ETH_SERVIDOR_DNS_PARA_ETHERNET, (4, 2) },
		};

		// Reads longer than the store's 64 zeros before anything was written: 8 telephones of 10 bytes, 2 APNs of 34.
		static readonly Dictionary<CommandTypesAmt8000, int> LongReads = new Dictionary<CommandTypesAmt8000, int>
		{
			{ CommandTypesAmt8000.CMD_READ_PSTN_NUMERO_TELEFONE, 80 },
			{ CommandTypesAmt8000.CMD_READ_GPRS_APN, 68 },
		};

		// The answer to one of these commands, or null for any other command.
		static (int Command, byte[] Payload)? Network(PanelState state, int command, byte[] payload)
		{
			var read = (CommandTypesAmt8000)(command | 0x1000);
			if ((command & 0xF000) == 0x2000 && Lists.TryGetValue(read, out var list))
			{
				for (int i = 0; i + list.Size < payload.Length; i += list.Size + 1)
					state.Parameters[((int)read, payload[i])] = payload.Skip(i + 1).Take(list.Size).ToArray();
				return Ack();
			}
			if ((command & 0xF000) == 0x3000 && Lists.TryGetValue(read, out list))
				return (command, new byte[] { payload[0] }.Concat(Enumerable.Range(0, list.Count).SelectMany(i =>
					state.Parameters.TryGetValue((command, (byte)i), out var value) ? value : new byte[list.Size])).ToArray());
			if ((command & 0xF000) == 0x3000 && LongReads.TryGetValue(read, out int size) && !state.Parameters.ContainsKey((command, payload[0])))
				return (command, new byte[] { payload[0] }.Concat(new byte[size]).ToArray());

			switch ((CommandTypesAmt8000)command)
			{
				case CommandTypesAmt8000.CMD_READ_WIFI_INICIA_SCAN_REDES_DISPONIVEIS:
					// [00] start a scan → 254 scanning; [01] ask again → the number of networks found
					return (command, new[] { payload[0] == 0 ? (byte)254 : (byte)state.WifiNetworks.Count });

				case CommandTypesAmt8000.CMD_READ_WIFI_LISTA_SSID_REDES_DISPONIVEIS:
				{
					// [n] → [n] and the SSID of network n (from 1), 32 bytes
					var ssid = new byte[32];
					if (payload[0] >= 1 && payload[0] <= state.WifiNetworks.Count)
						Encoding.Latin1.GetBytes(state.WifiNetworks[payload[0] - 1]).Take(32).ToArray().CopyTo(ssid, 0);
					return (command, new[] { payload[0] }.Concat(ssid).ToArray());
				}
			}
			return null;
		}
	}

	public static partial class PanelConsole
	{
		// "wifi NAME…": the Wi-Fi networks the panel finds from now on (none when no name is given).
		public static void Wifi(PanelState state, string[] names)
		{
			state.WifiNetworks = names.ToList();
			Console.WriteLine("Wi-Fi networks: " + string.Join(", ", state.WifiNetworks));
		}
	}
}
