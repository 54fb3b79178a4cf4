/*
 * Reads and writes the keypad-to-partition table of an AMT 8000 panel. Request connects if needed,
 * sends CMD_READ_TECLADO_PARTICAO with a one-byte 0xff payload, and lets
 * InterpreterAmt8000.ReadKeypadsPartition build the KeypadsWrapper. It retries up to three times
 * while that parse yields null or an exception is thrown. Update encodes the wrapper with
 * WriteInformationBuilder, sends one write and checks the reply for CMD_ACK.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Newtonsoft.Json;

namespace Amt2k.Protocol
{
    public class KeypadsInformationAmt8000 : InformationBase, IInformation<KeypadsWrapper>
    {

        public KeypadsInformationAmt8000(ICentralInformation central) : base(central)
        {
        }

        public async Task<KeypadsWrapper> Request()
        {
            KeypadsWrapper _keypads;
            // With a fake connection nothing is sent: the method waits 500 ms and returns null.
            if (Central.IsFakeConnection)
            {
                var input1 = "null";

                // faz o deserialize do job
                var deserialized = JsonConvert.DeserializeObject<KeypadsWrapper>(input1);
                await Task.Delay(500);
                return null;
            }

            // Only the exact model string "AMT 8000" is handled; other models get null without
            // connecting.
            if (Central.Model != "AMT 8000") return _keypads = null;
            var downloadTries = 0;
            var success = false;

            // Three attempts at most; each parse failure or exception increments downloadTries.
            while (!success && downloadTries < 3)
            {
                try
                {
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                        {
                            await Central.ConnectAsyncRemote();
                        }
                        else
                        {
                            await Central.ConnectAsync();

                        }
                    }

                    _anErrorOccurred = false;
                    var keypadsWrapper = new KeypadsWrapper();

                    var tempBytes = new byte[1];
                    tempBytes[0] = 0xff;
                    var commandPacket = new Packet(CommandTypesAmt8000.CMD_READ_TECLADO_PARTICAO, tempBytes,
                        Central.IsRemoteConnection);
                    var receivedBytes = await TryToExchangeInfo(commandPacket);

                    // The assignment and the null test are one expression, so a null parse both
                    // clears the result and fails the attempt.
                    if ((keypadsWrapper = _keypads = InterpreterAmt8000.ReadKeypadsPartition(receivedBytes)) == null)
                    {
                        _anErrorOccurred = true;
                    }

                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        // Logs error dictionary entry 11, the same entry the other AMT 8000
                        // readers use for a failed parse, then retries.
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[11]);
                        continue;
                    }

                    success = true;

                    return _keypads = keypadsWrapper;
                }
#pragma warning disable CS0168 // Variável declarada, mas nunca usada
                catch (Exception ex)
                {

                    // Exceptions, including ones from connecting, count as an attempt but are not
                    // logged.
                    downloadTries++;
                    success = false;
                    continue;
                }
#pragma warning restore CS0168 // Variável declarada, mas nunca usada
            }
            // Reached after three failed attempts.
            return _keypads = null;
        }

        public Task<bool> Save(bool status)
        {
            throw new NotImplementedException();
        }

        public async Task<bool> UpdateSync(KeypadsWrapper keypadsWrapper, int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does nothing for models other than "AMT 8000". A reply other than CMD_ACK only sets
        /// _anErrorOccurred; nothing is thrown or retried.
        /// </summary>
        public async Task Update(KeypadsWrapper keypadsWrapper)
        {
            if (Central.Model == "AMT 8000")
            {
                if (!Central.IsConnected)
                {
                    if (Central.IsRemoteConnection)
                    {
                        await Central.ConnectAsyncRemote();
                    }
                    else
                    {
                        await Central.ConnectAsync();

                    }
                }

                var builderBytes = WriteInformationBuilder.WriteKeypadPartitionAmt8000(keypadsWrapper);
                var commandPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_TECLADO_PARTICAO, builderBytes,
                    Central.IsRemoteConnection);
                var receivedBytes = await TryToExchangeInfo(commandPacket);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedBytes, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;

            }
        }
    }
}
