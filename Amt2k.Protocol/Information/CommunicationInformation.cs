/*
 * Reads and writes the communication settings of an alarm central: phone numbers, monitoring
 * accounts, remote access, periodical test, DTMF amplitude, dialing attempts, line type flags, AC
 * fail delay, reportage mode and monitoring protocol. For the AMT 8000 and ANM 24 NET models both
 * directions are handed to CommunicationInformationAmt8000; every other model is handled here one
 * EEPROM region at a time through TryToExchangeInfo and the Interpreter helpers. Request gathers
 * the answers into a CommunicationWrapper and retries the whole read, while Update walks the same
 * regions in a fixed order and writes the wrapper's values back. Both methods use the inherited
 * _anErrorOccurred flag to collect failures across many exchanges, and Update keeps the bits it
 * does not own when it changes a flag byte.
 */
using Amt2k.Protocol.Models;
using System;
using System.Threading.Tasks;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Works against the central given to the constructor, reached through the inherited Central
    /// property, which supplies the model name, connection state, the connect methods and the
    /// protocol error list.
    /// </summary>
    public class CommunicationInformation : InformationBase
        , IInformation<CommunicationWrapper>
    {
        /// <summary>
        /// Stores nothing itself: the central goes to InformationBase, and every exchange below
        /// goes through it.
        /// </summary>
        public CommunicationInformation(ICentralInformation central) :
            base(central)
        {

        }

        /// <summary>
        /// Returns a filled wrapper, or null when all three read attempts on a non-AMT 8000 model
        /// fail.
        /// </summary>
        public async Task<CommunicationWrapper> Request()
        {
            // Stays null unless an attempt finishes with no error, so a caller must allow for a
            // null result.
            CommunicationWrapper wrapperComunication = null;

            // A fake connection never touches the device and builds the wrapper from SampleAnswer
            // data in the else branch.
            if (!Central.IsFakeConnection)
            {
                // The model name must match one of these two strings exactly, and Update uses the
                // same test, so reads and writes go to the same reader class.
                if (Central.Model == "AMT 8000" ||
                    Central.Model == "ANM 24 NET")
                {
                    var reader = new CommunicationInformationAmt8000(Central);
                    // The delegated reader's result is returned as it is, with no retry loop
                    // around it.
                    wrapperComunication = await reader.Request();
                }
                else
                {
                    // readInfo ends the loop after a clean pass, and downloadTries caps it at
                    // three passes. Example: three passes that each set the error flag leave
                    // downloadTries at 3, the loop exits and null is returned.
                    bool readInfo = false;
                    int downloadTries = 0;

                    while (!readInfo && downloadTries < 3)
                    {
                        try
                        {
                            // Each pass starts a fresh wrapper, so items from a failed pass never
                            // leak into the result.
                            var wrapper = new CommunicationWrapper();
                            // Clears the shared flag each pass; every later null or empty result
                            // sets it and turns the whole pass into a failure.
                            _anErrorOccurred = false;

                            // This check sits inside the loop, so a retry reconnects if the link
                            // dropped during an earlier pass, using the remote or local method as
                            // the central requires.
                            if (!Central.IsConnected)
                            {
                                if (Central.IsRemoteConnection)
                                    await Central.ConnectAsyncRemote();
                                else
                                    await Central.ConnectAsync();
                            }

                            // readMem only builds request packets; the reply from each
                            // TryToExchangeInfo is parsed separately.
                            var readMem = new EEPROM();

                            //busca quantidade de rings
                            var wrBuf = readMem.ReadEEPROM(RegionToRead.RINGS_TO_ANSWER_CALL, 1);
                            // The data byte of a one-byte read is taken from index 4 of the
                            // answer, the same offset Update uses on its read replies.
                            var buffer = await TryToExchangeInfo(wrBuf);
                            var item = new Item(ItemKeys.REMOTEACCESS_RINGSTOANSWERCALL, string.Empty, ItemType.Text);
                            item.Value = Interpreter.ReadByteToString(buffer, 4);
                            
                            // A null value means the answer could not be read, and that fails the
                            // pass.
                            if (item.Value == null)
                                _anErrorOccurred = true;

                            // The item is still added on failure; the pass is discarded as a whole
                            // when the flag is checked at the end.
                            wrapper.RemoteAccess.Add(item);

                            //bits de flags
                            wrBuf = readMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, 1);
                            // BITS_CONFIG_BYTE_5 holds several settings: bits 0 and 1 are read
                            // here, bits 2 to 5 for the line flags and bit 6 for the zone test.
                            buffer = await TryToExchangeInfo(wrBuf);
                            // No null check follows these two flags, so they do not affect the
                            // error flag.
                            wrapper.RemoteAccess.Add(new Item(ItemKeys.REMOTEACCESS_ENABLEPROGRAMAUTOMATION, Interpreter.ReadBitAsString(buffer, 4, 0), ItemType.Flag));
                            wrapper.RemoteAccess.Add(new Item(ItemKeys.REMOTEACCESS_ENABLEEXECUTEPGMFUNCTIONS, Interpreter.ReadBitAsString(buffer, 4, 1), ItemType.Flag));

                            //busca números de telefones
                            wrBuf = readMem.ReadEEPROM(RegionToRead.PHONE_NUMBERS, 80);
                            // The 80-byte region is decoded as a whole into the phone list.
                            buffer = await TryToExchangeInfo(wrBuf);
                            wrapper.PhoneNumbers = Interpreter.ReadPhoneNumbers(buffer);

                            // An empty phone list is treated as a failed read, which retries the
                            // pass.
                            if (wrapper.PhoneNumbers.Count == 0)
                                _anErrorOccurred = true;

                            //busca flags do gprs
                            wrBuf = readMem.ReadEEPROM(RegionToRead.GPRS_FLAGS, 1);
                            buffer = await TryToExchangeInfo(wrBuf);
                            wrapper.Smartphone.Value = Interpreter.ReadBitAsString(buffer, 4, 4);

                            //bsuca contas
                            wrBuf = readMem.ReadEEPROM(RegionToRead.ACCOUNTS, 8);
                            buffer = await TryToExchangeInfo(wrBuf);
                            // Decoding depends on Central.Model; Update passes the model to
                            // WriteAccounts in the same way.
                            wrapper.MonitoringAccounts = Interpreter.ReadAccounts(buffer, Central.Model);
                            
                            // No accounts at all also counts as a failure and forces a retry.
                            if (wrapper.MonitoringAccounts.Count == 0)
                                _anErrorOccurred = true;

                            //busca intervalo, tempo e hab/desab do Teste Periodico
                            wrBuf = readMem.ReadEEPROM(RegionToRead.PERIODICALTEST_INTERVAL, 1);
                            // The interval is one byte, read the same way as the ring count.
                            buffer = await TryToExchangeInfo(wrBuf);
                            var testIntervalValue = Interpreter.ReadByteToString(buffer, 4);
                            
                            if (testIntervalValue == null)
                                _anErrorOccurred = true;

                            wrapper.PeriodicalTest.Add(new Item()
                            {
                                Key = ItemKeys.PERIODICALTEST_TIMEINTERVAL,
                                Value = testIntervalValue, 
                                TargetType = ItemType.Text
                            });

                            wrBuf = readMem.ReadEEPROM(RegionToRead.PERIODICALTEST_TIME, 2);
                            buffer = await TryToExchangeInfo(wrBuf);
                            // The two-byte time region is turned into a string; "FFFF" marks a
                            // test that is not time based.
                            var timeValue = Interpreter.ReadPeriodicalTestTime(buffer);

                            // On null only the error is flagged; no ISTIMEBASED item is added and
                            // the time item below gets null, which is harmless because the pass is
                            // retried.
                            if (timeValue == null)
                                _anErrorOccurred = true;
                            else if (timeValue != "FFFF")
                            {
                                // Any decoded time other than "FFFF" means the test runs at a
                                // fixed time of day.
                                wrapper.PeriodicalTest.Add(new Item()
                                {
                                    Key = ItemKeys.PERIODICALTEST_ISTIMEBASED,
                                    Value = "true", 
                                    TargetType = ItemType.Flag
                                });
                            }
                            else
                            {
                                // An "FFFF" answer becomes ISTIMEBASED false, which Update turns
                                // back into the bytes 0xFF 0xFF.
                                wrapper.PeriodicalTest.Add(new Item()
                                {
                                    Key = ItemKeys.PERIODICALTEST_ISTIMEBASED,
                                    Value = "false", 
                                    TargetType = ItemType.Flag
                                });
                                // Replaces the raw marker so the time item holds a usable clock
                                // value instead of "FFFF".
                                timeValue = "00:00";
                            }

                            wrapper.PeriodicalTest.Add(new Item()
                            {
                                Key = ItemKeys.PERIODICALTEST_TIME,
                                Value = timeValue, 
                                TargetType = ItemType.Text
                            });

                            //busca hab/desabilita teste zona de disparo
                            wrBuf = readMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, 1);
                            // The same config byte is fetched again for bit 6 rather than reusing
                            // the first answer, so each group reads the device's current value.
                            buffer = await TryToExchangeInfo(wrBuf);
                            var testAlarmZoneValue = Interpreter.ReadBitAsString(buffer, 4, 6);

                            if (testAlarmZoneValue == null)
                                _anErrorOccurred = true;

                            wrapper.PeriodicalTest.Add(new Item()
                            {
                                Key = ItemKeys.PERIODICALTEST_ALLOWINGZONEON,
                                Value = testAlarmZoneValue, 
                                TargetType = ItemType.Flag
                            });

                            //busca amplitude do sinal DTMF
                            wrBuf = readMem.ReadEEPROM(RegionToRead.DTMF_SIGNAL_AMPLITUDE, 1);
                            buffer = await TryToExchangeInfo(wrBuf);
                            // DTMF amplitude, dialing attempts and AC fail delay are all single
                            // bytes kept as text in the General list.
                            var dtmfValue = Interpreter.ReadByteToString(buffer, 4);

                            if (dtmfValue == null)
                                _anErrorOccurred = true;

                            wrapper.General.Add(new Item()
                            {
                                Key = ItemKeys.COMUNICATION_DTMFSIGNALAMPLITUDE,
                                Value = dtmfValue, 
                                TargetType = ItemType.Text
                            });

                            //busca tentativas de discagem
                            wrBuf = readMem.ReadEEPROM(RegionToRead.DIALING_ATTEMPTS_NUMBER, 1);
                            buffer = await TryToExchangeInfo(wrBuf);
                            var attempValue = Interpreter.ReadByteToString(buffer, 4);

                            if (attempValue == null)
                                _anErrorOccurred = true;

                            wrapper.General.Add(new Item()
                            {
                                Key = ItemKeys.COMUNICATION_DIALINGATTEMPTS,
                                Value = attempValue, 
                                TargetType = ItemType.Text
                            });

                            //busca flags que informam o tipo de linha dos telefones
                            wrBuf = readMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, 1);
                            // Third read of BITS_CONFIG_BYTE_5, this time for bits 2 to 5.
                            buffer = await TryToExchangeInfo(wrBuf);
                            var line1Value = Interpreter.ReadBitAsString(buffer, 4, 2);
                            var line2Value = Interpreter.ReadBitAsString(buffer, 4, 3);
                            var line3Value = Interpreter.ReadBitAsString(buffer, 4, 4);
                            var line4Value = Interpreter.ReadBitAsString(buffer, 4, 5);

                            wrapper.General.Add(new Item()
                            {
                                Key = ItemKeys.COMUNICATION_PULSEPRIORITYLINE1, 
                                Value = line1Value, 
                                TargetType = ItemType.Flag
                            });
                            wrapper.General.Add(new Item()
                            {
                                Key = ItemKeys.COMUNICATION_PULSEPRIORITYLINE2, 
                                Value = line2Value, 
                                TargetType = ItemType.Flag
                            });
                            wrapper.General.Add(new Item()
                            {
                                Key = ItemKeys.COMUNICATION_PULSEPRIORITYLINE3, 
                                Value = line3Value, 
                                TargetType = ItemType.Flag
                            });
                            wrapper.General.Add(new Item()
                            {
                                Key = ItemKeys.COMUNICATION_PULSEPRIORITYLINE4, 
                                Value = line4Value, 
                                TargetType = ItemType.Flag
                            });

                            //busca tempo de atraso de falta de AC
                            wrBuf = readMem.ReadEEPROM(RegionToRead.TIME_TO_REPORT_AC_FAIL, 1);
                            buffer = await TryToExchangeInfo(wrBuf);
                            // The delay is kept as the raw byte text; Update converts it back with
                            // ConvertStringHex.
                            var delayValue = Interpreter.ReadByteToString(buffer, 4);

                            if (delayValue == null)
                                _anErrorOccurred = true;

                            wrapper.General.Add(new Item()
                            {
                                Key = ItemKeys.COMMUNICATION_ACFAILREPORTDELAY,
                                Value = delayValue, 
                                TargetType = ItemType.Text
                            });

                            //busca modo de reportagem
                            wrBuf = readMem.ReadEEPROM(RegionToRead.REPORTAGE_MODE, 1);
                            buffer = await TryToExchangeInfo(wrBuf);
                            var statusModeValue = Interpreter.ReadByteToString(buffer, 4);

                            if (statusModeValue == null)
                                _anErrorOccurred = true;

                            // Reportage mode goes into its own item, not into a list.
                            wrapper.ReportageMode.Value = statusModeValue;

                            //busca protocolo de comunicação
                            wrBuf = readMem.ReadEEPROM(RegionToRead.MONITORING_PROTOCOL, 2);
                            // One two-byte read carries both protocols, at answer indexes 4 and 5.
                            buffer = await TryToExchangeInfo(wrBuf);
                            var cModeValue = Interpreter.ReadByteToString(buffer, 4);
                            var fModeValue = Interpreter.ReadByteToString(buffer, 5);

                            // Either missing byte fails the pass, because the two are written back
                            // together as one region.
                            if (cModeValue == null || fModeValue == null)
                                _anErrorOccurred = true;

                            wrapper.MonitoringProtocol1.Value = cModeValue;
                            wrapper.MonitoringProtocol2.Value = fModeValue;

                            //verifica se houve erro no processo
                            if (_anErrorOccurred)
                            {
                                // A failed pass counts toward the limit and logs one error message
                                // per failed pass.
                                ++downloadTries;
                                readInfo = false;
                                Central.ProtocolErrors.ErrorList.Add("Erro ao baixar dados da Aba Comunicações");
                            }
                            else
                            {
                                readInfo = true;
                                // Only a pass with no flagged error is published as the result.
                                wrapperComunication = wrapper;
                            }
                        }
                        catch (Exception)
                        {
                            // An exception from connecting or exchanging also costs one attempt,
                            // but adds no message to the error list.
                            ++downloadTries;
                            readInfo = false;
                        }
                    }
                }
            }
            else
            {                
                // Demo mode: the sample AMT 2018 E/EG, each region read from zeros as above (its periodical test at 00:00).
                var flags = SampleAnswer(1);
                // Builds the whole demo wrapper from sample answers of the same sizes as the real
                // reads, 80 bytes for phones and 8 for accounts, and decodes the accounts as the
                // "AMT 2018 E/EG" model.
                wrapperComunication = new CommunicationWrapper { PhoneNumbers = Interpreter.ReadPhoneNumbers(SampleAnswer(80)), MonitoringAccounts = Interpreter.ReadAccounts(SampleAnswer(8), "AMT 2018 E/EG") };
                // The one-byte sample is reused for every single-byte setting, so all of them get
                // the same decoded value.
                wrapperComunication.RemoteAccess.Add(new Item(ItemKeys.REMOTEACCESS_RINGSTOANSWERCALL, Interpreter.ReadByteToString(flags, 4), ItemType.Text));
                wrapperComunication.RemoteAccess.Add(new Item(ItemKeys.REMOTEACCESS_ENABLEPROGRAMAUTOMATION, Interpreter.ReadBitAsString(flags, 4, 0), ItemType.Flag));
                wrapperComunication.RemoteAccess.Add(new Item(ItemKeys.REMOTEACCESS_ENABLEEXECUTEPGMFUNCTIONS, Interpreter.ReadBitAsString(flags, 4, 1), ItemType.Flag));
                wrapperComunication.PeriodicalTest.Add(new Item(ItemKeys.PERIODICALTEST_TIMEINTERVAL, Interpreter.ReadByteToString(flags, 4), ItemType.Text));
                // ISTIMEBASED is fixed to "true" here, whatever the sample time decodes to.
                wrapperComunication.PeriodicalTest.Add(new Item(ItemKeys.PERIODICALTEST_ISTIMEBASED, "true", ItemType.Flag));
                wrapperComunication.PeriodicalTest.Add(new Item(ItemKeys.PERIODICALTEST_TIME, Interpreter.ReadPeriodicalTestTime(SampleAnswer(2)), ItemType.Text));
                wrapperComunication.PeriodicalTest.Add(new Item(ItemKeys.PERIODICALTEST_ALLOWINGZONEON, Interpreter.ReadBitAsString(flags, 4, 6), ItemType.Flag));
                wrapperComunication.General.Add(new Item(ItemKeys.COMUNICATION_DTMFSIGNALAMPLITUDE, Interpreter.ReadByteToString(flags, 4), ItemType.Text));
                wrapperComunication.General.Add(new Item(ItemKeys.COMUNICATION_DIALINGATTEMPTS, Interpreter.ReadByteToString(flags, 4), ItemType.Text));
                var lines = new[] { ItemKeys.COMUNICATION_PULSEPRIORITYLINE1, ItemKeys.COMUNICATION_PULSEPRIORITYLINE2, ItemKeys.COMUNICATION_PULSEPRIORITYLINE3, ItemKeys.COMUNICATION_PULSEPRIORITYLINE4 };
                for (var line = 0; line < lines.Length; line++)
                {
                    wrapperComunication.General.Add(new Item(lines[line], Interpreter.ReadBitAsString(flags, 4, 2 + line), ItemType.Flag));
                }
                wrapperComunication.General.Add(new Item(ItemKeys.COMMUNICATION_ACFAILREPORTDELAY, Interpreter.ReadByteToString(flags, 4), ItemType.Text));
                wrapperComunication.Smartphone.Value = Interpreter.ReadBitAsString(flags, 4, 4);
                // Reportage mode and both protocols take the same value from index 4 of the
                // one-byte sample.
                wrapperComunication.ReportageMode.Value = wrapperComunication.MonitoringProtocol1.Value = wrapperComunication.MonitoringProtocol2.Value = Interpreter.ReadByteToString(flags, 4);

                // The short delay makes the demo path behave like a call that waits on a device.
                await Task.Delay(500);
            }

            return wrapperComunication;
        }

        /// <summary>
        /// Writes every section even after an earlier one fails and logs a single message at the
        /// end; there is no retry, and exceptions from the exchange or conversions reach the
        /// caller.
        /// </summary>
        public async Task Update(CommunicationWrapper communicationModel)
        {
            // Same model test as Request, so both directions go to CommunicationInformationAmt8000
            // for these models.
            if (Central.Model == "AMT 8000" ||
                Central.Model == "ANM 24 NET")
            {
                var writer = new CommunicationInformationAmt8000(Central);
                await writer.Update(communicationModel);
            }
            else
            {
                var wrapper = communicationModel;
                // Reset once for the whole update; each failed write or unexpected read reply sets
                // it.
                _anErrorOccurred = false;

                // Connects only when needed, choosing the remote or local method from the
                // central's settings.
                if (!Central.IsConnected)
                {
                    if (!Central.IsRemoteConnection)
                        await Central.ConnectAsync();
                    else
                        await Central.ConnectAsyncRemote();
                }

                var writeMem = new EEPROM();
                byte[] receiveBuffer;

                #region [ TELEFONES DE MONITORAMENTO ]

                //telefones
                var phones = this.WriteInformationBuilder.WritePhoneNumbers(wrapper.PhoneNumbers);
                // The write length comes from the encoded phone buffer rather than a fixed size.
                var send = writeMem.WriteEEPROM(RegionToRead.PHONE_NUMBERS, phones.Length, phones);
                receiveBuffer = await TryToExchangeInfo(send);

                // CheckWriteAnswer checks the reply for this region; a failure is only recorded
                // and the next section still runs.
                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.PHONE_NUMBERS))
                    _anErrorOccurred = true;

                #endregion

                #region [ ACESSO REMOTO ]

                // Find returns null when the key is missing, and the converted byte is what gets
                // written.
                var rings = this.WriteInformationBuilder.ConvertStringHex
                (
                    wrapper.RemoteAccess.Find(x => x.Key == ItemKeys.REMOTEACCESS_RINGSTOANSWERCALL)
                );
                
                var bufferF = new[] { rings };

                //salva qtd de rings antes de atender
                var remoteAccess = writeMem.WriteEEPROM(RegionToRead.RINGS_TO_ANSWER_CALL, bufferF.Length, bufferF);
                receiveBuffer = await TryToExchangeInfo(remoteAccess);

                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.RINGS_TO_ANSWER_CALL))
                    _anErrorOccurred = true;

                //busca bits config byte 5
                var readFlags = writeMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, 1);
                // Flag bytes are read, changed and written back so that bits owned by other
                // settings keep their values on the device.
                var receiveBuffer2 = await TryToExchangeInfo(readFlags);

                // Only a proper read-EEPROM answer is modified; anything else skips this write and
                // flags an error.
                if (Interpreter.VerifyExpectedPacket(receiveBuffer2, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    // Index 4 holds the data byte, the same offset Request reads from.
                    var buffer = receiveBuffer2[4];
                    // Convert.ToBoolean accepts "true" or "false" in any case and throws
                    // FormatException on other text; a missing item makes .Value throw.
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 0, Convert.ToBoolean(wrapper.RemoteAccess.Find(x => x.Key == ItemKeys.REMOTEACCESS_ENABLEPROGRAMAUTOMATION).Value));
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 1, Convert.ToBoolean(wrapper.RemoteAccess.Find(x => x.Key == ItemKeys.REMOTEACCESS_ENABLEEXECUTEPGMFUNCTIONS).Value));

                    // Writes back the single modified byte.
                    var send2 = writeMem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, new[] { buffer }.Length, new[] { buffer });
                    var receive3 = await TryToExchangeInfo(send2);

                    if (!writeMem.CheckWriteAnswer(receive3, RegionToRead.BITS_CONFIG_BYTE_5))
                        _anErrorOccurred = true;
                }
                else
                {
                    _anErrorOccurred = true;
                }

                #endregion

                #region [ SMARTPHONE ]

                //busca bits
                var smartphoneFlags = writeMem.ReadEEPROM(RegionToRead.GPRS_FLAGS, 1);
                // Same read-modify-write pattern, but on the GPRS_FLAGS byte, where only bit 4 is
                // replaced.
                receiveBuffer = await TryToExchangeInfo(smartphoneFlags);

                if (Interpreter.VerifyExpectedPacket(receiveBuffer, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    var buffer = receiveBuffer[4];
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 4, Convert.ToBoolean(wrapper.Smartphone.Value));

                    var send2 = writeMem.WriteEEPROM(RegionToRead.GPRS_FLAGS, new[] { buffer }.Length, new[] { buffer });
                    var receive3 = await TryToExchangeInfo(send2);

                    if (!writeMem.CheckWriteAnswer(receive3, RegionToRead.GPRS_FLAGS))
                        _anErrorOccurred = true;
                }
                else
                {
                    _anErrorOccurred = true;
                }

                #endregion

                #region [ CONTAS ]

                // Account encoding depends on the model, matching ReadAccounts in Request.
                var accounts = this.WriteInformationBuilder.WriteAccounts(wrapper.MonitoringAccounts, Central.Model);
                var monitoring = writeMem.WriteEEPROM(RegionToRead.ACCOUNTS, accounts.Length, accounts);
                receiveBuffer = await TryToExchangeInfo(monitoring);

                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.ACCOUNTS))
                    _anErrorOccurred = true;

                #endregion

                #region [ TESTE PERIODICO ]

                //salva intervalor do teste periodico
                var bufferT = new[] 
                {
                    this.WriteInformationBuilder.ConvertStringHex
                    (
                        wrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.PERIODICALTEST_TIMEINTERVAL)
                    ) 
                };

                var periodicalTestInterval = writeMem.WriteEEPROM(RegionToRead.PERIODICALTEST_INTERVAL, bufferT.Length, bufferT);
                receiveBuffer = await TryToExchangeInfo(periodicalTestInterval);

                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.PERIODICALTEST_INTERVAL))
                    _anErrorOccurred = true;

                // Two bytes, matching the two-byte time region read by Request.
                var bufferH = new byte[2];

                // When the test is time based the stored time is encoded; otherwise both bytes
                // become 0xFF, which Request reads back as "FFFF" and so as not time based.
                if (Convert.ToBoolean(wrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.PERIODICALTEST_ISTIMEBASED).Value))
                {
                    bufferH = this.WriteInformationBuilder.WritePeriodicalTestTime
                    (
                        wrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.PERIODICALTEST_TIME)
                    );
                }
                else
                {
                    bufferH[0] = 0xFF;
                    bufferH[1] = 0xFF;
                }

                //salva hora teste periodico
                var testPeriodic = writeMem.WriteEEPROM(RegionToRead.PERIODICALTEST_TIME, bufferH.Length, bufferH);
                receiveBuffer = await TryToExchangeInfo(testPeriodic);

                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.PERIODICALTEST_TIME))
                    _anErrorOccurred = true;

                //busca flags
                var readFlags2 = writeMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, 1);
                // The config byte is read again here instead of reusing the earlier answer; the
                // remote access bits written above are already on the device, so this write keeps
                // them.
                receiveBuffer = await TryToExchangeInfo(readFlags2);

                if (Interpreter.VerifyExpectedPacket(receiveBuffer, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    var buffer = receiveBuffer[4];
                    // Only bit 6, the zone test flag, changes in this pass.
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 6, Convert.ToBoolean(wrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.PERIODICALTEST_ALLOWINGZONEON).Value));

                    var send2 = writeMem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, new[] { buffer }.Length, new[] { buffer });
                    var receive3 =  await TryToExchangeInfo(send2);

                    if (!writeMem.CheckWriteAnswer(receive3, RegionToRead.BITS_CONFIG_BYTE_5))
                        _anErrorOccurred = true;
                }
                else
                {
                    _anErrorOccurred = true;
                }

                #endregion

                #region [ GERAL ]

                var bfAmplitude = new[] 
                { 
                    this.WriteInformationBuilder.ConvertStringHex
                    (
                        wrapper.General.Find(x => x.Key == ItemKeys.COMUNICATION_DTMFSIGNALAMPLITUDE)
                    ) 
                };

                //salva amplitude do DTMF
                var dtmfAmplitude = writeMem.WriteEEPROM(RegionToRead.DTMF_SIGNAL_AMPLITUDE, bfAmplitude.Length, bfAmplitude);
                // Each single-byte setting is written and checked on its own, so one bad reply
                // does not stop the others.
                receiveBuffer = await TryToExchangeInfo(dtmfAmplitude);

                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.DTMF_SIGNAL_AMPLITUDE))
                    _anErrorOccurred = true;

                var bfAttemps = new[] 
                { 
                    this.WriteInformationBuilder.ConvertStringHex
                    (
                        wrapper.General.Find(x => x.Key == ItemKeys.COMUNICATION_DIALINGATTEMPTS)
                    ) 
                };

                //salva qtd de tentativas de discagem
                var dialAttempts = writeMem.WriteEEPROM(RegionToRead.DIALING_ATTEMPTS_NUMBER, bfAttemps.Length, bfAttemps);
                receiveBuffer = await TryToExchangeInfo(dialAttempts);

                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.DIALING_ATTEMPTS_NUMBER))
                    _anErrorOccurred = true;

                //busca bits que informam o tipo de linha
                var telephoneFlags = writeMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, 1);
                // Third read of BITS_CONFIG_BYTE_5, after both earlier writes, so bits 0, 1 and 6
                // set above survive this write of bits 2 to 5.
                receiveBuffer = await TryToExchangeInfo(telephoneFlags);

                if (Interpreter.VerifyExpectedPacket(receiveBuffer, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    var buffer = receiveBuffer[4];
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 2, Convert.ToBoolean(wrapper.General.Find(x => x.Key == ItemKeys.COMUNICATION_PULSEPRIORITYLINE1).Value));
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 3, Convert.ToBoolean(wrapper.General.Find(x => x.Key == ItemKeys.COMUNICATION_PULSEPRIORITYLINE2).Value));
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 4, Convert.ToBoolean(wrapper.General.Find(x => x.Key == ItemKeys.COMUNICATION_PULSEPRIORITYLINE3).Value));
                    buffer = this.WriteInformationBuilder.InsertBitIntoByte(buffer, 5, Convert.ToBoolean(wrapper.General.Find(x => x.Key == ItemKeys.COMUNICATION_PULSEPRIORITYLINE4).Value));

                    var send2 = writeMem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_5, new[] { buffer }.Length, new[] { buffer });

                    var receive3 = await TryToExchangeInfo(send2);

                    if (!writeMem.CheckWriteAnswer(receive3, RegionToRead.BITS_CONFIG_BYTE_5))
                        _anErrorOccurred = true;
                }
                else
                {
                    _anErrorOccurred = true;
                }

                //salva quantidade de segundos de atraso caso esteja falt AC
                var timeToReportAcFail = this.WriteInformationBuilder.ConvertStringHex
                (
                    wrapper.General.Find(x => x.Key == ItemKeys.COMMUNICATION_ACFAILREPORTDELAY)
                );

                // A one-byte region written with an explicit length of 1.
                var saveAcSecond = writeMem.WriteEEPROM(RegionToRead.TIME_TO_REPORT_AC_FAIL, 1, new[] { timeToReportAcFail });

                receiveBuffer = await TryToExchangeInfo(saveAcSecond);
                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.TIME_TO_REPORT_AC_FAIL))
                    _anErrorOccurred = true;

                #endregion

                #region [ REPORTAGE MODE ]

                // The reportage mode item is converted directly rather than looked up in a list.
                var bufferA = new[] 
                { 
                    this.WriteInformationBuilder.ConvertStringHex
                    (
                        wrapper.ReportageMode
                    ) 
                };

                //salva modo de operação
                var modeOperation = writeMem.WriteEEPROM(RegionToRead.REPORTAGE_MODE, bufferA.Length, bufferA);
                receiveBuffer = await TryToExchangeInfo(modeOperation);

                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.REPORTAGE_MODE))
                    _anErrorOccurred = true;

                #endregion

                #region [ COMUNICATION MODE ]

                // Protocol 1 goes first and protocol 2 second, the order Request reads them from
                // indexes 4 and 5.
                var bff = new[] 
                {
                    this.WriteInformationBuilder.ConvertStringHex
                    (
                        wrapper.MonitoringProtocol1
                    ),

                    this.WriteInformationBuilder.ConvertStringHex
                    (
                        wrapper.MonitoringProtocol2
                    )
                };

                //salva protocolo de monitoramento
                var monitoringProtocol = writeMem.WriteEEPROM(RegionToRead.MONITORING_PROTOCOL, bff.Length, bff);

                receiveBuffer = await TryToExchangeInfo(monitoringProtocol);
                if (!writeMem.CheckWriteAnswer(receiveBuffer, RegionToRead.MONITORING_PROTOCOL))
                    _anErrorOccurred = true;

                #endregion

                // One message covers every failure in the update, whichever sections failed.
                if (_anErrorOccurred)
                    Central.ProtocolErrors.ErrorList.Add("Erro ao enviar dados da Aba Comunicações");
            }
        }
    }
}
