using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Reads and writes the Amt8000 event-code tables with one request/response exchange per table,
    /// always in the same fixed order of eight.
    /// </summary>
    public class EventCodesInformationAmt8000:InformationBase, IInformation<EventCodesWrapper>
    {
        public EventCodesInformationAmt8000(ICentralInformation central) : base(central)
        {
        }

        /// <summary>
        /// Fetches all eight tables as one unit. The result is returned only when every read in the
        /// same attempt parsed; otherwise it returns null after three attempts.
        /// </summary>
        public async Task<EventCodesWrapper> Request()
        {
            var downloadTries = 0;
            var successful = false;

            // Each attempt repeats all eight reads from the first one, so a failure in any single
            // table costs a full new round.
            while (!successful && downloadTries < 3)
            {
                try
                {
                    // Checked at the start of every attempt, so a link dropped during a failed
                    // round is re-established before the retry.
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    // Reset for each attempt. Without this, one failure from an earlier round
                    // would mark every later round as failed too.
                    _anErrorOccurred = false;
                    var eventCodesInfo = new EventCodesWrapper();

                    #region CMD_READ_C_ID_ARMAR_ALARME
                    
                    // Criando o pacote a ser enviado
                    var readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_ARMAR_ALARME, new byte[]{0xFF}, Central.IsRemoteConnection);
                    var data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    // The arm read builds the wrapper, and every later interpreter call receives
                    // it and returns it filled in, so this read must stay first.
                    if ((eventCodesInfo = InterpreterAmt8000.ReadSystemArmAmt8000(data)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_C_ID_DESARMAR_ALARME

                    // Criando o pacote a ser enviado
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_DESARMAR_ALARME, new byte[]{0xFF}, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((eventCodesInfo = InterpreterAmt8000.ReadSystemDisarmAmt8000(data, eventCodesInfo)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_C_ID_ALARME_ZONAS_RESTAURACAO

                    // Criando o pacote a ser enviado
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_ALARME_ZONAS_RESTAURACAO, new byte[]{0xFF}, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((eventCodesInfo = InterpreterAmt8000.ReadZonesRestorationAmt8000(data, eventCodesInfo)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_C_ID_ALARME_ZONAS_ABERTURA

                    // Criando o pacote a ser enviado
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_ALARME_ZONAS_ABERTURA, new byte[]{0xFF}, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((eventCodesInfo = InterpreterAmt8000.ReadZonesAlarmAmt8000(data, eventCodesInfo)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_C_ID_TAMPER_SENSOR_RESTAURACAO

                    // Criando o pacote a ser enviado
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_TAMPER_SENSOR_RESTAURACAO, new byte[]{0xFF}, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((eventCodesInfo = InterpreterAmt8000.ReadZoneTamperRestoreAmt8000(data, eventCodesInfo)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_C_ID_TAMPER_SENSOR_ABERTURA

                    // Criando o pacote a ser enviado
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_TAMPER_SENSOR_ABERTURA, new byte[]{0xFF}, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((eventCodesInfo = InterpreterAmt8000.ReadZoneTampereAmt8000(data, eventCodesInfo)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_C_ID_EVENTOS_SISTEMA_ABERTURA

                    // Criando o pacote a ser enviado
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_EVENTOS_SISTEMA_ABERTURA, new byte[]{0xFF}, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((eventCodesInfo = InterpreterAmt8000.ReadSystemOpeningAmt8000(data, eventCodesInfo)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_C_ID_EVENTOS_SISTEMA_RESTAURACAO

                    // Criando o pacote a ser enviado
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_C_ID_EVENTOS_SISTEMA_RESTAURACAO, new byte[]{0xFF}, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((eventCodesInfo = InterpreterAmt8000.ReadSystemRestoreAmt8000(data, eventCodesInfo)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    // One failed table fails the whole round, and the partly filled result is
                    // dropped.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        successful = false;
                        // Logged once per failed round, so a call that never succeeds adds three
                        // copies of error 15.
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[15]);
                    }
                    else
                    {
                        successful = true;
                        return eventCodesInfo;
                    }
                }
                catch (Exception)
                {
                    // An exception uses up an attempt just like a parse failure, but it adds no
                    // entry to the error list.
                    downloadTries++;
                    successful = false;
                }
            }

            // Reached only after three failed attempts, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Writes the eight tables in the same order Request reads them, without retrying. Every
        /// write is still sent after an earlier one was not acknowledged. A write counts as done
        /// only when the reply is the CMD_ACK packet.
        /// </summary>
        public async Task Update(EventCodesWrapper eventCodesWrapper)
        {
            // Exceptions from connecting or exchanging are not caught in this method and reach the
            // caller.
            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection)
                    await Central.ConnectAsync();
                else
                    await Central.ConnectAsyncRemote();
            }

            #region Escrevendo Códigos de evento para Arme de sistema

            // Escrevendo o conteúdo na EEPROM
            var writeInformationBuilder = WriteInformationBuilder.WriteSystemArmAmt8000(eventCodesWrapper);

            // Construindo o pacote a ser enviado
            var writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_ARMAR_ALARME, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            var data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo Códigos de evento para Desarme de sistema

            writeInformationBuilder = WriteInformationBuilder.WriteSystemDisarmAmt8000(eventCodesWrapper);
            
            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_DESARMAR_ALARME, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo Códigos de evento para Zonas restauradas

            writeInformationBuilder = WriteInformationBuilder.WriteZonesRestorationAmt8000(eventCodesWrapper);
            
            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_ALARME_ZONAS_RESTAURACAO, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo Códigos de evento para Zonas violadas

            writeInformationBuilder = WriteInformationBuilder.WriteZonesAlarmAmt8000(eventCodesWrapper);
            
            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_ALARME_ZONAS_ABERTURA, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo Códigos de evento para Zonas violadas Tamper Restauradas

            writeInformationBuilder = WriteInformationBuilder.WriteZonesTamperRestorationAmt8000(eventCodesWrapper);
            
            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_TAMPER_SENSOR_RESTAURACAO, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo Códigos de evento para Zonas Tamper

            writeInformationBuilder = WriteInformationBuilder.WriteZonesTamperAlarmAmt8000(eventCodesWrapper);
            
            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_TAMPER_SENSOR_ABERTURA, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo Códigos de evento para Abertura do Sistema

            writeInformationBuilder = WriteInformationBuilder.WriteSystemOpeningAmt8000(eventCodesWrapper);
            
            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_EVENTOS_SISTEMA_ABERTURA, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo Códigos de evento para Restauração do sistema

            writeInformationBuilder = WriteInformationBuilder.WriteSystemRestorationAmt8000(eventCodesWrapper);

            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_C_ID_EVENTOS_SISTEMA_RESTAURACAO, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            // A single error 28 covers every failed write, so which tables were refused is not
            // recorded.
            if (_anErrorOccurred)
                Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[28]);
        }
    }
}
