// Stand-in for the alarm panel (see Program.cs): the panel's clock as the app sets it (AMT 2018 family 0x18, AMT 8000
// 0x24A1 date and 0x24AA hour; both status answers report it), and the AMT 8000 general settings and Contact-ID event
// codes answered at their full length from what was written, or from the panel's factory values before that.
using System;
using System.Collections.Generic;
using System.Linq;
using Amt2k.Protocol;

namespace PanelSimulator
{
	public static class PanelClock
	{
		public static void Set(PanelState state, DateTime value)
		{
			state.ClockOffset = value - DateTime.Now;
		}

		public static int FromBcd(byte value)
		{
			return (value >> 4) * 10 + (value & 0x0F);
		}
	}

	public static partial class Amt8000Panel
	{
		// Read command → values after the index (length, factory value of each byte).
		static readonly Dictionary<CommandTypesAmt8000, (int Length, byte Value)> Factory = new Dictionary<CommandTypesAmt8000, (int, byte)>
		{
			{ CommandTypesAmt8000.CMD_READ_C_ID_ARMAR_ALARME, (200, 0) },
			{ CommandTypesAmt8000.CMD_READ_C_ID_DESARMAR_ALARME, (200, 0) },
			{ CommandTypesAmt8000.CMD_READ_C_ID_ALARME_ZONAS_RESTAURACAO, (128, 0) },
			{ CommandTypesAmt8000.CMD_READ_C_ID_ALARME_ZONAS_ABERTURA, (128, 0) },
			{ CommandTypesAmt8000.CMD_READ_C_ID_TAMPER_SENSOR_RESTAURACAO, (128, 0) },
			{ CommandTypesAmt8000.CMD_READ_C_ID_TAMPER_SENSOR_ABERTURA, (128, 0) },
			{ CommandTypesAmt8000.CMD_READ_C_ID_EVENTOS_SISTEMA_ABERTURA, (50, 0) },
			{ CommandTypesAmt8000.CMD_READ_C_ID_EVENTOS_SISTEMA_RESTAURACAO, (48, 0) },
			{ CommandTypesAmt8000.CMD_READ_TEMPO_SIRENE, (1, 5) },
			{ CommandTypesAmt8000.CMD_READ_TEMPO_ENTRADA, (16, 30) },
			{ CommandTypesAmt8000.CMD_READ_TEMPO_SAIDA, (16, 30) },
			{ CommandTypesAmt8000.CMD_READ_GENERAL_24_NET_CONFIG, (2, 0) },
		};

		static (int Command, byte[] Payload)? Settings(PanelState state, int command, byte[] payload)
		{
			var now = state.Now;
			switch ((CommandTypesAmt8000)command)
			{
				case CommandTypesAmt8000.CMD_WRITE_DATA_CENTRAL_ALARME:
					// [00] DD MM YY (BCD) [day of the week]
					PanelClock.Set(state, new DateTime(2000 + PanelClock.FromBcd(payload[3]), PanelClock.FromBcd(payload[2]), PanelClock.FromBcd(payload[1])) + now.TimeOfDay);
					return Ack();

				case CommandTypesAmt8000.CMD_WRITE_HORA_CENTRAL_ALARME:
					// [00] hh mm ss (BCD)
					PanelClock.Set(state, now.Date + new TimeSpan(PanelClock.FromBcd(payload[1]), PanelClock.FromBcd(payload[2]), PanelClock.FromBcd(payload[3])));
					return Ack();

				case CommandTypesAmt8000.CMD_READ_DATA_CENTRAL_ALARME:
					return (command, new[] { payload[0], PanelState.Bcd(now.Day), PanelState.Bcd(now.Month), PanelState.Bcd(now.Year % 100), (byte)((int)now.DayOfWeek + 1) });

				case CommandTypesAmt8000.CMD_READ_HORA_CENTRAL_ALARME:
					return (command, new[] { payload[0], PanelState.Bcd(now.Hour), PanelState.Bcd(now.Minute), PanelState.Bcd(now.Second) });

				case CommandTypesAmt8000.CMD_WRITE_GENERAL_24_NET_CONFIG:
					// ANM 24 NET: [00] [b0 tamper, b1 partitions] [time sync], kept for the read (0x6001 [00])
					state.Parameters[((int)CommandTypesAmt8000.CMD_READ_GENERAL_24_NET_CONFIG, payload[0])] = payload.Skip(1).ToArray();
					return Ack();

				case CommandTypesAmt8000.CMD_READ_GENERAL_24_NET_CONFIG when state.Parameters.TryGetValue((command, payload[0]), out var config):
					return (command, new[] { payload[0] }.Concat(config).ToArray());

				case CommandTypesAmt8000.CMD_WRITE_C_ID_EVENTOS_SISTEMA_RESTAURACAO:
				{
					// [event, code (2 bytes)] for each event written, into the table of 24 read with [FF]
					var key = ((int)CommandTypesAmt8000.CMD_READ_C_ID_EVENTOS_SISTEMA_RESTAURACAO, (byte)0xFF);
					if (!state.Parameters.TryGetValue(key, out var table)) table = state.Parameters[key] = new byte[48];
					for (int i = 0; i + 2 < payload.Length; i += 3)
						Array.Copy(payload, i + 1, table, payload[i] * 2, 2);
					return Ack();
				}
			}

			var index = payload.Length > 0 ? payload[0] : (byte)0;
			if (Factory.TryGetValue((CommandTypesAmt8000)command, out var factory) && !state.Parameters.ContainsKey((command, index)))
				return (command, new[] { index }.Concat(Enumerable.Repeat(factory.Value, factory.Length)).ToArray());
			return null;
		}
	}
}
