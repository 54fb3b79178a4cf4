// Stand-in for the alarm panel (see Program.cs): the AMT 8000's PGM outputs where the generic parameter store does not
// answer as PgmInformationAmt8000 reads. The scheduled on/off times (0x3561, 0x3562) and the holidays (0x3564) are read
// by a list of indexes and answered, from byte 8, [index, two values] for each index asked (ReadPgmAutoOnTime,
// ReadPgmHolydays); their writes (0x2561, 0x2562, 0x2564) send the same [index, two values] triplets. And the wireless
// PGMs enrolled at the panel (WirelessDevices.cs), whose signal levels 0x0B73 [06] answers (the Configuration menu offers PGM after them).
using System.Linq;
using Amt2k.Protocol;

namespace PanelSimulator
{
	public static partial class Amt8000Panel
	{
		static readonly int[] PgmIndexedReads =
		{
			(int)CommandTypesAmt8000.CMD_READ_PGM_HORA_LIGAR, (int)CommandTypesAmt8000.CMD_READ_PGM_HORA_DESLIGAR,
			(int)CommandTypesAmt8000.CMD_READ_PGM_LIGA_DESLIGA_FERIADOS,
		};

		// The answer to a PGM time or holiday command, or null for any other command.
		static (int Command, byte[] Payload)? Pgm(PanelState state, int command, byte[] payload)
		{
			if (!PgmIndexedReads.Contains(command | 0x1000))
				return null;
			if ((command & 0xF000) == 0x2000)
			{
				for (int i = 0; i + 2 < payload.Length; i += 3)
					state.Parameters[(command | 0x1000, payload[i])] = new[] { payload[i + 1], payload[i + 2] };
				return Ack();
			}
			return (command, payload.SelectMany(index => new[] { index }.Concat(state.Parameters.TryGetValue((command, index), out var values) ? values : new byte[2])).ToArray());
		}
	}

	public static partial class PanelConsole
	{
		// "pgmenroll N [LEVEL]": a wireless PGM N (1-16) is enrolled at the panel, with signal level LEVEL (default 3).
		public static void PgmEnroll(PanelState state, string[] args)
		{
			state.Wireless.Enrolled[(6, int.Parse(args[0]) - 1)] = (0, byte.Parse(args.Length > 1 ? args[1] : "3"));
		}
	}
}
