/*
 * Reads and writes the three remote-control button function tables of an AMT 8000 panel. Request
 * connects if needed and sends three read commands in order, each with a one-byte 0xff payload. It
 * threads one ControlsWrapper through InterpreterAmt8000, so the later readers receive the earlier
 * result. The whole three-read sequence is retried up to three times, and any null parse marks
 * that attempt as failed. Update builds three write packets from the same wrapper and checks each
 * reply for CMD_ACK, recording a failure only in the shared _anErrorOccurred flag.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Newtonsoft.Json;

namespace Amt2k.Protocol
{
    public class ControlsInformationAmt8000 : InformationBase, IInformation<ControlsWrapper>
    {

        public ControlsInformationAmt8000(ICentralInformation central) : base(central)
        {
        }

        public async Task<ControlsWrapper> Request()
        {
            ControlsWrapper _controls;
            // With a fake connection no packet is sent: the method waits 500 ms and returns null.
            if (Central.IsFakeConnection)
            {
                var input1 = "null";

                // faz o deserialize do job
                var deserialized = JsonConvert.DeserializeObject<ControlsWrapper>(input1);
                await Task.Delay(500);
                return null;
            }

            // Any model other than the exact string "AMT 8000" gets null at once, without
            // connecting.
            if (Central.Model != "AMT 8000") return _controls = null;

            var downloadTries = 0;
            var success = false;
            // Up to three attempts. downloadTries grows on a parse failure or an exception, so the
            // loop ends after the third failed attempt and falls through to return null.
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
                    // Cleared at the start of each attempt so that a failure from an earlier
                    // attempt does not fail this one.
                    _anErrorOccurred = false;
                    var controlsWrapper = new ControlsWrapper();
                    var tempBytes = new byte[1];
                    tempBytes[0] = 0xff;
                    var controlCmd = new Packet(CommandTypesAmt8000.CMD_READ_SF_C_REMOTO_FUNCAO_BOTAO_1, tempBytes,
                        Central.IsRemoteConnection);
                    var receivedBytes = await TryToExchangeInfo(controlCmd);
                    // The first reader takes only the bytes; the next two also receive the wrapper
                    // it returned, so the three reads must stay in this order.
                    controlsWrapper = _controls = InterpreterAmt8000.ReadControlsButton1Function(receivedBytes);
                    if (_controls == null)
                    {
                        _anErrorOccurred = true;
                    }

                    tempBytes = new byte[1];
                    tempBytes[0] = 0xff;
                    var controlCmd2 = new Packet(CommandTypesAmt8000.CMD_READ_SF_C_REMOTO_FUNCAO_BOTAO_2, tempBytes,
                        Central.IsRemoteConnection);
                    var receivedBytes2 = await TryToExchangeInfo(controlCmd2);
                    controlsWrapper = _controls = InterpreterAmt8000.ReadControlsButton2Function(receivedBytes2, controlsWrapper);
                    if (_controls == null)
                    {
                        _anErrorOccurred = true;
                    }

                    tempBytes = new byte[1];
                    tempBytes[0] = 0xff;
                    var controlCmd3 = new Packet(CommandTypesAmt8000.CMD_READ_SF_C_REMOTO_FUNCAO_BOTAO_3, tempBytes,
                        Central.IsRemoteConnection);
                    var receivedBytes3 = await TryToExchangeInfo(controlCmd3);
                    controlsWrapper = _controls = InterpreterAmt8000.ReadControlsButton3Function(receivedBytes3, controlsWrapper);
                    if (_controls == null)
                    {
                        _anErrorOccurred = true;
                    }

                    // A failed attempt logs entry 11 of the error dictionary and restarts all
                    // three reads. Exceptions skip this log, so ErrorList gains one entry per
                    // parse-failed attempt, up to three.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[11]);
                        continue;
                    }

                    success = true;

                    return _controls = controlsWrapper;
                }
#pragma warning disable CS0168 // Variável declarada, mas nunca usada
                catch (Exception ex)
                {

                    downloadTries++;
                    success = false;
                    continue;
                }
#pragma warning restore CS0168 // Variável declarada, mas nunca usada
            }
            return _controls = null;
        }

        public Task<bool> Save(bool status)
        {
            throw new NotImplementedException();
        }

        public async Task<bool> UpdateSync(ControlsWrapper controlsWrapper, int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes only for model "AMT 8000"; other models return without sending anything. The
        /// three writes go out in button order, and a missing ACK neither stops the later writes
        /// nor throws.
        /// </summary>
        public async Task Update(ControlsWrapper controlsWrapper)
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
                var controlsInfo = controlsWrapper;
                // ItemKeys.Controls1, Controls2 and Controls3 select which button's settings the
                // builder encodes from the single wrapper.
                var builderBytes1 = WriteInformationBuilder.WriteControlButtonInfoConfigurationAmt8000(controlsInfo, ItemKeys.Controls1);
                var controlCmd1 = new Packet(CommandTypesAmt8000.CMD_WRITE_SF_C_REMOTO_FUNCAO_BOTAO_1, builderBytes1,
                    Central.IsRemoteConnection);

                var receivedBytes1 = await TryToExchangeInfo(controlCmd1);

                // A reply other than CMD_ACK only sets _anErrorOccurred, which is the only trace
                // of the failure this method leaves.
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedBytes1, CommandTypesAmt8000.CMD_ACK)) _anErrorOccurred = true;

                var builderBytes2 = WriteInformationBuilder.WriteControlButtonInfoConfigurationAmt8000(controlsInfo, ItemKeys.Controls2);
                var controlCmd2 = new Packet(CommandTypesAmt8000.CMD_WRITE_SF_C_REMOTO_FUNCAO_BOTAO_2, builderBytes2,
                    Central.IsRemoteConnection);

                var receivedBytes2 = await TryToExchangeInfo(controlCmd2);

                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedBytes2, CommandTypesAmt8000.CMD_ACK)) _anErrorOccurred = true;

                var builderBytes3 = WriteInformationBuilder.WriteControlButtonInfoConfigurationAmt8000(controlsInfo, ItemKeys.Controls3);
                var controlCmd3 = new Packet(CommandTypesAmt8000.CMD_WRITE_SF_C_REMOTO_FUNCAO_BOTAO_3, builderBytes3,
                    Central.IsRemoteConnection);

                var receivedBytes3 = await TryToExchangeInfo(controlCmd3);

                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedBytes3, CommandTypesAmt8000.CMD_ACK)) _anErrorOccurred = true;
            }
        }
    }
}
