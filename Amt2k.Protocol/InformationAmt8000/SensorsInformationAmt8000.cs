/*
 * Downloads, writes and test-toggles the wireless sensor configuration of an AMT 8000 panel.
 * Request reads configuration, RF signal level and RF trouble status in that order. Each parse
 * returns the SensorsWrapper that the next one extends, and the whole sequence is retried up to
 * three times after a failed parse or an exception. Request and Update act only when Central.Model
 * equals "AMT 8000", a value set by the online-information reader; otherwise they do nothing, and
 * Request returns null. Failures show through _anErrorOccurred and the Central's error list rather
 * than through thrown exceptions.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Newtonsoft.Json;
using Sockets.Plugin;

namespace Amt2k.Protocol
{
    public class SensorsInformationAmt8000 : InformationBase, IInformation<SensorsWrapper>
    {
        public SensorsInformationAmt8000(ICentralInformation central) : base(central) {}

        public async Task<SensorsWrapper> Request()
        {
            // With a fake connection no packet is sent; the method waits 500 ms and returns null.
            if (Central.IsFakeConnection)
            {
                JsonConvert.DeserializeObject<SensorsWrapper>("null");
                await Task.Delay(500);
                return null;
            }
            else
            {
                if (Central.Model == "AMT 8000")
                {
                    var downloaded = false;
                    var downloadTries = 0;
                    // Each attempt clears _anErrorOccurred first, so an earlier failure does not
                    // force another retry. A parse failure logs error dictionary entry 11 once per
                    // attempt, while an exception only counts the try. After three failed tries,
                    // the method falls through and returns null.
                    while (!downloaded && downloadTries < 3)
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
                                    await Central.ConnectAsync();
                            }

                            _anErrorOccurred = false;
                            var sensorsWrapper = new SensorsWrapper();
                            var data = new byte[1];
                            data[0] = 0xFF;

                            //asking for the sensors

                            var sensorsConfig = new Packet(CommandTypesAmt8000.CMD_READ_CONFIGURACAO_SENSOR, data, Central.IsRemoteConnection);
                            var dataConfigs = await TryToExchangeInfo(sensorsConfig);

                            if ((sensorsWrapper = InterpreterAmt8000.ReadSensorsConfiguration(dataConfigs)) == null)
                            {
                                _anErrorOccurred = true;
                            }

                            // The same one-byte buffer is reused: set to 0x01 for the signal-level
                            // query, then back to 0xFF for the trouble query.
                            data[0] = 0x01;
                            //asking for the RF signal
                            var deviceSignalPacket = new Packet(CommandTypesAmt8000.CMD_DEVICE_SIGNAL_LEVEL, data, Central.IsRemoteConnection);
                            var deviceSignalLevelList = await TryToExchangeInfo(deviceSignalPacket);

                            if ((sensorsWrapper = InterpreterAmt8000.ReadSensorsNivelSinalRF(deviceSignalLevelList, sensorsWrapper)) == null)
                            {
                                _anErrorOccurred = true;
                            }

                            data[0] = 0xFF;
                            var troubleStatusList = new Packet(CommandTypesAmt8000.CMD_SENSOR_TROUBLE_STATUS_RF, data, Central.IsRemoteConnection);
                            var trouble = await TryToExchangeInfo(troubleStatusList);

                            if ((sensorsWrapper = InterpreterAmt8000.ReadSensorsTroubleStatusRF(trouble, sensorsWrapper)) == null)
                            {
                                _anErrorOccurred = true;
                            }

                            // A failure in any of the three parses discards the partial wrapper
                            // and restarts from the configuration read.
                            if (_anErrorOccurred)
                            {
                                downloadTries++;
                                downloaded = false;
                                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[11]);
                                continue;
                            }

                            downloaded = true;
                            return sensorsWrapper;
                        }
                        catch (Exception)
                        {
                            downloadTries++;
                            downloaded = false;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Serialises the wrapper with WriteInformationBuilder and sends it as one write. The Task
        /// carries no result, so a missing ACK shows only as _anErrorOccurred.
        /// </summary>
        public async Task Update(SensorsWrapper sensorsWrapper)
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
                        await Central.ConnectAsync();
                }
                var data = WriteInformationBuilder.WriteSensorsConfiguration(sensorsWrapper);
                
                var updateSensorsConfig = new Packet(CommandTypesAmt8000.CMD_WRITE_CONFIGURACAO_SENSOR, data, Central.IsRemoteConnection);
                var updateStatus = await TryToExchangeInfo(updateSensorsConfig);
                if (!InterpreterAmt8000.VerifyExpectedPacket(updateStatus, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }
        }

        /// <summary>
        /// Sends the test-mode flag without connecting first. Only the low byte of flag is sent, so
        /// 257 goes out as 0x01. Returns false and sets _anErrorOccurred when the reply is not an
        /// ACK.
        /// </summary>
        public async Task<bool> EnableDisableModeTest(int flag)
        {
            var data = new byte[1];
            data[0] = (byte)flag;
            bool retorno = true;
           
            var updateSensors = new Packet(CommandTypesAmt8000.CMD_WRITE_MODE_TEST_SENSOR, data, Central.IsRemoteConnection);
            var updateStatus = await TryToExchangeInfo(updateSensors);
            if (!InterpreterAmt8000.VerifyExpectedPacket(updateStatus, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
                retorno = false;
            }
            return retorno;
        }

        /// <summary>
        /// Sends the same command with the given flag byte and reports reply byte 8 as a string:
        /// "true" only when it is 0x01, and "false" otherwise.
        /// </summary>
        public async Task<string> VerifyModeTest(byte flag)
        {
            var data = new byte[1];
            data[0] = flag;
            string retorno = "false";
            var updateSensors = new Packet(CommandTypesAmt8000.CMD_WRITE_MODE_TEST_SENSOR, data, Central.IsRemoteConnection);
            var updateStatus = await TryToExchangeInfo(updateSensors);
            if (updateStatus[8] == 0x01)
            {
                retorno = "true";
            }
            return retorno;
        }




    }
}
