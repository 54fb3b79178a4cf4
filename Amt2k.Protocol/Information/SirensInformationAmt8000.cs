/*
 * Reads and writes two AMT 8000 per-partition siren settings: the siren table and the siren beep
 * table. Request connects if needed and sends two reads in order, each with a one-byte 0xff
 * payload. The beep reader receives the wrapper returned by the siren reader, so one SirensWrapper
 * carries both results. Either parse returning null fails the attempt, which is retried up to
 * three times. Update sends the two matching writes built from the same wrapper and checks each
 * reply for CMD_ACK.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Newtonsoft.Json;

namespace Amt2k.Protocol
{
    public class SirensInformationAmt8000 : InformationBase, IInformation<SirensWrapper>
    {

        public SirensInformationAmt8000(ICentralInformation central) : base(central)
        {
        }

        public async Task<SirensWrapper> Request()
        {
            SirensWrapper _sirens;
            // With a fake connection nothing is sent: the method waits 500 ms and returns null.
            if (Central.IsFakeConnection)
            {
                var input1 = "null";

                // faz o deserialize do job
                var deserialized = JsonConvert.DeserializeObject<SirensWrapper>(input1);
                await Task.Delay(500);
                return null;
            }

            // Models other than "AMT 8000" get null without connecting.
            if (Central.Model != "AMT 8000") return _sirens = null;
            var downloadTries = 0;
            var success = false;

            // At most three attempts; parse failures and exceptions both increment downloadTries.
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

                    // Reset per attempt so that an earlier failure does not fail this one.
                    _anErrorOccurred = false;
                    var sirensWrapper = new SirensWrapper();

                    var tempBytes = new byte[1];
                    tempBytes[0] = 0xff;
                    var commandPacket = new Packet(CommandTypesAmt8000.CMD_READ_SIRENE_PARTICAO, tempBytes,
                        Central.IsRemoteConnection);
                    var receivedBytes = await TryToExchangeInfo(commandPacket);
                    sirensWrapper = _sirens = InterpreterAmt8000.ReadSirensPartition(receivedBytes);

                    if (_sirens == null)
                    {
                        _anErrorOccurred = true;
                    }
                    tempBytes = new byte[1];
                    tempBytes[0] = 0xff;
                    var commandPacket1 = new Packet(CommandTypesAmt8000.CMD_READ_BIPE_SIRENE_PARTICAO, tempBytes,
                        Central.IsRemoteConnection);
                    var receivedBytes1 = await TryToExchangeInfo(commandPacket1);
                    // This read receives the wrapper from the siren read, so the two reads must
                    // stay in this order. A failure in this second parse also fails the attempt,
                    // even if the first parse succeeded.
                    sirensWrapper = _sirens = InterpreterAmt8000.ReadPartitionsEnabledSirenBeep(receivedBytes1, sirensWrapper);

                    if (_sirens == null)
                    {
                        _anErrorOccurred = true;
                    }

                    // Either failed parse logs error dictionary entry 11 once for the attempt and
                    // restarts both reads.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[11]);
                        continue;
                    }

                    success = true;

                    return _sirens = sirensWrapper;
                }
#pragma warning disable CS0168 // Variável declarada, mas nunca usada
                catch (Exception ex)
                {

                    // Exceptions count as an attempt but add nothing to ErrorList.
                    downloadTries++;
                    success = false;
                    continue;
                }
#pragma warning restore CS0168 // Variável declarada, mas nunca usada
            }
            // Reached after three failed attempts.
            return _sirens = null;
        }

        public Task<bool> Save(bool status)
        {
            throw new NotImplementedException();
        }

        public async Task<bool> UpdateSync(SirensWrapper sirensWrapper, int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only "AMT 8000" is written; other models return at once. Both writes go out even if the
        /// first is not acknowledged, since a missing ACK only sets _anErrorOccurred.
        /// </summary>
        public async Task Update(SirensWrapper sirensWrapper)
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
                var sirensInfo = sirensWrapper;

                var builderBytes = WriteInformationBuilder.WriteSirenPartitionAmt8000(sirensInfo);
                var commandPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_SIRENE_PARTICAO, builderBytes,
                    Central.IsRemoteConnection);
                var receivedBytes = await TryToExchangeInfo(commandPacket);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedBytes, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;

                // The beep table is written second, from the same wrapper as the siren table.
                var builderBytes1 = WriteInformationBuilder.WritePartitionSirenBeepAmt8000(sirensInfo);
                var commandPacket1 = new Packet(CommandTypesAmt8000.CMD_WRITE_BIPE_SIRENE_PARTICAO, builderBytes1,
                    Central.IsRemoteConnection);
                var receivedBytes1 = await TryToExchangeInfo(commandPacket1);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedBytes1, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;
            }
        }

        public async Task<bool> EnableDisableModeTest(int flag)
        {
            return false;
        }
    }
}
