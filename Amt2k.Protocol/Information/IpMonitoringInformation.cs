/*
 * Reads and writes a panel's IP monitoring settings, the communication priority byte and the
 * per-server enable bits, choosing the path by Central.Model: "ANM 24 NET" is skipped, "AMT 8000"
 * is handed to IpMonitoringInformationAmt8000, and other models go through EEPROM packets
 * exchanged with TryToExchangeInfo. Request makes up to three attempts at the download, adds the
 * two 3G bits only for certain model and version pairs, and on a fake connection builds the
 * wrapper from SampleAnswer. Update writes the monitoring block and the priority, then reads the
 * server enable byte, changes its bits and writes it back. Failures are tracked in the shared
 * _anErrorOccurred flag and reported as one protocol error.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Request and Update share the instance flag _anErrorOccurred, so overlapping calls on one
    /// instance would mix their error state.
    /// </summary>
    public class IpMonitoringInformation : InformationBase, IInformation<IpMonitoringWrapper>
    {
        /// <summary>
        /// Informação de Monitoramento de IP
        /// </summary>
        /// <param name="central">ICentralInformation</param>
        public IpMonitoringInformation(ICentralInformation central) : base(central)
        {
        }
        /// <summary>
        /// Solicita ip monitoring wrapper
        /// </summary>
        /// <returns>Retorna Ip monitoring wrapper</returns>
        public async Task<IpMonitoringWrapper> Request()
        {
            // Stays null unless an attempt succeeds or the AMT 8000 or demo path sets it, so three
            // failed attempts return null.
            IpMonitoringWrapper retorno = null;

            if (!Central.IsFakeConnection)
            {
                // ANM 24 NET gets null before any connection or packet.
                if (Central.Model == "ANM 24 NET") return null;

                if (Central.Model == "AMT 8000")
                {
                    var ipMonitoringInfo = new IpMonitoringInformationAmt8000(Central);
                    // The delegated result is returned without the retry loop below.
                    retorno = await ipMonitoringInfo.Request();
                }
                else
                {
                    var downloaded = false;
                    var downloadTries = 0;

                    // Up to three full attempts. Example: two attempts that throw (tries 1 and 2)
                    // followed by a clean one return the wrapper, with no error entry added,
                    // because the catch block adds none.
                    while (!downloaded && downloadTries < 3)
                    {
                        try
                        {
                            // Reset inside the try so each attempt starts unmarked.
                            _anErrorOccurred = false;
                            //Abre a conexão com a central.
                            if (!Central.IsConnected)
                            {
                                // Reconnecting inside the loop lets a retry recover a closed link
                                // before it sends.
                                if (Central.IsRemoteConnection) await Central.ConnectAsyncRemote();
                                else await Central.ConnectAsync();
                            }

                            EEPROM readMem = new EEPROM();

                            var IpMonitoringWInfo = new IpMonitoringWrapper();

                            //IP MONITORING
                            var answerIpMonitoringQuick = readMem.ReadEEPROM(RegionToRead.IP_MONITORING, 92);
                            // The 92-byte answer is parsed into a new wrapper, replacing the empty
                            // one created just above.
                            var answerIpMonitoring = await TryToExchangeInfo(answerIpMonitoringQuick);
                            IpMonitoringWInfo = Interpreter.ReadIpMonitoringWrapper(answerIpMonitoring);
                            // A null wrapper marks failure, and the next property access on it
                            // throws, which ends the attempt in the catch block.
                            if (IpMonitoringWInfo is null)
                                _anErrorOccurred = true;

                            var answerIpPriorityQuick = readMem.ReadEEPROM(RegionToRead.COMMUNICATION_PRIORITY, 1);
                            var answerIpPriority = await TryToExchangeInfo(answerIpPriorityQuick);
                            // ReadByteToString reads the byte at offset 4 of the one-byte answer
                            // as the priority's string value.
                            IpMonitoringWInfo.CommunicationPriority.Value = Interpreter.ReadByteToString(answerIpPriority, 4);
                            if (IpMonitoringWInfo.CommunicationPriority is null)
                                _anErrorOccurred = true;


                            //HABILITAÇÃO DE SERVIDORES
                            var answerServerHabPacketQuick = readMem.ReadEEPROM(RegionToRead.SERVERS_HABILITATION, 1);
                            var answerServerHabPacket = await TryToExchangeInfo(answerServerHabPacketQuick);

                            // The empty value given to the constructor is replaced on the next
                            // line by the bit read from the device.
                            var item = new Item(ItemKeys.Habilitacao, "", ItemType.Boolean);
                            // The server enable byte is at offset 4: bit 0 is server 1 and bit 1
                            // is server 2; bits 2 and 3 are their GPRS enables; bits 6 and 7 are
                            // the 3G enables added below.
                            item.Value = Interpreter.ReadBitAsString(answerServerHabPacket, 4, 0);
                            IpMonitoringWInfo.Server1.Add(item);

                            var item1 = new Item(ItemKeys.Habilitacao, "", ItemType.Boolean);
                            item1.Value = Interpreter.ReadBitAsString(answerServerHabPacket, 4, 1);
                            IpMonitoringWInfo.Server2.Add(item1);

                            var item2 = new Item(ItemKeys.HabilitacaoGprs, "", ItemType.Boolean);
                            item2.Value = Interpreter.ReadBitAsString(answerServerHabPacket, 4, 2);
                            IpMonitoringWInfo.Server1.Add(item2);

                            var item3 = new Item(ItemKeys.HabilitacaoGprs, "", ItemType.Boolean);
                            item3.Value = Interpreter.ReadBitAsString(answerServerHabPacket, 4, 3);
                            IpMonitoringWInfo.Server2.Add(item3);


                            // The version is parsed with the invariant culture, so "6.3" gives 6.3
                            // whatever the machine's locale. A version that is not a number throws
                            // here and costs one attempt.
                            var rel = float.Parse(Central.Version, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            // Example: AMT 2018 E/EG at "6.2" gets no 3G items, at "6.3" it gets
                            // them; AMT 4010 Smart needs 3.0 or later; AMT 2018 E3G gets them at
                            // any version. Update later writes bits 6 and 7 only when these items
                            // are present.
                            if ((Central.Model == "AMT 2018 E/EG" && rel >= 6.3F) || (Central.Model == "AMT 4010 Smart" && rel >= 3F) || (Central.Model == "AMT 2018 E3G"))
                            {
                                var item6 = new Item(ItemKeys.Habilitacao3G, "", ItemType.Boolean);
                                item6.Value = Interpreter.ReadBitAsString(answerServerHabPacket, 4, 6);
                                IpMonitoringWInfo.Server1.Add(item6);

                                var item7 = new Item(ItemKeys.Habilitacao3G, "", ItemType.Boolean);
                                item7.Value = Interpreter.ReadBitAsString(answerServerHabPacket, 4, 7);
                                IpMonitoringWInfo.Server2.Add(item7);
                            }

                            if (_anErrorOccurred)
                            {
                                downloadTries++;
                                downloaded = false;
                                // One entry per attempt that reaches this check with the flag set;
                                // ErrorList is never cleared here.
                                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[16]);
                            }
                            else
                            {
                                downloaded = true;
                                retorno = IpMonitoringWInfo;
                            }
                        }

                        catch (Exception)
                        {
                            // Exceptions only use up an attempt and add no error entry.
                            downloadTries++;
                            downloaded = false;
                        }
                    }
                }

            }
            else
            {
                // Demo mode: the servers, the priority and the servers' IP, GPRS and 3G flags of the sample AMT 2018 E/EG 6.3, read from zeros.
                var flags = SampleAnswer(1);
                retorno = Interpreter.ReadIpMonitoringWrapper(SampleAnswer(92));
                retorno.CommunicationPriority.Value = Interpreter.ReadByteToString(flags, 4);
                // Each pair gives Server1 its bit and Server2 the next one, the same even and odd
                // layout as the real read: 0/1, 2/3 and 6/7.
                foreach (var (key, bit) in new[] { (ItemKeys.Habilitacao, 0), (ItemKeys.HabilitacaoGprs, 2), (ItemKeys.Habilitacao3G, 6) })
                {
                    retorno.Server1.Add(new Item(key, Interpreter.ReadBitAsString(flags, 4, bit), ItemType.Boolean));
                    retorno.Server2.Add(new Item(key, Interpreter.ReadBitAsString(flags, 4, bit + 1), ItemType.Boolean));
                }
                // Delays the demo result as a real exchange would.
                await Task.Delay(500);
            }

            return retorno;
        }

        /// <summary>
        /// Atualiza o ip de monitoramento na central
        /// </summary>
        /// <param name="ipMonitoringWrapper">Ip Monitoring Wrapper</param>
        public async Task Update(IpMonitoringWrapper ipMonitoringWrapper)
        {
            // ANM 24 NET is left unchanged and no error is recorded.
            if (Central.Model == "ANM 24 NET") return;

            if (Central.Model == "AMT 8000")
            {
                var ipMonitoringInfo = new IpMonitoringInformationAmt8000(Central);
                await ipMonitoringInfo.Update(ipMonitoringWrapper);
            }
            else
            {
                // Update has no retry and no try/catch, so exceptions reach the caller.
                if (!Central.IsConnected)
                {
                    //Abre a conexão com a central.
                    if (!Central.IsRemoteConnection) await Central.ConnectAsync();
                    else await Central.ConnectAsyncRemote();
                }


                // Reset once; each failed step sets it, and later steps still run.
                _anErrorOccurred = false;
                EEPROM memory = new EEPROM();

                // The whole wrapper is encoded by the builder, and the encoded length sets the
                // size of the write.
                var ipMonitoringData = this.WriteInformationBuilder.WriteIpMonitoringWrapper(ipMonitoringWrapper);
                var answerIpMonitoringQuick = memory.WriteEEPROM(RegionToRead.IP_MONITORING, ipMonitoringData.Length, ipMonitoringData);
                var answerIpMonitoring = await TryToExchangeInfo(answerIpMonitoringQuick);
                if (!memory.CheckWriteAnswer(answerIpMonitoring, RegionToRead.IP_MONITORING))
                    _anErrorOccurred = true;


                // The priority string becomes a single byte through ConvertStringHex and is
                // written on its own.
                var ipPriority = new byte[] { this.WriteInformationBuilder.ConvertStringHex(ipMonitoringWrapper.CommunicationPriority) };
                var answerIpPriorityQuick = memory.WriteEEPROM(RegionToRead.COMMUNICATION_PRIORITY, ipPriority.Length, ipPriority); var answerIpPriority = await TryToExchangeInfo(answerIpPriorityQuick);
                if (!memory.CheckWriteAnswer(answerIpPriority, RegionToRead.COMMUNICATION_PRIORITY))
                    _anErrorOccurred = true;


                //Escrita da habilitação dos servidores
                var exchangepacketReadServerHab = memory.ReadEEPROM(RegionToRead.SERVERS_HABILITATION, 1);
                // The current server byte is read first, so that its value at the device is the
                // starting point for the write below.
                var servHabAnswer = await TryToExchangeInfo(exchangepacketReadServerHab);
                // Without a valid read-EEPROM answer the enable byte is not written, and the
                // update is reported as failed.
                if (Interpreter.VerifyExpectedPacket(servHabAnswer, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    // Offset 4 holds the byte read from SERVERS_HABILITATION; positions 4 and 5
                    // are never passed to InsertBitIntoByte.
                    var serverHab = servHabAnswer[4];

                    // Find returns null for a missing key and .Value then throws
                    // NullReferenceException, which leaves Update without an error entry.
                    // Convert.ToBoolean on a string accepts "True" or "False" in any case.
                    serverHab = this.WriteInformationBuilder.InsertBitIntoByte(serverHab, 0, Convert.ToBoolean(ipMonitoringWrapper.Server1.Find(x => x.Key == ItemKeys.Habilitacao).Value));
                    serverHab = this.WriteInformationBuilder.InsertBitIntoByte(serverHab, 1, Convert.ToBoolean(ipMonitoringWrapper.Server2.Find(x => x.Key == ItemKeys.Habilitacao).Value));
                    serverHab = this.WriteInformationBuilder.InsertBitIntoByte(serverHab, 2, Convert.ToBoolean(ipMonitoringWrapper.Server1.Find(x => x.Key == ItemKeys.HabilitacaoGprs).Value));
                    serverHab = this.WriteInformationBuilder.InsertBitIntoByte(serverHab, 3, Convert.ToBoolean(ipMonitoringWrapper.Server2.Find(x => x.Key == ItemKeys.HabilitacaoGprs).Value));

                    // Bits 6 and 7 are only passed when Server1 has a 3G item, which Request adds
                    // only for the model and version pairs above; otherwise they keep the device's
                    // values.
                    if (ipMonitoringWrapper.Server1.Find(x => x.Key == ItemKeys.Habilitacao3G) != null)
                    {
                        serverHab = this.WriteInformationBuilder.InsertBitIntoByte(serverHab, 6, Convert.ToBoolean(ipMonitoringWrapper.Server1.Find(x => x.Key == ItemKeys.Habilitacao3G).Value));
                        serverHab = this.WriteInformationBuilder.InsertBitIntoByte(serverHab, 7, Convert.ToBoolean(ipMonitoringWrapper.Server2.Find(x => x.Key == ItemKeys.Habilitacao3G).Value));
                    }

                    // A single byte is written back to the same region it was read from.
                    var serverHabBytes = new[] { serverHab };
                    var exchangePacketWriteServerHab = memory.WriteEEPROM(RegionToRead.SERVERS_HABILITATION, serverHabBytes.Length, serverHabBytes);
                    var answerServHab = await TryToExchangeInfo(exchangePacketWriteServerHab);
                    if (!memory.CheckWriteAnswer(answerServHab, RegionToRead.SERVERS_HABILITATION))
                        _anErrorOccurred = true;
                }
                else
                {
                    // The server enable read failed, so the enable bits were not written.
                    _anErrorOccurred = true;
                }



                // A single error entry covers any number of failed steps and is added only after
                // all steps have run.
                if (_anErrorOccurred)
                {
                    Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[29]);
                }
            }
        }
    }
}
