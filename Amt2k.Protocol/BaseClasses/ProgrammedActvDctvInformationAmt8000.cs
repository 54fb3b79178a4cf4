/*
 * Reads and writes the scheduled auto-arm and auto-disarm settings of the central: the days and
 * times for arming and disarming, the date/time sync interval, holidays and which partitions
 * auto-arm. Request sends seven read packets in a fixed order, and each InterpreterAmt8000 call
 * fills in and returns the ProgrammedActvDctvWrapper that the next call receives. Update builds
 * one payload per section with WriteInformationBuilder and sends the matching write commands in
 * the same order, expecting CMD_ACK for each. Both methods connect first when Central is not
 * connected, and both use the _anErrorOccurred flag to decide which error to add to
 * Central.ProtocolErrors.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Works on the central exposed by the base class as Central; every packet is framed for a
    /// remote or local link according to Central.IsRemoteConnection at the moment it is built.
    /// </summary>
    public class ProgrammedActvDctvInformationAmt8000:InformationBase, IInformation<ProgrammedActvDctvWrapper>
    {

        public ProgrammedActvDctvInformationAmt8000(ICentralInformation central) : base(central)
        {
        }
        
        /// <summary>
        /// Returns the filled wrapper from the first attempt in which all seven reads parse, or
        /// null after three failed attempts.
        /// </summary>
        public async Task<ProgrammedActvDctvWrapper> Request()
        {
            // Counts failed attempts only; a successful attempt returns from inside the loop, so
            // the loop condition never sees successful set to true.
            var downloadTries = 0;
            var successful = false;

            // At most three attempts. Interpreter failures and exceptions both use up an attempt.
            while (!successful && downloadTries < 3)
            {
                try
                {
                    // Connecting happens inside the try, so a failed connect throws into the catch
                    // and uses up one attempt instead of leaving the method.
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    // Cleared at the start of each attempt, so a failure in an earlier attempt
                    // does not mark this one as failed.
                    _anErrorOccurred = false;
                    var programmedWrapper = new ProgrammedActvDctvWrapper();

                    #region CMD_READ_AUTO_ARME_AGENDADO_DIAS
                    
                    // The two day requests and the sync-time request send a 0x00 byte, while the
                    // hour, holiday and partition requests send 0xFF.
                    var readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_AUTO_ARME_AGENDADO_DIAS, new byte[]{0x00}, Central.IsRemoteConnection);
                    var data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    // Only this first interpreter call gets no wrapper and its result replaces the
                    // new one created above. A null result sets the flag, and that null is then
                    // passed on to the next interpreter call.
                    if ((programmedWrapper = InterpreterAmt8000.ReadAutoArmDaysAmt8000(data)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_AUTO_ARME_AGENDADO_HORA

                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_AUTO_ARME_AGENDADO_HORA, new byte[] { 0xFF }, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    // Each later interpreter receives the wrapper returned by the step before and
                    // returns it again, so the order of these steps decides which wrapper collects
                    // the later fields.
                    if ((programmedWrapper = InterpreterAmt8000.ReadAutoArmTimeAmt8000(data, programmedWrapper)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_AUTO_DESARME_AGENDADO_DIAS

                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_AUTO_DESARME_AGENDADO_DIAS, new byte[] { 0x00 }, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    // The disarm days go into the same wrapper that already holds the arm days and
                    // arm time.
                    if ((programmedWrapper = InterpreterAmt8000.ReadAutoDisarmDaysAmt8000(data, programmedWrapper)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_AUTO_DESARME_AGENDADO_HORA
                    
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_AUTO_DESARME_AGENDADO_HORA, new byte[] { 0xFF }, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    if ((programmedWrapper = InterpreterAmt8000.ReadAutoDisarmTimeAmt8000(data, programmedWrapper)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_TEMPO_SINCRO_DATA_HORA
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_TEMPO_SINCRO_DATA_HORA, new byte[] { 0x00 }, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    // The sync interval read follows the same chaining. Its null check marks the
                    // attempt as failed just like the other sections.
                    if ((programmedWrapper = InterpreterAmt8000.ReadDateTimeSincIntervalTimeAmt8000(data, programmedWrapper)) == null)
                        _anErrorOccurred = true;
                    #endregion

                    #region CMD_READ_AUTO_A_D_AGENDADO_FERIADOS

                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_AUTO_A_D_AGENDADO_FERIADOS, new byte[] { 0xFF }, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    // Holiday data is read in one exchange, so a failed parse here fails the whole
                    // attempt even if every other section parsed.
                    if ((programmedWrapper = InterpreterAmt8000.ReadHolydaysAmt8000(data, programmedWrapper)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    #region CMD_READ_AUTO_ARME_PARTICAO
                    
                    readInformationBuilder = new Packet(CommandTypesAmt8000.CMD_READ_AUTO_ARME_PARTICAO, new byte[] { 0xFF }, Central.IsRemoteConnection);
                    data = await TryToExchangeInfo(readInformationBuilder);  // Enviando o pacote já construido
                    // Last read of the attempt. The flag now reflects every section, because no
                    // failed step stops the ones after it.
                    if ((programmedWrapper = InterpreterAmt8000.ReadPartitionsAutoArmAmt8000(data, programmedWrapper)) == null)
                        _anErrorOccurred = true;

                    #endregion

                    // The flag is checked only after all seven exchanges, so a failed attempt
                    // still sends every packet. Example: attempt 1 fails to parse the holidays and
                    // adds error 19, attempt 2 throws and adds nothing, and attempt 3 parses
                    // everything and returns the wrapper, leaving one error 19 in ErrorList.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        successful = false;
                        // Added once per failed attempt, so three parse failures leave three
                        // copies of error 19.
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[19]);
                    }
                    else
                    {
                        successful = true;
                        // The return ends the loop at once. The assignment to successful above it
                        // has no effect on the result.
                        return programmedWrapper;
                    }
                }
                catch (Exception)
                {
                    // Exceptions use up an attempt but add no entry to ErrorList, unlike parse
                    // failures.
                    downloadTries++;
                    successful = false;
                }
            }

            // Reached only after three failed attempts. Callers must treat null as a failed
            // download.
            return null;
        }

        /// <summary>
        /// Writes the seven sections once each, in the same order Request reads them, with no
        /// retry. A section with a missing CMD_ACK does not stop the later writes. This method has
        /// no try, so an exception from connecting or from TryToExchangeInfo goes to the caller and
        /// the remaining sections are not written.
        /// </summary>
        public async Task Update(ProgrammedActvDctvWrapper programmedActvDctvWrapper)
        {
            // Same connect rule as Request, with the test written the other way round: a local
            // connect unless the central is remote.
            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection)
                    await Central.ConnectAsync();
                else
                    await Central.ConnectAsyncRemote();
            }

            #region Escrevendo dias de arme agendados

            // Escrevendo o conteúdo na EEPROM
            var writeInformationBuilder = WriteInformationBuilder.WriteProgrammedActvDaysAmt8000(programmedActvDctvWrapper);

            // Construindo o pacote a ser enviado
            var writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_AUTO_ARME_AGENDADO_DIAS, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            var data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;
            
            #endregion

            #region Escrevendo horário de arme agendado

            // Escrevendo o conteúdo na EEPROM
            writeInformationBuilder = WriteInformationBuilder.WriteProgrammedActvTimeAmt8000(programmedActvDctvWrapper);

            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_AUTO_ARME_AGENDADO_HORA, writeInformationBuilder, Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo dias de desarme agendado

            // Escrevendo o conteúdo na EEPROM
            writeInformationBuilder = WriteInformationBuilder.WriteProgrammedDctvDaysAmt8000(programmedActvDctvWrapper);

            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_AUTO_DESARME_AGENDADO_DIAS, writeInformationBuilder,
                Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo horário de desarme agendado

            // Escrevendo o conteúdo na EEPROM
            writeInformationBuilder = WriteInformationBuilder.WriteProgrammedDctvTimeAmt8000(programmedActvDctvWrapper);

            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_AUTO_DESARME_AGENDADO_HORA, writeInformationBuilder,
                Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo data e hora

            // Escrevendo o conteúdo na EEPROM
            writeInformationBuilder = WriteInformationBuilder.WriteSyncTimeAmt8000(programmedActvDctvWrapper);

            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_TEMPO_SINCRO_DATA_HORA, writeInformationBuilder,
                Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo feriados agendados

            // Escrevendo o conteúdo na EEPROM
            writeInformationBuilder = WriteInformationBuilder.WriteHolydaysAmt8000(programmedActvDctvWrapper);

            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_AUTO_A_D_AGENDADO_FERIADOS, writeInformationBuilder,
                Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            #endregion

            #region Escrevendo arme de partições agendado

            // Escrevendo o conteúdo na EEPROM
            writeInformationBuilder = WriteInformationBuilder.WriteProgrammedActvPartitionsAmt8000(programmedActvDctvWrapper);

            // Construindo o pacote a ser enviado
            writePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_AUTO_ARME_PARTICAO, writeInformationBuilder,
                Central.IsRemoteConnection);

            // Enviando o pacote já construido
            data = await TryToExchangeInfo(writePacket);

            // Verificando se o dado foi escrito
            if (!InterpreterAmt8000.VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;
            
            #endregion

            // Added once for the whole update, no matter how many sections were not acknowledged.
            // Example: if both the holiday and partition writes fail, ErrorList gets a single
            // error 32.
            if (_anErrorOccurred)
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[32]);
        }
    }
}
