/*
 * Reads and writes a central's communication settings, sending one command packet per setting and
 * mapping the replies into a CommunicationWrapper. Request connects if needed and sends each read
 * command through TryToExchangeInfo. It hands each reply to InterpreterAmt8000 and repeats the
 * whole sequence, up to three attempts, when any step fails. Update sends the wrapper's values
 * back as write packets built by WriteInformationBuilder and checks that each reply is an
 * acknowledgement. When Central.Model equals one specific model string, both methods send only the
 * periodic-test interval, and both report failure through the inherited _anErrorOccurred field and
 * Central.ProtocolErrors.ErrorList.
 */
using System;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Implements IInformation&lt;CommunicationWrapper&gt; on top of InformationBase, which
    /// supplies Central, TryToExchangeInfo and the _anErrorOccurred flag that both methods set.
    /// </summary>
    public class CommunicationInformationAmt8000 : InformationBase, IInformation<CommunicationWrapper>
    {

        public CommunicationInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Returns a fully populated wrapper from the first attempt in which no read failed, or
        /// null after three failed attempts. An exception thrown anywhere inside an attempt also
        /// counts as a failed attempt, and nothing is rethrown.
        /// </summary>
        public async System.Threading.Tasks.Task<CommunicationWrapper> Request()
        {
            var success = false;
            var downloadTries = 0;

            // At most three attempts. Each one repeats every read from the start, so a single bad
            // reply costs a full re-download.
            while (!success && downloadTries < 3)
            {
                try
                {
                    // A new wrapper is created on each attempt, so values read in a failed attempt
                    // never leak into the next one.
                    var communicationWrapper = new CommunicationWrapper();
                    // Cleared at the start of each attempt so that the check after the reads
                    // reflects only this attempt.
                    _anErrorOccurred = false;

                    // The connection method depends on IsRemoteConnection. An already connected
                    // central is reused as is.
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection) await Central.ConnectAsyncRemote();
                        else await Central.ConnectAsync();
                    }

                    // For the model string compared here, this whole block of reads is skipped,
                    // and the wrapper keeps the empty instance created above.
                    if (Central.Model != "ANM 24 NET")
                    {
                        var data = new byte[1];
                        data[0] = 0x00;
                        var packet = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_OPCOES_MONITORAMENTO, data, Central.IsRemoteConnection);
                        var receivedData = await TryToExchangeInfo(packet);
                        // The interpreter's result replaces the fresh wrapper, and every later
                        // read writes into this returned object. A null result marks the attempt
                        // as failed.
                        if ((communicationWrapper = InterpreterAmt8000.ReadMonitoringOptions(receivedData)) == null)
                        {
                            _anErrorOccurred = true;
                        }

                        data = new byte[1];
                        data[0] = 0x00;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_OPCOES, data, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        // This reply is accepted only if it is a packet of the GPRS-options
                        // command itself. The Smartphone value is then taken from bit 4 of the
                        // byte at index 9.
                        if (InterpreterAmt8000.VerifyExpectedPacket(receivedData, CommandTypesAmt8000.CMD_READ_GPRS_OPCOES))
                        {
                            communicationWrapper.Smartphone.Value = InterpreterAmt8000.ReadBitAsString(receivedData, 9, 4);
                        }
                        else
                        {
                            _anErrorOccurred = true;
                        }

                        data = new byte[1];
                        data[0] = 0x00;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_PSTN_NUMERO_RINGS_ATENDER, data, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        // The item is created with an empty value, and the byte at index 9 of the
                        // reply is stored as its value. A null from ReadByteToString marks the
                        // attempt as failed, but the item is still inserted.
                        var item = new Item(ItemKeys.RemoteAccessAttempts, string.Empty, ItemType.Options);
                        if ((item.Value = InterpreterAmt8000.ReadByteToString(receivedData, 9, CommandTypesAmt8000.CMD_READ_PSTN_NUMERO_RINGS_ATENDER)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                        // Inserted at index 0 so the remote-access attempts item leads the
                        // RemoteAccess list.
                        communicationWrapper.RemoteAccess.Insert(0, item);

                        data = new byte[1];
                        data[0] = 0x00;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_PSTN_AMPLITUDE_DTMF_GERADO, data, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        item = new Item(ItemKeys.AmplitudeDtmf, string.Empty, ItemType.Options);
                        if ((item.Value = InterpreterAmt8000.ReadByteToString(receivedData, 9, CommandTypesAmt8000.CMD_READ_PSTN_AMPLITUDE_DTMF_GERADO)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                        // The DTMF amplitude goes to index 0 of General and the report-attempts
                        // item to index 1, ahead of entries the earlier interpreter call may have
                        // added. The call-delay item is appended at the end. Update looks these
                        // items up by key, so their positions do not affect writing.
                        communicationWrapper.General.Insert(0, item);

                        data = new byte[1];
                        data[0] = 0x00;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_TENTATIVAS_REPORTAR_EVENTO, data, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        item = new Item(ItemKeys.NumberOfAttemptsToReportEvents, string.Empty, ItemType.Options);
                        if ((item.Value = InterpreterAmt8000.ReadByteToString(receivedData, 9, CommandTypesAmt8000.CMD_READ_MONIT_TENTATIVAS_REPORTAR_EVENTO)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                        communicationWrapper.General.Insert(1, item);

                        data = new byte[1];
                        data[0] = 0x00;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_ATRASO_ENVIO_FALHA_AC, data, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        item = new Item(ItemKeys.CallDelay, string.Empty, ItemType.Options);
                        if ((item.Value = InterpreterAmt8000.ReadByteToString(receivedData, 9, CommandTypesAmt8000.CMD_READ_MONIT_ATRASO_ENVIO_FALHA_AC)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                        communicationWrapper.General.Add(item);

                        data = new byte[1];
                        // Unlike the other reads, this request carries 0xFF as its single data
                        // byte. The interpreter fills the phone numbers into the existing wrapper
                        // and returns it.
                        data[0] = 0xFF;
                        packet = new Packet(CommandTypesAmt8000.CMD_READ_PSTN_NUMERO_TELEFONE, data, Central.IsRemoteConnection);
                        receivedData = await TryToExchangeInfo(packet);
                        if ((communicationWrapper = InterpreterAmt8000.ReadPhoneNumbers(receivedData, communicationWrapper)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                    }

                    // The periodic-test interval is read for every model, including the one
                    // excluded from the other blocks.
                    var dataSend = new byte[1];
                    dataSend[0] = 0x00;
                    var dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_READ_MONIT_TESTE_PERIODICO_INTERVALO, dataSend, Central.IsRemoteConnection));
                    var interval = new Item(ItemKeys.Interval, string.Empty, ItemType.Options);
                    if ((interval.Value = InterpreterAmt8000.ReadByteToString(dataReceived, 9, CommandTypesAmt8000.CMD_READ_MONIT_TESTE_PERIODICO_INTERVALO)) == null)
                    {
                        _anErrorOccurred = true;
                    }
                    // Inserted at index 0 of PeriodicalTest. Update later finds it by its Interval
                    // key.
                    communicationWrapper.PeriodicalTest.Insert(0, interval);

                    if (Central.Model != "ANM 24 NET")
                    {
                        dataSend = new byte[1];
                        dataSend[0] = 0x00;
                        dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_READ_MONIT_TESTE_PERIODICO_HORARIO, dataSend, Central.IsRemoteConnection));
                        // The periodic-test time is parsed into the same wrapper. A null return
                        // marks the attempt as failed.
                        if ((communicationWrapper = InterpreterAmt8000.ReadPeriodicTestTime(dataReceived, communicationWrapper)) == null)
                        {
                            _anErrorOccurred = true;
                        }

                        dataSend = new byte[1];
                        dataSend[0] = 0x00;
                        dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_READ_MONIT_MODO_REPORTAR_EVENTOS, dataSend, Central.IsRemoteConnection));
                        // One reply carries three values: the reportage mode at index 9 and the
                        // two monitoring protocols at indexes 10 and 11.
                        var value = InterpreterAmt8000.ReadByteToString(dataReceived, 9, CommandTypesAmt8000.CMD_READ_MONIT_MODO_REPORTAR_EVENTOS);
                        if (value == null)
                        {
                            _anErrorOccurred = true;
                        }
                        communicationWrapper.ReportageMode.Value = value;

                        // Both protocol values are assigned even when null. The error flag alone
                        // decides whether the attempt is retried.
                        var value2 = InterpreterAmt8000.ReadByteToString(dataReceived, 10, CommandTypesAmt8000.CMD_READ_MONIT_MODO_REPORTAR_EVENTOS);
                        var value3 = InterpreterAmt8000.ReadByteToString(dataReceived, 11, CommandTypesAmt8000.CMD_READ_MONIT_MODO_REPORTAR_EVENTOS);
                        if (value2 == null || value3 == null)
                        {
                            _anErrorOccurred = true;
                        }
                        communicationWrapper.MonitoringProtocol1.Value = value2;
                        communicationWrapper.MonitoringProtocol2.Value = value3;

                        dataSend = new byte[1];
                        // As with the phone numbers, this request sends 0xFF rather than 0x00 as
                        // its data byte.
                        dataSend[0] = 0xFF;
                        dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_READ_MONIT_CONTA_MONITORAMENTO, dataSend, Central.IsRemoteConnection));
                        if ((communicationWrapper = InterpreterAmt8000.ReadMonitoringAccounts(dataReceived, communicationWrapper)) == null)
                        {
                            _anErrorOccurred = true;
                        }
                    }

                    // A failed attempt logs one message and loops again. After the third failure
                    // the loop ends and the method returns null.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        Central.ProtocolErrors.ErrorList.Add("Erro ao baixar dados da Aba Comunicações");
                        continue;
                    }

                    success = true;
                    // The loop exits by returning as soon as one attempt completes without any
                    // read failing.
                    return communicationWrapper;
                }
                catch (Exception)
                {
                    downloadTries++;
                    success = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends every setting in the given wrapper with no retry loop. A failed acknowledgement
        /// only sets the error flag, so later writes still go out. Exceptions from building
        /// payloads or exchanging packets are not caught here and reach the caller.
        /// </summary>
        public async System.Threading.Tasks.Task Update(CommunicationWrapper communicationModel)
        {
            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection) await Central.ConnectAsync();
                else await Central.ConnectAsyncRemote();
            }

            // This is the same object the caller passed, not a copy.
            var communicationWrapper = communicationModel;

            byte[] dataSend;
            if (Central.Model != "ANM 24 NET")
            {
                // The monitoring-options payload is built entirely by the builder from the
                // wrapper.
                dataSend = WriteInformationBuilder.WriteMonitoringOptionsAmt8000(communicationWrapper);
                var dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_OPCOES_MONITORAMENTO, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                // The current GPRS options are read first, and the builder combines that reply
                // with the wrapper to form the write payload. If the read reply is not a
                // GPRS-options packet, the write is skipped and the flag is set.
                dataSend = new byte[] { 0x00 };
                dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_READ_GPRS_OPCOES, dataSend, Central.IsRemoteConnection));
                if (InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_READ_GPRS_OPCOES))
                {
                    dataSend = WriteInformationBuilder.WriteSmartphoneOptionsAmt8000(communicationWrapper, dataReceived);
                    dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_OPCOES, dataSend, Central.IsRemoteConnection));
                    if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_ACK))
                    {
                        _anErrorOccurred = true;
                    }
                }
                else
                {
                    _anErrorOccurred = true;
                }

                // Single-value writes share a two-byte layout: 0x00, then the item's value
                // converted by ConvertStringHex. The item is located by key, so its list position
                // does not matter.
                dataSend = new byte[2];
                dataSend[0] = 0x00;
                dataSend[1] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.RemoteAccess.Find(x => x.Key == ItemKeys.RemoteAccessAttempts));
                dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_PSTN_NUMERO_RINGS_ATENDER, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                dataSend = new byte[2];
                dataSend[0] = 0x00;
                dataSend[1] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.General.Find(x => x.Key == ItemKeys.AmplitudeDtmf));
                dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_PSTN_AMPLITUDE_DTMF_GERADO, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                dataSend = new byte[2];
                dataSend[0] = 0x00;
                dataSend[1] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.General.Find(x => x.Key == ItemKeys.NumberOfAttemptsToReportEvents));
                dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_TENTATIVAS_REPORTAR_EVENTO, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                dataSend = new byte[2];
                dataSend[0] = 0x00;
                dataSend[1] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.General.Find(x => x.Key == ItemKeys.CallDelay));
                dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_ATRASO_ENVIO_FALHA_AC, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                // The phone-number payload is a fixed 81 bytes, with 0xFF first and the builder's
                // bytes copied from index 1. Up to 80 bytes fit. Shorter data leaves the remaining
                // bytes at zero, and longer data makes Array.Copy throw.
                dataSend = new byte[81];
                dataSend[0] = 0xFF;
                var phoneDataSend = WriteInformationBuilder.WritePhoneNumbers(communicationWrapper.PhoneNumbers);
                Array.Copy(phoneDataSend, 0, dataSend, 1, phoneDataSend.Length);
                dataReceived = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_PSTN_NUMERO_TELEFONE, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }

            // The interval is written for every model, matching the read in Request.
            dataSend = new byte[2];
            dataSend[0] = 0x00;
            dataSend[1] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.Interval));
            var dataReceived2 = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_TESTE_PERIODICO_INTERVALO, dataSend, Central.IsRemoteConnection));
            if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived2, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }

            if (Central.Model != "ANM 24 NET")
            {
                dataSend = new byte[3];
                dataSend[0] = 0x00;
                // Convert.ToBoolean on the string value accepts "True" or "False" in any case and
                // returns false for null. Other text throws FormatException.
                if (Convert.ToBoolean(communicationWrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.PeriodicalTestHours).Value))
                {
                    // The hour and minute digits are taken from characters 0–1 and 3–4 of the
                    // TimeHour value and parsed as hexadecimal. For example, "14:30" gives bytes
                    // 0x14 (20) and 0x30 (48), and the character at index 2 is ignored. The value
                    // must therefore have at least five characters.
                    dataSend[1] = Convert.ToByte(new string(new[] { communicationWrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.TimeHour).Value[0], communicationWrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.TimeHour).Value[1] }), 16);
                    dataSend[2] = Convert.ToByte(new string(new[] { communicationWrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.TimeHour).Value[3], communicationWrapper.PeriodicalTest.Find(x => x.Key == ItemKeys.TimeHour).Value[4] }), 16);
                }
                else
                {
                    // When periodic testing by hour is off, both time bytes are sent as 0xFF.
                    dataSend[1] = 0xFF;
                    dataSend[2] = 0xFF;
                }

                dataReceived2 = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_TESTE_PERIODICO_HORARIO, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived2, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                // The mode and the two protocols go in one packet, in the same order Request reads
                // them from indexes 9, 10 and 11.
                dataSend = new byte[4];
                dataSend[0] = 0x00;
                dataSend[1] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.ReportageMode);
                dataSend[2] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.MonitoringProtocol1);
                dataSend[3] = WriteInformationBuilder.ConvertStringHex(communicationWrapper.MonitoringProtocol2);
                dataReceived2 = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_MODO_REPORTAR_EVENTOS, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived2, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                // The accounts payload comes wholly from the builder, with no leading byte added
                // here.
                dataSend = WriteInformationBuilder.WriteAccountsAmt8000(communicationWrapper.MonitoringAccounts);
                dataReceived2 = await TryToExchangeInfo(new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_CONTA_MONITORAMENTO, dataSend, Central.IsRemoteConnection));
                if (!InterpreterAmt8000.VerifyExpectedPacket(dataReceived2, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }

            // All write failures collapse into one logged message. The caller is not told through
            // a return value or an exception.
            if (_anErrorOccurred)
            {
                Central.ProtocolErrors.ErrorList.Add("Erro ao enviar dados da Aba Comunicações");
            }
        }
    }
}
