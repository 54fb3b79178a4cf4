// Stand-in for the alarm panel (see Program.cs): the commands of the AMT 8000 and ANM 24 NET (frames B and C),
// each answered with a command and its payload as InterpreterInformationAmt8000 and Command read them.
using System;
using System.Linq;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;

namespace PanelSimulator
{
	public static partial class Amt8000Panel
	{
		public static (int Command, byte[] Payload) Answer(PanelState state, PanelSession session, int command, byte[] payload)
		{
			switch ((CommandTypesAmt8000)command)
			{
				case CommandTypesAmt8000.CMD_AUTENTICA_CONEXAO_REMOTA:
					// [8]: 0x00 accepted, 0x01 wrong password (Command.TranslateAmt8000)
					session.Authenticated = payload.SequenceEqual(state.PasswordAmt8000);
					return (command, new byte[] { (byte)(session.Authenticated ? 0x00 : 0x01) });

				case CommandTypesAmt8000.CMD_KEEP_ALIVE:
					return Ack();

				case CommandTypesAmt8000.CMD_DESCONECTAR_DISPOSITIVO_REMOTO:
					session.HangUp = true;
					return Ack();

				case CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME:
					// [8] 1 AMT 8000 / 2 ANM 24 NET, [9..11] version (ANM: [10] nibbles)
					return state.Model == "AMT 8000"
						? (command, new byte[] { 0x01, state.Version[0], state.Version[1], state.Version[2] })
						: (command, new byte[] { 0x02, 0x00, state.Version[0], 0x00 });

				case CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME:
					return (command, Status(state));

				case CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME_COMPLETO_AMT8000:
				{
					// battery level at [142]
					var full = new byte[135];
					full[134] = (byte)state.BatteryLevel;
					return (command, full);
				}

				case CommandTypesAmt8000.CMD_DEVICE_SIGNAL_LEVEL:
					// [type (01 sensors, 06 PGMs)], then a byte a slot: 0xFF where no wireless device is enrolled
					return (command, new[] { payload[0] }.Concat(WirelessPanel.Signal(state, payload[0])).ToArray());

				case CommandTypesAmt8000.CMD_READ_PARTICOES_STATUS:
					// [8] partition [index]: b7 in use, b0 armed
					return (command, new byte[] { (byte)((state.Partitioned ? 0x80 : 0) | (state.Partitions[payload[0] % 16] ? 0x01 : 0)) });

				case CommandTypesAmt8000.CMD_READ_ZONAS_ABERTAS:
				case CommandTypesAmt8000.CMD_READ_ZONAS_DISPARO:
				case CommandTypesAmt8000.CMD_READ_ZONAS_BYPASS:
				{
					// [8] index, zones from [9], eight a byte
					var zones = command == (int)CommandTypesAmt8000.CMD_READ_ZONAS_ABERTAS ? state.OpenZones
						: command == (int)CommandTypesAmt8000.CMD_READ_ZONAS_DISPARO ? state.TriggeredZones : state.BypassedZones;
					return (command, new byte[] { payload[0] }.Concat(PanelState.Bits(zones, 0, state.NumberOfZones / 8)).ToArray());
				}

				case CommandTypesAmt8000.CMD_READ_ENDERECO_MAC:
					return (command, new byte[] { payload[0] }.Concat(state.MacBytes).ToArray());

				case CommandTypesAmt8000.CMD_EXEC_ARMA_DESARMA_CENTRAL_ALARME:
					// [partition 1-16, FF all] [00 disarm, 01 arm, 02 stay]
					for (int i = 0; i < 16; i++)
						if (payload[0] == 0xFF || payload[0] == i + 1) state.Partitions[i] = payload[1] != 0;
					state.AddEvent((int)(payload[1] == 0 ? EventsKeysAmt8000.REMOTE_DEACTIVATION : payload[1] == 2 ? EventsKeysAmt8000.STAY_ACTIVATION : EventsKeysAmt8000.REMOTE_ACTIVATION), payload[0]);
					state.Siren &= payload[1] != 0;
					state.Stay = payload[1] == 2;
					return Ack();

				case CommandTypesAmt8000.CMD_EXEC_BYPASS_ZONA:
					// [FF] then one byte a zone (01 bypassed), replacing the panel's
					for (int i = 0; i + 1 < payload.Length && i < state.NumberOfZones; i++) state.BypassedZones[i] = payload[i + 1] != 0;
					return Ack();

				case CommandTypesAmt8000.CMD_EXEC_LIGA_DESLIGA_PGM:
					// [PGM - 1] [01 on, 00 off]
					state.Pgms[payload[0]] = payload[1] != 0;
					return Ack();

				case CommandTypesAmt8000.CMD_READ_STATUS_PGM:
					// [8] index, [9] PGMs, one a bit
					return (command, new byte[] { payload[0] }.Concat(PanelState.Bits(state.Pgms, 0, 1)).ToArray());

				case CommandTypesAmt8000.CMD_READ_USUARIO_SENHA:
					// a list of users, each answered [user, password (3 bytes)] as written (0x22A0 [user, password])
					return (command, payload.SelectMany(user => new[] { user }.Concat(state.Parameters.TryGetValue((command, user), out var password) ? password : new byte[3])).ToArray());

				case CommandTypesAmt8000.CMD_READ_USUARIO_PARTICAO when payload[0] == 0xFF:
					// [FF]: the 96 users' partitions (1-8, 9-16), two bytes a user, as written one user at a time (0x2210 [user - 1, b1, b2])
					return (command, new byte[] { 0xFF }.Concat(Enumerable.Range(0, 96).SelectMany(user => state.Parameters.TryGetValue((command, (byte)user), out var partitions) ? partitions : new byte[2])).ToArray());
			}

			var firmware = Firmware(state, command, payload) ?? Network(state, command, payload);
			if (firmware != null)
				return firmware.Value;
			var pgm = Pgm(state, command, payload);
			if (pgm != null)
				return pgm.Value;

			var settings = Settings(state, command, payload);
			if (settings != null)
				return settings.Value;

			var wireless = WirelessPanel.Answer(state, command, payload);
			if (wireless != null)
				return wireless.Value;

			var section = Names(state, command, payload) ?? Events(state, command, payload);
			if (section != null)
				return section.Value;

			// Parameters: a write (0x2xxx [index, values…]) is kept for the read (0x3xxx [index]), answered [index, values…];
			// zeros before anything was written.
			if ((command & 0xF000) == 0x2000 && payload.Length > 0)
			{
				state.Parameters[(command | 0x1000, payload[0])] = payload.Skip(1).ToArray();
				return Ack();
			}
			if ((command & 0xF000) == 0x3000 || (command & 0xF000) == 0x0000)
			{
				byte index = payload.Length > 0 ? payload[0] : (byte)0;
				byte[] values;
				if (!state.Parameters.TryGetValue((command, index), out values)) values = new byte[64];
				return (command, new byte[] { index }.Concat(values).ToArray());
			}

			Console.WriteLine("   command 0x{0:X4} not handled", command);
			return ((int)CommandTypesAmt8000.CMD_NACK, new byte[] { (byte)ErrorsTypeAmt8000.ERRO_TIPO_DE_COMANDO_INVALIDO });
		}

		public static (int Command, byte[] Payload) Ack()
		{
			return ((int)CommandTypesAmt8000.CMD_ACK, new byte[] { });
		}

		// 0x0B01: [8] b1 siren, b5 a partition armed, b6 all armed (not in stay); [9] system; [10..25] partitions 1-16
		// (b7 in use, b0 armed); [26..33] open, [34..41] triggered, [42..49] bypassed zones; [52..57] DD MM YY hh mm ss in BCD.
		static byte[] Status(PanelState state)
		{
			var status = new byte[44];
			status[0] = (byte)((state.Siren ? 0x02 : 0) | (state.Partitions.Any(p => p) ? 0x20 : 0) | (state.Partitions.All(p => p) && !state.Stay ? 0x40 : 0));
			for (int i = 0; i < 16; i++)
				status[2 + i] = (byte)((state.Partitioned ? 0x80 : 0) | (state.Partitions[i] ? 0x01 : 0));
			Array.Copy(PanelState.Bits(state.OpenZones, 0, 8), 0, status, 18, 8);
			Array.Copy(PanelState.Bits(state.TriggeredZones, 0, 8), 0, status, 26, 8);
			Array.Copy(PanelState.Bits(state.BypassedZones, 0, 8), 0, status, 34, 8);
			var now = state.Now;
			var clock = new[] { now.Day, now.Month, now.Year % 100, now.Hour, now.Minute, now.Second }.Select(PanelState.Bcd).ToArray();
			return status.Concat(clock).ToArray();
		}
	}
}
