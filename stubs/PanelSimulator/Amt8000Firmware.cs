// Stand-in for the alarm panel (see Program.cs): the firmware update of the AMT 8000 (the panel downloads the firmware
// the update server offers, then installs it) and of the ANM 24 NET (the app fetches the image from the cloud through
// the panel, starts the bootloader and sends the image back in fragments), as RemoteUpdateInformation drives them.
using System;
using System.Linq;
using Amt2k.Protocol;

namespace PanelSimulator
{
	public static partial class Amt8000Panel
	{
		const int FileFragment = 240;

		// The answer to a firmware command, or null for any other command.
		static (int Command, byte[] Payload)? Firmware(PanelState state, int command, byte[] payload)
		{
			bool anm = state.Model == "ANM 24 NET";
			bool newer = state.OfferedVersion.Zip(state.Version, (o, v) => o - v).FirstOrDefault(d => d != 0) > 0;
			int fragments = (state.FirmwareImage.Length + FileFragment - 1) / FileFragment;
			switch ((CommandTypesAmt8000)command)
			{
				case CommandTypesAmt8000.CMD_VERIFICAR_FIRMWARE_ATUALIZACAO when !anm:
					return Ack();

				case CommandTypesAmt8000.CMD_VERIFICAR_VERSAO_FIRMWARE_ATUALIZACAO when !anm:
					// [major minor patch] of a newer firmware, 0.0.0 none
					return (command, newer ? state.OfferedVersion : new byte[3]);

				case CommandTypesAmt8000.CMD_START_DOWNLOAD_FIRMWARE_AMT8000 when !anm:
					if (!newer)
						return Nack(ErrorsTypeAmt8000.ERRO_FIRMWARE_ATUALIZADO);
					state.Download = 0;
					return Ack();

				case CommandTypesAmt8000.CMD_STATUS_DOWNLOAD_FIRMWARE_AMT8000 when !anm:
					// each poll finds the download further on: [8] 0-20, 20 done
					if (state.Download < 0)
						return Nack(ErrorsTypeAmt8000.ERRO_FALHA_DOWNLOAD_FIRMWARE);
					state.Download = Math.Min(20, state.Download + 5);
					return (command, new[] { (byte)state.Download });

				case CommandTypesAmt8000.CMD_START_UPDATE_FIRMWARE_AMT8000 when !anm:
					if (state.Download != 20)
						return Nack(ErrorsTypeAmt8000.ERRO_FALHA_ATUALIZACAO);
					state.Version = state.OfferedVersion.ToArray();
					state.Download = -1;
					return Ack();

				case CommandTypesAmt8000.CMD_REQUEST_FIRMWARE_VERSION_CLOUD when anm:
					// [version, obligatory, number of fragments of the image]
					return (command, new byte[] { state.OfferedVersion[0], state.OfferObligatory, (byte)(fragments >> 8), (byte)fragments });

				case CommandTypesAmt8000.CMD_REQUEST_FIRMWARE_BIN_FILE when anm:
				{
					// [index] → [number of fragments, fragment]
					int index = payload[0] << 8 | payload[1];
					if (index >= fragments)
						return Nack(ErrorsTypeAmt8000.ERRO_INDICE_PARAMETRO);
					return (command, new[] { (byte)(fragments >> 8), (byte)fragments }.Concat(state.FirmwareImage.Skip(index * FileFragment).Take(FileFragment)).ToArray());
				}

				case CommandTypesAmt8000.CMD_START_BOOTLOADER when anm:
					state.Bootloader = true;
					state.Received.Clear();
					return Ack();

				case CommandTypesAmt8000.CMD_SEND_BIN_FILE when anm:
				{
					// [index, count, fragment…], in order; after the last one the image received runs: its version byte first.
					int index = payload[0] << 8 | payload[1], count = payload[2] << 8 | payload[3];
					if (!state.Bootloader)
						return Nack(ErrorsTypeAmt8000.ERRO_OPERACAO_NAO_PERMITIDA);
					if (index == 0)
						state.Received.Clear();
					else if (index != state.Received.Count)
						return Nack(ErrorsTypeAmt8000.ERRO_INDICE_PARAMETRO);
					state.Received.Add(payload.Skip(4).ToArray());
					if (index == count - 1)
					{
						state.Version = state.Received.SelectMany(f => f).Take(1).ToArray();
						state.Bootloader = false;
					}
					return Ack();
				}
			}
			return null;
		}

		static (int Command, byte[] Payload) Nack(ErrorsTypeAmt8000 error)
		{
			return ((int)CommandTypesAmt8000.CMD_NACK, new[] { (byte)error });
		}
	}
}
