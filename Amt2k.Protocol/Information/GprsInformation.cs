/*
 * Reads and writes a panel's GPRS settings and its two SIM-card records, choosing the path by
 * Central.Model: "ANM 24 NET" is skipped, "AMT 8000" is handed to GprsInformationAmt8000, and
 * other models are served through EEPROM read and write packets built by EEPROM, sent with
 * TryToExchangeInfo and decoded by Interpreter or encoded by WriteInformationBuilder. Request
 * makes up to three attempts at the whole EEPROM download, and on a fake connection builds its
 * result from SampleAnswer instead. Update writes each region in turn, then reads the two flag
 * bytes, changes their low bits and writes them back, and records a single protocol error if any
 * step went unconfirmed. Both methods open the connection themselves when it is closed, and both
 * reset and then read the shared _anErrorOccurred flag.
 */
using System;
using System.Collections.Generic;
using Amt2k.Protocol.Models;
using System.Threading.Tasks;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Request and Update both use the instance flag _anErrorOccurred, so two overlapping calls on
    /// one instance would overwrite each other's error state.
    /// </summary>
    public class GprsInformation : InformationBase, IInformation<GprsWrapper>
    {
        /// <summary>
        /// Informação de Gprs
        /// </summary>
        /// <param name="central">ICentralInformation</param>
        public GprsInformation(ICentralInformation central):base(central)
        {
        }

        /// <summary>
        /// Solicita a configuração GPRS
        /// </summary>
        /// <returns>Retorna Gprs Wrapper</returns>
        public async Task<GprsWrapper> Request()
        {
            // Stays null unless an attempt succeeds or the AMT 8000 or demo path sets it, so
            // callers get null after three failed attempts.
            GprsWrapper retorno = null;

            if (!Central.IsFakeConnection)
            {
                // ANM 24 NET is answered with null before any connection is opened or packet is
                // sent.
                if (Central.Model == "ANM 24 NET") return null;

                if (Central.Model == "AMT 8000")
                {
                    // The AMT 8000 result is returned as is; the three-attempt loop below does not
                    // wrap this call.
                    var gprsInfo = new GprsInformationAmt8000(Central);
                    retorno = await gprsInfo.Request();
                }
                else
                {
                    var downloaded = false;
                    var downloadTries = 0;

                    // Each pass is one full attempt at all three reads. Example: attempt 1 ends
                    // with the flag set (tries = 1), attempt 2 throws (tries = 2), attempt 3
                    // succeeds and the loop stops with retorno set; had attempt 3 also failed,
                    // tries would reach 3 and null would be returned.
                    while (!downloaded && downloadTries < 3)
                    {
                        // Cleared at the start of every attempt so a failure from the previous
                        // attempt cannot mark this one as failed.
                        _anErrorOccurred = false;
                        try
                        {
                            //Abre a conexão com a central.
                            if (!Central.IsConnected)
                            {
                                // The connection is reopened inside the loop, so a retry after a
                                // dropped link reconnects before sending.
                                if (Central.IsRemoteConnection) await Central.ConnectAsyncRemote();
                                else await Central.ConnectAsync();
                            }


                            // ReadEEPROM takes a region and a byte count and returns the request
                            // packet; the answers are then decoded by Interpreter.
                            EEPROM readMem = new EEPROM();


                            var gprsWrapper = new GprsWrapper();

                            #region GPRSLink

                            //Parâmetros GPRs
                            var answerGprsQuick = readMem.ReadEEPROM(RegionToRead.GPRSLINK_INTERVAL, 159);
                            // TryToExchangeInfo sends the packet and returns the device's answer
                            // bytes, which the next line parses into the wrapper that later
                            // receives the SIM lists.
                            var answerGprs = await TryToExchangeInfo(answerGprsQuick);
                            gprsWrapper = Interpreter.ReadGprsWrapper(answerGprs);

                            // A null result marks the attempt as failed, but the SIM reads below
                            // still run in the same attempt.
                            if (gprsWrapper is null)
                                _anErrorOccurred = true;

                            var answerSimCard1Quick = readMem.ReadEEPROM(RegionToRead.INFO_SIMCARD1, 70);
                            var answerSimCard1 = await TryToExchangeInfo(answerSimCard1Quick);
                            var simCard1 = Interpreter.ReadSimCardInfo(answerSimCard1);
                            if (simCard1 is null)
                                _anErrorOccurred = true;
                            // List.AddRange throws ArgumentNullException for a null argument, so a
                            // null simCard1 (or a null gprsWrapper) ends the attempt in the catch
                            // block instead of at the error check below.
                            gprsWrapper.SimCard1.AddRange(simCard1);

                            // SIM card 2 is read with the same 70-byte length and the same parser
                            // as SIM card 1, only from its own region.
                            var answerSimCard2Quick = readMem.ReadEEPROM(RegionToRead.INFO_SIMCARD2, 70);
                            var answerSimCard2 = await TryToExchangeInfo(answerSimCard2Quick);
                            var simCard2 = Interpreter.ReadSimCardInfo(answerSimCard2);
                            if (simCard2 is null)
                                _anErrorOccurred = true;
                            gprsWrapper.SimCard2.AddRange(simCard2);
                            #endregion



                            // An error entry is added once for each attempt that reaches this
                            // check with the flag set.
                            if (_anErrorOccurred)
                            {
                                downloadTries++;
                                downloaded = false;
                                // ErrorList keeps growing across attempts and calls; nothing here
                                // clears it.
                                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[18]);
                            }
                            else
                            {
                                downloaded = true;
                                retorno = gprsWrapper;
                            }
                        }

                        catch (Exception)
                        {
                            // Exceptions are swallowed and only count as a spent attempt; unlike
                            // the flag path, no error entry is added.
                            downloadTries++;
                            downloaded = false;
                        }
                    }
                }
            }
            else
            {
                // Demo mode: the GPRS settings and SIM cards 1 and 2 of the sample AMT 2018 E/EG, read from zeros.
                retorno = Interpreter.ReadGprsWrapper(SampleAnswer(159));
                retorno.SimCard1.AddRange(Interpreter.ReadSimCardInfo(SampleAnswer(70)));
                retorno.SimCard2.AddRange(Interpreter.ReadSimCardInfo(SampleAnswer(70)));
                // Simulates the time of a real exchange so demo callers see a delay like a device
                // answer.
                await Task.Delay(500);
            }

            // Null for ANM 24 NET and for three failed attempts, otherwise the wrapper with both
            // SIM lists filled.
            return retorno;
        }

        /// <summary>
        /// Atualiza a configuração GPRS na central
        /// </summary>
        /// <param name="gprsModel">GPRS Wrapper</param>
        public async Task Update(GprsWrapper gprsModel)
        {
            // Nothing is written for ANM 24 NET and no error is recorded.
            if (Central.Model == "ANM 24 NET") return;

            if (Central.Model == "AMT 8000")
            {
                var gprsInfo = new GprsInformationAmt8000(Central);
                await gprsInfo.Update(gprsModel);
            }
            else
            {
                // Unlike Request, Update makes one pass with no retry loop and no try/catch, so
                // exceptions from here on reach the caller.
                if (!Central.IsConnected)
                {
                    //Abre a conexão com a central.
                    if (!Central.IsRemoteConnection) await Central.ConnectAsync();
                    else await Central.ConnectAsyncRemote();
                }



                // Reset once; each failed write below sets it, and later writes are still sent.
                _anErrorOccurred = false;
                EEPROM memory = new EEPROM();

                //GPRS SMS Numbers.
                var smsNumberData = this.WriteInformationBuilder.WriteSmsNumbers(gprsModel.SmsPhoneNumbers);
                // The region is written with exactly as many bytes as the builder produced, so the
                // data length decides how much of the region changes.
                var answerSmsNumberQuick = memory.WriteEEPROM(RegionToRead.GPRS_SMS_NUMBERS, smsNumberData.Length, smsNumberData);
                var answerSmsNumber = await TryToExchangeInfo(answerSmsNumberQuick);
                // CheckWriteAnswer checks the answer against the region that was written; a false
                // result only marks the flag.
                if (!memory.CheckWriteAnswer(answerSmsNumber, RegionToRead.GPRS_SMS_NUMBERS))
                    _anErrorOccurred = true;

                //Simcard 1 Telefone, DDD do País, DDD da Operadora
                var simCard1Data = this.WriteInformationBuilder.WriteSimCardInfo(gprsModel.SimCard1);
                var answerSimCard1Quick = memory.WriteEEPROM(RegionToRead.INFO_SIMCARD1, simCard1Data.Length, simCard1Data);
                var answerSimCard1 = await TryToExchangeInfo(answerSimCard1Quick);
                if (!memory.CheckWriteAnswer(answerSimCard1, RegionToRead.INFO_SIMCARD1))
                    _anErrorOccurred = true;


                //Simcard 2 Telefone, DDD do País, DDD da Operadora
                var simCard2Data = this.WriteInformationBuilder.WriteSimCardInfo(gprsModel.SimCard2);
                var answerSimCard2Quick = memory.WriteEEPROM(RegionToRead.INFO_SIMCARD2, simCard2Data.Length, simCard2Data);
                var answerSimCard2 = await TryToExchangeInfo(answerSimCard2Quick);
                if (!memory.CheckWriteAnswer(answerSimCard2, RegionToRead.INFO_SIMCARD2))
                    _anErrorOccurred = true;


                //Gprs Link, intervalo de teste
                var gprsLinkTestPeriodHex = new byte[] { this.WriteInformationBuilder.ConvertStringHex(gprsModel.GprsLinkTestPeriod) };
                // ConvertStringHex turns the model's string into a single byte, so this region
                // gets a one-byte write.
                var answerGprsLinkQuick = memory.WriteEEPROM(RegionToRead.GPRSLINK_INTERVAL, gprsLinkTestPeriodHex.Length, gprsLinkTestPeriodHex);
                var answerWriteGprsLink = await TryToExchangeInfo(answerGprsLinkQuick);
                if (!memory.CheckWriteAnswer(answerWriteGprsLink, RegionToRead.GPRSLINK_INTERVAL))
                    _anErrorOccurred = true;

                //Gprs Tempo entre reconexões
                var gprsLinkTimeBetweenReconnection = new byte[] { this.WriteInformationBuilder.ConvertStringHex(gprsModel.TimeBetweenReconnections) };
                // Written the same way as the test interval, one byte from a string through
                // ConvertStringHex.
                var answerGprsReconnQuick = memory.WriteEEPROM(RegionToRead.GPRS_RECONN_TIME, gprsLinkTimeBetweenReconnection.Length, gprsLinkTimeBetweenReconnection);
                var answerGprsReconn = await TryToExchangeInfo(answerGprsReconnQuick);
                if (!memory.CheckWriteAnswer(answerGprsReconn, RegionToRead.GPRS_RECONN_TIME))
                    _anErrorOccurred = true;

                //Gprs DNS Servers
                var gprsDnsServerData = this.WriteInformationBuilder.WriteGprsDnsServers(gprsModel.DnsServer);
                // DNS data comes from the model's DnsServer and is written with the byte count the
                // builder returns.
                var answerGprsDnsQuick = memory.WriteEEPROM(RegionToRead.GPRS_DNS_SERVERS, gprsDnsServerData.Length, gprsDnsServerData);
                var answerGprsDns = await TryToExchangeInfo(answerGprsDnsQuick);
                if (!memory.CheckWriteAnswer(answerGprsDns, RegionToRead.GPRS_DNS_SERVERS))
                    _anErrorOccurred = true;

                #region Byte de habilitação do GPRS

                // Two bytes are read so the answer carries both the flag byte (offset 4) and the
                // events byte (offset 5) used below.
                var exchangeReadGprsFlagsInfoPacketQuick = memory.ReadEEPROM(RegionToRead.GPRS_FLAGS, 2);
                var readGprsFlagsInfoData = await TryToExchangeInfo(exchangeReadGprsFlagsInfoPacketQuick);
                // If the answer is not a read-EEPROM answer, neither flag byte is written and the
                // whole update is reported as failed.
                if (Interpreter.VerifyExpectedPacket(readGprsFlagsInfoData, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    // Starts from the byte read from the device, and only positions 0 to 3 are
                    // passed to InsertBitIntoByte before it is written back.
                    var gprsFlagsHab = readGprsFlagsInfoData[4];

                    // List.Find returns null when no item has the key, and reading .Value then
                    // throws NullReferenceException, which leaves Update without recording an
                    // error. Convert.ToBoolean on a string accepts "True" or "False" in any case
                    // and throws FormatException otherwise.
                    gprsFlagsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsFlagsHab, 0, Convert.ToBoolean(gprsModel.SimCard1.Find(x => x.Key == ItemKeys.GprsSimCard1).Value));
                    gprsFlagsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsFlagsHab, 1, Convert.ToBoolean(gprsModel.SimCard2.Find(x => x.Key == ItemKeys.GprsSimCard1).Value));
                    gprsFlagsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsFlagsHab, 2, Convert.ToBoolean(gprsModel.SMS.Find(x => x.Key == ItemKeys.GprsDisableSms).Value));
                    gprsFlagsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsFlagsHab, 3, Convert.ToBoolean(gprsModel.SMS.Find(x => x.Key == ItemKeys.GprsSomenteComandosPorSms).Value));

                    // The array holds one element, so exactly one byte is written to GPRS_FLAGS.
                    var gprsFlagsHabPacketQuick = memory.WriteEEPROM(RegionToRead.GPRS_FLAGS, new[] { gprsFlagsHab }.Length, new[] { gprsFlagsHab });
                    var gprsFlagsHabAnswer = await TryToExchangeInfo(gprsFlagsHabPacketQuick);
                    if (!memory.CheckWriteAnswer(gprsFlagsHabAnswer, RegionToRead.GPRS_FLAGS))
                        _anErrorOccurred = true;



                    // The second byte of the same read answer is edited and then written to
                    // GPRS_EVENTS_ENABLED, a different region from the one it was read from.
                    var gprsEventsHab = readGprsFlagsInfoData[5];

                    gprsEventsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsEventsHab, 0, Convert.ToBoolean(gprsModel.SmsEvents.Find(x => x.Key == ItemKeys.HabilitaSmsGprsAcionamento).Value));
                    gprsEventsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsEventsHab, 1, Convert.ToBoolean(gprsModel.SmsEvents.Find(x => x.Key == ItemKeys.HabilitaSmsGprsSistema).Value));
                    gprsEventsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsEventsHab, 2, Convert.ToBoolean(gprsModel.SmsEvents.Find(x => x.Key == ItemKeys.HabilitaSmsGprsDisparo).Value));
                    gprsEventsHab = this.WriteInformationBuilder.InsertBitIntoByte(gprsEventsHab, 3, Convert.ToBoolean(gprsModel.SmsEvents.Find(x => x.Key == ItemKeys.HabilitaSmsGprsHabDes).Value));


                    // Like the flag byte, this is a one-byte write, and only positions 0 to 3 are
                    // passed to InsertBitIntoByte.
                    var answerGprsEventsHabPacketQuick = memory.WriteEEPROM(RegionToRead.GPRS_EVENTS_ENABLED, new[] { gprsEventsHab }.Length, new[] { gprsEventsHab });
                    var answerGprsEventsHab = await TryToExchangeInfo(answerGprsEventsHabPacketQuick);
                    if (!memory.CheckWriteAnswer(answerGprsEventsHab, RegionToRead.GPRS_EVENTS_ENABLED))
                        _anErrorOccurred = true;
                }
                else
                {
                    // The read for the flag bytes failed, so neither read-modify-write took place.
                    _anErrorOccurred = true;
                }
                #endregion



                // One entry is added however many steps failed, and only after every step has been
                // tried.
                if (_anErrorOccurred)
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[31]);
            }
        }
    }
}
