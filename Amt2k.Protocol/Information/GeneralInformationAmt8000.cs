/*
 * Reads and writes an alarm central's general programming options over the Central link, sending
 * one command packet per option group. Request sends a fixed series of read packets, passes each
 * reply to an InterpreterAmt8000 parser that fills a single GeneralWrapper, and retries the whole
 * series up to three times. Update turns a GeneralWrapper into write payloads, mostly bit flags
 * set through WriteInformationBuilder, and checks that each reply is an acknowledgement.
 * ConfigureDateTime writes the date and then the time. Which groups are exchanged depends on
 * string comparisons against Central.Model, and all three methods connect first if needed, then
 * reset and report through the shared _anErrorOccurred flag.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Handles requests related to AMT8000's general programming options.
    /// </summary>
    public class GeneralInformationAmt8000 : InformationBase, IInformation<GeneralWrapper>
    {
        /// <summary>
        /// Hands the central link to the base class; every packet below is sent through that
        /// Central and built with its IsRemoteConnection flag.
        /// </summary>
        public GeneralInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Downloads every option group into one GeneralWrapper and returns it, or returns null
        /// once all tries have failed.
        /// </summary>
        public async Task<GeneralWrapper> Request()
        {
            bool success = false;

            int downloadTries = 0;

            // Each pass sends the full read series again from the start. For example, if every
            // pass fails, downloadTries goes 1, 2, 3, the condition turns false and the method
            // falls through to return null.
            while (!success && downloadTries < 3)
            {
                try
                {
                    // Cleared at the start of each try, so a failure in an earlier pass cannot
                    // make a later clean pass count as failed.
                    _anErrorOccurred = false;

                    // Connects only when the link is down, choosing the remote or local connect by
                    // the same flag that every Packet receives.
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

                    GeneralWrapper generalInfo = new GeneralWrapper();

                    // One-byte payload whose value 0 is the argument for most reads; the same
                    // array is reused, and only the entry- and exit-time reads change its value.
                    byte[] dataArray = new byte[1];
                    dataArray[0] = 0;
                    
                    Packet packet = new Packet(CommandTypesAmt8000.CMD_READ_OPCOES_GERAIS, dataArray, Central.IsRemoteConnection);
                    // The first reply is parsed by ReadGeneral, which creates the wrapper; later
                    // parsers either add to it or receive it and hand it back.
                    var receivedData = await TryToExchangeInfo(packet);
                    // A null parse only sets the flag; the remaining reads still go out in this
                    // pass, and the whole pass is judged at the end.
                    if ((generalInfo = InterpreterAmt8000.ReadGeneral(receivedData, Central)) == null)
                    {
                        _anErrorOccurred = true;
                    }

                    Blockade blockadeInfo = new Blockade();
                    packet = new Packet(CommandTypesAmt8000.CMD_READ_BLOQUEIO_FUNCOES, dataArray, Central.IsRemoteConnection);
                    receivedData = await TryToExchangeInfo(packet);
                    if ((blockadeInfo = InterpreterAmt8000.ReadBlockade(receivedData, Central)) == null)
                    {
                        _anErrorOccurred = true;
                    }
                    else
                    {
                        // Blockade items are appended to the wrapper's existing list rather than
                        // replacing it.
                        generalInfo.Blockade.Items.AddRange(blockadeInfo.Items);
                    }

                    // Panic options, panic key function, fails and sensors are read only when
                    // Model is not the exact string compared here; for that model these parts of
                    // the wrapper stay as ReadGeneral left them.
                    if (Central.Model != "ANM 24 NET")
                    {
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_OPCOES_PANICO, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        // ReadPanicOptions takes the wrapper and returns it, so the result is
                        // assigned back to generalInfo; a null return therefore replaces the
                        // wrapper itself, not just one field.
                        if ((generalInfo = InterpreterAmt8000.ReadPanicOptions(receivedData, generalInfo)) == null)
                        {
                            _anErrorOccurred = true;
                        }

                        packet = new Packet(CommandTypesAmt8000.CMD_READ_FUNCAO_TECLA_PANICO, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((generalInfo = InterpreterAmt8000.ReadPanicKeyFunction(receivedData, generalInfo)) == null)
                        {
                            _anErrorOccurred = true;
                        }

                        Fails failsInfo = new Fails();
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_PROBLEMAS_GERAM_DISPARO, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((failsInfo = InterpreterAmt8000.ReadFails(receivedData)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                        else
                        {
                            // Fail items from this reply are appended to generalInfo.Fails. Update
                            // later writes that list back by position, so the order the parser
                            // produces matters.
                            generalInfo.Fails.Items.AddRange(failsInfo.Items);
                        }

                        Sensors sensors = new Sensors();
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_SENSORES_INTERNO_HABILITA, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((sensors = InterpreterAmt8000.ReadSensors(receivedData)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                        else
                        {
                            // Update later writes back only the first sensor item.
                            generalInfo.Sensors.Items.AddRange(sensors.Items);
                        }
                    }

                    // The auto-arm time is read for every model, and its single parsed item is
                    // added to AutoActivation.
                    packet = new Packet(CommandTypesAmt8000.CMD_READ_AUTO_ARME_TEMPO, dataArray, Central.IsRemoteConnection);
                    receivedData = await TryToExchangeInfo(packet);
                    var inativityTime = InterpreterAmt8000.ReadInativityTime(receivedData);
                    if (inativityTime == null)
                    {
                        _anErrorOccurred = true;
                    }
                    else
                    { 
                        generalInfo.AutoActivation.Items.Add(inativityTime);
                    }

                    // The selector is still zero at this point and stays zero for the siren-time
                    // read; only the entry- and exit-time reads below switch it.
                    dataArray[0] = 0;

                    // Collects siren, entry and exit items in that order, so they reach
                    // generalInfo.Timing in one AddRange; a group that failed to parse is simply
                    // missing from the list.
                    Timing sirenTiming = new Timing();
                    packet = new Packet(CommandTypesAmt8000.CMD_READ_TEMPO_SIRENE, dataArray, Central.IsRemoteConnection);
                    receivedData = await TryToExchangeInfo(packet);
                    var timing = InterpreterAmt8000.ReadSirenTimeout(receivedData, Central);
                    if (timing == null)
                    {
                        _anErrorOccurred = true;
                    }
                    else
                    {
                        sirenTiming.Items.AddRange(timing.Items);
                    }

                    // The entry-time read uses selector 0xFF unless Model is the compared string,
                    // in which case it uses 0. Update sends the same selector values when writing.
                    if (Central.Model != "ANM 24 NET")
                    {
                        dataArray[0] = 0xFF;
                    }
                    else
                    {
                        dataArray[0] = 0;
                    }

                    packet = new Packet(CommandTypesAmt8000.CMD_READ_TEMPO_ENTRADA, dataArray, Central.IsRemoteConnection);
                    receivedData = await TryToExchangeInfo(packet);
                    var entryTiming = InterpreterAmt8000.ReadEntryTime(receivedData, Central);
                    if (entryTiming == null)
                    {
                        _anErrorOccurred = true;
                    }
                    else
                    {
                        sirenTiming.Items.AddRange(entryTiming.Items);
                    }

                    // The exit-time read picks its selector the same way as the entry-time read.
                    if (Central.Model != "ANM 24 NET")
                    {
                        dataArray[0] = 0xFF;
                    }
                    else
                    {
                        dataArray[0] = 0;
                    }

                    packet = new Packet(CommandTypesAmt8000.CMD_READ_TEMPO_SAIDA, dataArray, Central.IsRemoteConnection);
                    receivedData = await TryToExchangeInfo(packet);
                    var exitTiming = InterpreterAmt8000.ReadExitTime(receivedData, Central);
                    if (exitTiming == null)
                    {
                        _anErrorOccurred = true;
                    }
                    else
                    {
                        sirenTiming.Items.AddRange(exitTiming.Items);
                    }

                    generalInfo.Timing.Items.AddRange(sirenTiming.Items);

                    // The central's date and hour are read only for models other than the compared
                    // string.
                    if (Central.Model != "ANM 24 NET")
                    {
                        dataArray[0] = 0;

                        packet = new Packet(CommandTypesAmt8000.CMD_READ_DATA_CENTRAL_ALARME, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((generalInfo = InterpreterAmt8000.ReadAlarmDate(receivedData, generalInfo)) == null)
                        {
                            _anErrorOccurred = true;
                        }

                        dataArray[0] = 0;

                        packet = new Packet(CommandTypesAmt8000.CMD_READ_HORA_CENTRAL_ALARME, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((generalInfo = InterpreterAmt8000.ReadAlarmHour(receivedData, generalInfo)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                    }

                    // This configuration read is the counterpart of the block above and runs only
                    // for the model that block skips.
                    if (Central.Model == "ANM 24 NET")
                    {
                        dataArray[0] = 0;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_GENERAL_24_NET_CONFIG, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((generalInfo = InterpreterAmt8000.ReadConfig24Net(receivedData, generalInfo)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                    }

                    // The RF channel is read only when Model equals this exact string; any other
                    // model that is also not the compared one gets neither of these two blocks.
                    if (Central.Model == "AMT 8000")
                    {
                        dataArray[0] = 0;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_CONFIGURA_CANAL_RF, dataArray, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((generalInfo = InterpreterAmt8000.ReadRfChannel(receivedData, generalInfo)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                    }

                    // A failed pass adds error entry 10 to ProtocolErrors and goes round again, so
                    // three failed passes leave three entries. A clean pass returns the wrapper
                    // straight away.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[10]);
                    }
                    else
                    {
                        success = true;
                        return generalInfo;
                    }
                }
                catch (Exception)
                {
                    // Exceptions from connecting, exchanging or parsing also use up a try, but
                    // unlike parse failures they add no entry to ProtocolErrors.
                    downloadTries++;
                    success = false;
                }
            }

            // Reached only after three unsuccessful passes.
            return null;
        }

        /// <summary>
        /// Writes the wrapper's options group by group without retrying and returns nothing;
        /// failures show up only as a single error entry 23. There is no catch, so exceptions
        /// propagate to the caller.
        /// </summary>
        public async Task Update(GeneralWrapper general)
        {
            // Connects before any write, the same way Request does.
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

            // General-options payload: byte 0 stays zero and byte 1 holds the option flags, each
            // placed at the bit position passed to InsertBitIntoByte.
            byte[] dataArray = new byte[2];

            dataArray[0] = 0;
            dataArray[1] = 0;

            // Each key looked up here must be present in GeneralConfig, because the Value of the
            // found item is read directly and converted with Convert.ToBoolean.
            dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 1, Convert.ToBoolean(general.GeneralConfig.Items.Find(x => x.Key == ItemKeys.OpcaoGeral_VisualizarFalhasNoTeclado).Value));
            dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 2, Convert.ToBoolean(general.GeneralConfig.Items.Find(x => x.Key == ItemKeys.OpcaoGeral_DispararAlarmeNaFalhaDeCA).Value));

            // These four flags are written only when Model is not the compared string; for that
            // model bits 0, 3, 4 and 7 of byte 1 are sent as zero.
            if (Central.Model != "ANM 24 NET")
            {
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 0, Convert.ToBoolean(general.GeneralConfig.Items.Find(x => x.Key == ItemKeys.OpcaoGeral_PermitirSupervisaoComSenha).Value));
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 3, Convert.ToBoolean(general.GeneralConfig.Items.Find(x => x.Key == ItemKeys.OpcaoGeral_EmitirBipNaOcorrenciaDeZonaEmMemoria).Value));
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 4, Convert.ToBoolean(general.GeneralConfig.Items.Find(x => x.Key == ItemKeys.OpcaoGeral_SomenteAcessarSenhaMaster).Value));
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 7, Convert.ToBoolean(general.GeneralConfig.Items.Find(x => x.Key == ItemKeys.OpcaoGeral_HabilitarSirenesNosFimdeSetoresDeIncendio).Value));
            }

            Packet packet = new Packet(CommandTypesAmt8000.CMD_WRITE_OPCOES_GERAIS, dataArray, Central.IsRemoteConnection);
            var receivedData = await TryToExchangeInfo(packet);
            // Anything other than an ACK reply sets the flag, but the remaining groups are still
            // written.
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedData, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            if (Central.Model != "ANM 24 NET")
            {
                // Panic options are read, modified and written back, so that bits this method does
                // not set keep the value the central already holds.
                dataArray = new byte[1];
                dataArray[0] = 0;
                Packet packetPanicOption = new Packet(CommandTypesAmt8000.CMD_READ_OPCOES_PANICO, dataArray, Central.IsRemoteConnection);
                var receivedDataPanicConfig = await TryToExchangeInfo(packetPanicOption);
                if (InterpreterAmt8000.VerifyExpectedPacket(receivedDataPanicConfig, CommandTypesAmt8000.CMD_READ_OPCOES_PANICO))
                {
                    // Byte 9 of the raw reply is taken as the current panic options byte. Bits 0,
                    // 1, 2, 3 and 6 are overwritten below, and bits 4, 5 and 7 pass through
                    // unchanged.
                    byte relPanicByte = receivedDataPanicConfig[9];
                    // Bit 6 comes from the GeneralConfig list, while bits 0 to 3 come from the
                    // Panic list.
                    relPanicByte = WriteInformationBuilder.InsertBitIntoByte(relPanicByte, 6, Convert.ToBoolean(general.GeneralConfig.Items.Find(x => x.Key == ItemKeys.OpcaoGeral_PermitirSilenciartempodePanico).Value));

                    relPanicByte = WriteInformationBuilder.InsertBitIntoByte(relPanicByte, 0, Convert.ToBoolean(general.Panic.Items.Find(x => x.Key == ItemKeys.RelPanico_PanicoPeriferico).Value));
                    relPanicByte = WriteInformationBuilder.InsertBitIntoByte(relPanicByte, 1, Convert.ToBoolean(general.Panic.Items.Find(x => x.Key == ItemKeys.RelPanico_PanicoNosTeclados).Value));
                    relPanicByte = WriteInformationBuilder.InsertBitIntoByte(relPanicByte, 2, Convert.ToBoolean(general.Panic.Items.Find(x => x.Key == ItemKeys.RelPanico_PanicoRemoto).Value));
                    relPanicByte = WriteInformationBuilder.InsertBitIntoByte(relPanicByte, 3, Convert.ToBoolean(general.Panic.Items.Find(x => x.Key == ItemKeys.RelPanico_PanicoEmCoacao).Value));

                    // The write payload follows the same layout as the general options: byte 0 is
                    // zero and byte 1 is the edited panic byte.
                    dataArray = new byte[2];
                    dataArray[0] = 0;
                    dataArray[1] = relPanicByte;

                    Packet packetToWritePanicOption = new Packet(CommandTypesAmt8000.CMD_WRITE_OPCOES_PANICO, dataArray, Central.IsRemoteConnection);
                    var receivedDataPanicConfigToWrite = await TryToExchangeInfo(packetToWritePanicOption);
                    if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataPanicConfigToWrite, CommandTypesAmt8000.CMD_ACK))
                    {
                        _anErrorOccurred = true;
                    }
                }
                else
                {
                    // If the read reply is not the expected command, the panic write is skipped
                    // and the update is marked as failed.
                    _anErrorOccurred = true;
                }

                // The panic key function payload is built entirely by WriteInformationBuilder.
                dataArray = WriteInformationBuilder.WritePanicKeyFunctionAmt8000(general);
                Packet packetPanicKeyFunction = new Packet(CommandTypesAmt8000.CMD_WRITE_FUNCAO_TECLA_PANICO, dataArray, Central.IsRemoteConnection);
                var receivedDataPanicKeyFunction = await TryToExchangeInfo(packetPanicKeyFunction);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataPanicKeyFunction, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }

            // Byte 1 is cleared before the blockade flags are rebuilt, so no flag left over from
            // the previous payload carries into this packet.
            dataArray[1] = 0;
            // Bit 1 is written for every model; bits 0 and 2 only for models other than the
            // compared string.
            dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 1, Convert.ToBoolean(general.Blockade.Items.Find(x => x.Key == ItemKeys.RelBloqueios_BloqueiosParaCentralSemSenha).Value));
            if (Central.Model != "ANM 24 NET")
            {
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 0, Convert.ToBoolean(general.Blockade.Items.Find(x => x.Key == ItemKeys.RelBloqueios_BloqueiosParaControlesRemotosSemSenha).Value));
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 2, Convert.ToBoolean(general.Blockade.Items.Find(x => x.Key == ItemKeys.RelBloqueios_BloqueiosParaTecladosSemSenha).Value));
            }
            
            Packet packetBlock = new Packet(CommandTypesAmt8000.CMD_WRITE_BLOQUEIO_FUNCOES, dataArray, Central.IsRemoteConnection);
            var receivedDataBlock = await TryToExchangeInfo(packetBlock);
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataBlock, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            if (Central.Model != "ANM 24 NET")
            {
                dataArray[1] = 0;
                // Fail flags are taken by list position, not by key. Fails must hold at least four
                // items, ordered so that items 0 to 3 map to bits 1, 3, 4 and 7.
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 1, Convert.ToBoolean(general.Fails.Items[0].Value));
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 3, Convert.ToBoolean(general.Fails.Items[1].Value));
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 4, Convert.ToBoolean(general.Fails.Items[2].Value));
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 7, Convert.ToBoolean(general.Fails.Items[3].Value));

                Packet packetFails = new Packet(CommandTypesAmt8000.CMD_WRITE_PROBLEMAS_GERAM_DISPARO, dataArray, Central.IsRemoteConnection);
                var receivedDataFails = await TryToExchangeInfo(packetFails);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataFails, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                dataArray[1] = 0;
                // Only the first sensor item is sent, at bit 2, and every other bit of byte 1 is
                // zero.
                dataArray[1] = WriteInformationBuilder.InsertBitIntoByte(dataArray[1], 2, Convert.ToBoolean(general.Sensors.Items[0].Value));

                Packet packetSensors = new Packet(CommandTypesAmt8000.CMD_WRITE_SENSORES_INTERNO_HABILITA, dataArray, Central.IsRemoteConnection);
                var receivedDataSensors = await TryToExchangeInfo(packetSensors);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataSensors, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }
            
            dataArray = new byte[2];
            dataArray[0] = 0;
            // Only the first byte of the builder's output is sent, as byte 1 after a zero byte 0.
            dataArray[1] = WriteInformationBuilder.WriteInativityTime(general.AutoActivation)[0];
            Packet packetInativity = new Packet(CommandTypesAmt8000.CMD_WRITE_AUTO_ARME_TEMPO, dataArray, Central.IsRemoteConnection);
            var receivedDataInativity = await TryToExchangeInfo(packetInativity);
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataInativity, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            dataArray = new byte[2];
            dataArray[0] = 0;
            // The builder's bytes are copied in starting at index 1 of a two-byte array, so
            // allTimes may be at most one byte long; a longer result makes Array.Copy throw
            // ArgumentException.
            byte[] allTimes = WriteInformationBuilder.WriteSirenTimeAmt8000(general.Timing, Central);
            Array.Copy(allTimes, 0, dataArray, 1, allTimes.Length);
            Packet packetSirenTimes = new Packet(CommandTypesAmt8000.CMD_WRITE_TEMPO_SIRENE, dataArray, Central.IsRemoteConnection);
            var receivedDataSirenTimes = await TryToExchangeInfo(packetSirenTimes);
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataSirenTimes, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            // Entry times use selector 0xFF and room for up to 16 bytes when Model is not the
            // compared string; for that model they use selector 0 and a single byte. These are the
            // same selectors Request uses when reading.
            if (Central.Model != "ANM 24 NET")
            {
                dataArray = new byte[17];
                dataArray[0] = 0xFF;
            }
            else
            {
                dataArray = new byte[2];
                dataArray[0] = 0;
            }

            byte[] allEntryTimes = WriteInformationBuilder.WriteEntryTimeAmt8000(general.Timing, Central);
            // Example: a 16-byte builder result fills indexes 1 to 16 of the 17-byte array,
            // leaving the selector at index 0. If the result is shorter, the trailing bytes are
            // sent as zeros.
            Array.Copy(allEntryTimes, 0, dataArray, 1, allEntryTimes.Length);
            Packet packetEntryTimes = new Packet(CommandTypesAmt8000.CMD_WRITE_TEMPO_ENTRADA, dataArray, Central.IsRemoteConnection);
            var receivedDataEntryTimes = await TryToExchangeInfo(packetEntryTimes);
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataEntryTimes, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            // Exit times are sized and given a selector the same way as entry times.
            if (Central.Model != "ANM 24 NET")
            {
                dataArray = new byte[17];
                dataArray[0] = 0xFF;
            }
            else
            {
                dataArray = new byte[2];
                dataArray[0] = 0;
            }

            byte[] allExitTimes = WriteInformationBuilder.WriteExitTimeAmt8000(general.Timing, Central);
            Array.Copy(allExitTimes, 0, dataArray, 1, allExitTimes.Length);
            Packet packetExitTimes = new Packet(CommandTypesAmt8000.CMD_WRITE_TEMPO_SAIDA, dataArray, Central.IsRemoteConnection);
            var receivedDataExitTimes = await TryToExchangeInfo(packetExitTimes);
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataExitTimes, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            // Writes the configuration block that Request reads only for this model.
            if (Central.Model == "ANM 24 NET")
            {
                dataArray = WriteInformationBuilder.WriteGeneralConfig24Net(general);
                Packet packetConfigAlarm = new Packet(CommandTypesAmt8000.CMD_WRITE_GENERAL_24_NET_CONFIG, dataArray, Central.IsRemoteConnection);
                var receivedDataConfigAlarm = await TryToExchangeInfo(packetConfigAlarm);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataConfigAlarm, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }

            // The RF channel is written only for this exact Model string, matching the read
            // condition in Request.
            if (Central.Model == "AMT 8000")
            {
                dataArray = WriteInformationBuilder.WriteRfChannelAmt8000(general);
                Packet packetRfChannel = new Packet(CommandTypesAmt8000.CMD_WRITE_CONFIGURA_CANAL_RF, dataArray, Central.IsRemoteConnection);
                var receivedDataRfChannel = await TryToExchangeInfo(packetRfChannel);
                if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataRfChannel, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }

            // One error entry 23 is added for the whole update, however many of the writes failed.
            if (_anErrorOccurred)
            {
                Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[23]);
            }
        }

        /// <summary>
        /// Update date and time on central
        /// </summary>
        public async Task<bool> ConfigureDateTime(GeneralWrapper general)
        { 
            // Writes the date and then the time from the wrapper, then reports through the return
            // value whether either write was not acknowledged.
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

            // The returned value is this flag, so true means at least one of the two writes
            // failed, and false means both were acknowledged.
            _anErrorOccurred = false;

            byte[] dataArray = WriteInformationBuilder.WriteAlarmDateAmt8000(general);
            Packet packet = new Packet(CommandTypesAmt8000.CMD_WRITE_DATA_CENTRAL_ALARME, dataArray, Central.IsRemoteConnection);
            var receivedData = await TryToExchangeInfo(packet);
            // A non-ACK date reply does not stop the time write from being sent.
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedData, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            dataArray = WriteInformationBuilder.WriteAlarmTimeAmt8000(general);
            Packet packetTime = new Packet(CommandTypesAmt8000.CMD_WRITE_HORA_CENTRAL_ALARME, dataArray, Central.IsRemoteConnection);
            var receivedDataTime = await TryToExchangeInfo(packetTime);
            if (!InterpreterAmt8000.VerifyExpectedPacket(receivedDataTime, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            // The caller always waits three seconds after both writes, whatever their outcome.
            await Task.Delay(3000);

            // Unlike Update, this method adds nothing to ProtocolErrors; the boolean is the only
            // report of failure.
            return _anErrorOccurred;
        }
    }
}
