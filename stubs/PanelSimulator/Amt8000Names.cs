// Stand-in for the alarm panel (see Program.cs): the zone and user names of the AMT 8000 / ANM 24 NET, kept one per
// index, as MessagesInformationAmt8000 writes and reads them, and the 16 names of the partitions, PGMs, keypads and sirens
// read at their full length. The others (panel, keypad message) and those lists' writes go through the parameter store.
using System.Collections.Generic;
using System.Linq;
using Amt2k.Protocol;

namespace PanelSimulator
{
	public static partial class Amt8000Panel
	{
		const int NameLength = 14;

		// The answer to a zone or user names command, or null for any other command.
		static (int Command, byte[] Payload)? Names(PanelState state, int command, byte[] payload)
		{
			switch ((CommandTypesAmt8000)command)
			{
				case CommandTypesAmt8000.CMD_WRITE_MENSAGENS_ZONAS:
				case CommandTypesAmt8000.CMD_WRITE_MENSAGENS_USUARIOS:
					// [index, 14 chars] records, kept under the read command
					for (int i = 0; i + NameLength < payload.Length; i += NameLength + 1)
						state.Parameters[(command | 0x1000, payload[i])] = payload.Skip(i + 1).Take(NameLength).ToArray();
					return Ack();

				case CommandTypesAmt8000.CMD_READ_MENSAGENS_ZONAS:
				case CommandTypesAmt8000.CMD_READ_MENSAGENS_USUARIOS:
					// [index…] → [index, 14 chars] each, NUL where nothing was written
					var names = new List<byte>();
					foreach (var index in payload)
						names.AddRange(new[] { index }.Concat(state.Parameters.TryGetValue((command, index), out var name) ? name : new byte[NameLength]));
					return (command, names.ToArray());

				case CommandTypesAmt8000.CMD_READ_MENSAGENS_PARTICOES:
				case CommandTypesAmt8000.CMD_READ_MENSAGENS_SAIDA_PGM:
				case CommandTypesAmt8000.CMD_READ_MENSAGENS_TECLADOS:
				case CommandTypesAmt8000.CMD_READ_MENSAGENS_SIRENES:
					// [FF] → [FF, 16 names of 14 chars] as written (0x2xE0 [FF, names]), NUL before that
					return (command, new[] { payload[0] }.Concat(state.Parameters.TryGetValue((command, payload[0]), out var list) ? list : new byte[16 * NameLength]).ToArray());
			}
			return null;
		}
	}
}
