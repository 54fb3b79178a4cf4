using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Offered only to the panel models named in each section.
    /// </summary>
    public class RemoteUpdateInformation : InformationBase, IInformation<RemoteUpdateWrapper>
    {
        public RemoteUpdateInformation(ICentralInformation central) : base(central) {}

        //====================================================
        // ANM 24 NET: firmware offered by the cloud, sent to the bootloader in fragments
        //====================================================

        public async Task<RemoteUpdateWrapper> Request()
        {
            // Other models get null, the same as a failed answer.
            if (Central.Model != "ANM 24 NET")
            {
                return null;
            }

            var answer = await Exchange(CommandTypesAmt8000.CMD_REQUEST_FIRMWARE_VERSION_CLOUD, new byte[] { });
            if (!InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_REQUEST_FIRMWARE_VERSION_CLOUD))
            {
                return null;
            }

            // [8] version (nibbles H.L), [9] obligatory, [10..11] number of fragments of the firmware file
            var remoteUpdate = new RemoteUpdateWrapper();
            // Byte 8 holds the version as two nibbles: 0x23 becomes "2.3".
            remoteUpdate.LastVersion = new Item(ItemKeys.LastVersion, Convert.ToString((answer[8] & 0xF0) >> 4) + "." + Convert.ToString(answer[8] & 0x0F), ItemType.ReadOnlyString);
            remoteUpdate.ObrigatoryVersion = new Item(ItemKeys.OBRIGATORY_FIRMWARE_VERSION, Convert.ToString(answer[9]), ItemType.ReadOnlyString);
            // A 16-bit big-endian count: 0x01, 0x2C gives 300.
            remoteUpdate.TotalFragments = new Item(ItemKeys.Unknown, Convert.ToString(answer[10] << 8 | answer[11]), ItemType.ReadOnlyString);
            return remoteUpdate;
        }

        /// <summary>
        /// Sends fragments in order from index 0 and stops silently at the first one not ACKed. Any
        /// NACK error is recorded by Execute. An empty list sends nothing.
        /// </summary>
        public async Task Update(RemoteUpdateWrapper protocolModel)
        {
            for (var i = 0; i < protocolModel.Fragments.Count; i++)
            {
                if (!await SendFragmentAnm24Net(i, protocolModel))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// total starts at 1 so the first request goes out. Each answer then updates total, so the
        /// loop runs to the panel's count. Any bad answer returns null and discards the collected
        /// bytes.
        /// </summary>
        public async Task<byte[]> GetFragmentAnm24Net()
        {
            var file = new List<byte>();
            var total = 1;
            for (var i = 0; i < total; i++)
            {
                // Request [index]; answer [8..9] number of fragments, then the fragment.
                var answer = await Exchange(CommandTypesAmt8000.CMD_REQUEST_FIRMWARE_BIN_FILE, new[] { (byte)(i >> 8), (byte)i });
                if (!InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_REQUEST_FIRMWARE_BIN_FILE))
                {
                    return null;
                }

                total = answer[8] << 8 | answer[9];
                // The length field less 4 is the fragment size: 0x0084 (132) copies 128 bytes from
                // answer[10].
                var length = (answer[4] << 8 | answer[5]) - 4;
                for (var j = 0; j < length; j++)
                {
                    file.Add(answer[10 + j]);
                }
            }

            return file.ToArray();
        }

        public async Task<bool> StartBootloaderAnm24Net()
        {
            return await Execute(CommandTypesAmt8000.CMD_START_BOOTLOADER, new byte[] { });
        }

        public async Task<bool> StartBootloaderAnm24NetAlternativo()
        {
            // Without a panel session (bootloader mode login) the connection is the bootloader one.
            if (!Central.IsConnected)
            {
                await Central.ConnectAsyncBootloader();
            }

            return await Execute(CommandTypesAmt8000.CMD_START_BOOTLOADER, new byte[] { });
        }

        /// <summary>
        /// Index and count are big-endian 16-bit: fragment 5 of 300 gives 00 05 01 2C, then the
        /// data.
        /// </summary>
        public async Task<bool> SendFragmentAnm24Net(int fragmentIndex, RemoteUpdateWrapper remoteUpdateInfo)
        {
            // [index hi, index lo, count hi, count lo, fragment...]
            var fragment = remoteUpdateInfo.Fragments[fragmentIndex];
            var count = remoteUpdateInfo.Fragments.Count;
            var data = new byte[4 + fragment.Length];
            data[0] = (byte)(fragmentIndex >> 8);
            data[1] = (byte)fragmentIndex;
            data[2] = (byte)(count >> 8);
            data[3] = (byte)count;
            Array.Copy(fragment, 0, data, 4, fragment.Length);

            return await Execute(CommandTypesAmt8000.CMD_SEND_BIN_FILE, data);
        }

        //====================================================
        // AMT 8000: the panel downloads its firmware itself
        //====================================================

        public async Task<byte[]> VerifyUpdateFirmware()
        {
            // The panel asks the server for a newer firmware, then tells its version (0.0.0: none).
            if (!await Execute(CommandTypesAmt8000.CMD_VERIFICAR_FIRMWARE_ATUALIZACAO, new byte[] { }))
            {
                return null;
            }

            var answer = await Exchange(CommandTypesAmt8000.CMD_VERIFICAR_VERSAO_FIRMWARE_ATUALIZACAO, new byte[] { });
            if (!InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_VERIFICAR_VERSAO_FIRMWARE_ATUALIZACAO))
            {
                return null;
            }

            // The three version bytes are returned as received.
            return new[] { answer[8], answer[9], answer[10] };
        }

        public async Task<bool> StartDownloadFirmwareAmt8000()
        {
            return await Execute(CommandTypesAmt8000.CMD_START_DOWNLOAD_FIRMWARE_AMT8000, new byte[] { });
        }

        public async Task<int> StatusDownloadFirmwareAmt8000()
        {
            // [8]: progress 0-20 (20 done) or the error code of a failed download.
            var answer = await Exchange(CommandTypesAmt8000.CMD_STATUS_DOWNLOAD_FIRMWARE_AMT8000, new byte[] { });
            // A NACK also yields byte 8, which is then an error code rather than progress.
            if (InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_STATUS_DOWNLOAD_FIRMWARE_AMT8000) ||
                InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_NACK))
            {
                return answer[8];
            }

            // Any other answer maps to the download-failure code.
            return (int)ErrorsTypeAmt8000.ERRO_FALHA_DOWNLOAD_FIRMWARE;
        }

        public async Task<bool> StartUpdateFirmwareAmt8000()
        {
            return await Execute(CommandTypesAmt8000.CMD_START_UPDATE_FIRMWARE_AMT8000, new byte[] { });
        }

        /// <summary>
        /// Connects on demand before each exchange.
        /// </summary>
        private async Task<byte[]> Exchange(CommandTypesAmt8000 command, byte[] data)
        {
            if (!Central.IsConnected)
            {
                if (Central.IsRemoteConnection)
                    await Central.ConnectAsyncRemote();
                else
                    await Central.ConnectAsync();
            }

            return await TryToExchangeInfo(new Packet(command, data, Central.IsRemoteConnection));
        }

        /// <summary>
        /// True only on ACK. A NACK records the named error from byte 8; any other answer returns
        /// false with nothing recorded.
        /// </summary>
        private async Task<bool> Execute(CommandTypesAmt8000 command, byte[] data)
        {
            var answer = await Exchange(command, data);
            if (InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_ACK))
            {
                return true;
            }

            if (InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_NACK))
            {
                Central.ProtocolErrors.ErrorList.Add(ErrorsNameAmt8000.GiveMeTheName((ErrorsTypeAmt8000)answer[8]));
            }

            return false;
        }
    }
}
