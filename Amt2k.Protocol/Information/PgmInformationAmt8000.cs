/*
 * Reads and writes the PGM settings of a central: operation mode, on-time, partition, weekday and
 * clock schedules for turning on and off, and holiday on/off data. Request sends the read commands
 * in a fixed order and passes one PgmWrapper through the InterpreterAmt8000 readers, repeating the
 * whole sequence up to three times. For the "ANM 24 NET" model, Request reads one PGM instead of
 * sixteen and reads only the mode and on-time. Update writes every setting for all PGMs.
 * UpdateSync writes the shared settings plus the on and off times of a single PGM, and returns
 * whether an error was flagged. All three methods connect first when needed and report failures
 * through the shared _anErrorOccurred flag and Central.ProtocolErrors.ErrorList.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Classe que implementa a informação dos PGM's do cliente.
    /// </summary>
    public class PgmInformationAmt8000 : InformationBase, IInformation<PgmWrapper>
    {
        #region inicializador

        /// <summary>
        /// Only hands the central to InformationBase, which exposes it as Central for connection
        /// state, model, packet exchange and error lists.
        /// </summary>
        public PgmInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        #endregion

        #region métodos

        /// <summary>
        /// Metodo que solicita a informação dos PGM's e retorna objeto com essa informação carregada a partir do retorno do interpretador.
        /// </summary>
        /// <returns></returns>      
        public async Task<PgmWrapper> Request()
        {
            // Together these limit the loop to three full read sequences. Each flagged or thrown
            // try costs one.
            bool success = false;
            int downloadTries = 0;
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
                        
                    // The flag is reset and a new wrapper is made on each try, so errors and
                    // partial data from a failed try don't carry into the next.
                    _anErrorOccurred = false;
                    var pgmWrapper = new PgmWrapper();
                    // The PGM count defaults to 16 and drops to 1 for "ANM 24 NET". It is passed
                    // only to the operation-mode and on-time readers. The schedule loops below
                    // always use 16.
                    int numberOfPgms = 16;

                    if (Central.Model == "ANM 24 NET")
                        numberOfPgms = 1;

                     //modo de operação
                    byte[] dataToReceive1 = new byte[1];
                    dataToReceive1[0] = 0xff;
                    Packet packetPgmOperationMode = new Packet(CommandTypesAmt8000.CMD_READ_PGM_MODO_OPERACAO, dataToReceive1, Central.IsRemoteConnection);
                    byte[] retorno1 = await TryToExchangeInfo(packetPgmOperationMode);
                    // The first reader builds the wrapper from the reply alone. Every later reader
                    // takes the wrapper from the step before and returns it, and a null is counted
                    // as a failed read.
                    pgmWrapper = InterpreterAmt8000.ReadPgmOperationMode(retorno1, numberOfPgms);
                    if (pgmWrapper == null)
                        _anErrorOccurred = true;

                     //tempo ligada
                    dataToReceive1 = new byte[1];
                    dataToReceive1[0] = 0xff;

                    Packet packetPgmOnTime = new Packet(CommandTypesAmt8000.CMD_READ_PGM_TEMPO_LIGADA, dataToReceive1, Central.IsRemoteConnection);
                    byte[] retorno2 = await TryToExchangeInfo(packetPgmOnTime);
                    pgmWrapper = InterpreterAmt8000.ReadPgmTime(retorno2, pgmWrapper, numberOfPgms);
                    if (pgmWrapper == null)
                        _anErrorOccurred = true;


                    // All remaining reads are skipped for "ANM 24 NET", so a try on that model
                    // costs only two exchanges.
                    if (Central.Model != "ANM 24 NET")
                    {
                        //particao
                        dataToReceive1 = new byte[1];
                        dataToReceive1[0] = 0xff;
                        Packet packetPgmPartition = new Packet(CommandTypesAmt8000.CMD_READ_PGM_PARTICAO, dataToReceive1, Central.IsRemoteConnection);
                        byte[] retorno3 = await TryToExchangeInfo(packetPgmPartition);
                        pgmWrapper = InterpreterAmt8000.ReadPgmPartition(retorno3, pgmWrapper);
                        if (pgmWrapper == null)
                            _anErrorOccurred = true;


                        //dias para ligar
                        dataToReceive1 = new byte[2];
                        dataToReceive1[0] = 0xff;
                        dataToReceive1[1] = 0x01;
                        Packet packetScheduledOn = new Packet(CommandTypesAmt8000.CMD_READ_PGM_DIA_SEMANA_LIGAR, dataToReceive1, Central.IsRemoteConnection);
                        byte[] retorno4 = await TryToExchangeInfo(packetScheduledOn);
                        pgmWrapper = InterpreterAmt8000.ReadPgmAutoOnDays(retorno4, pgmWrapper);
                        if (pgmWrapper == null)
                            _anErrorOccurred = true;


                        //hora para ligar
                        dataToReceive1 = new byte[8];
                        for (int i = 1; i <= 16; i++)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                // Each request asks for 8 consecutive indices, (i-1)*8+j: i=1
                                // gives 0..7, i=2 gives 8..15 and i=16 gives 120..127. The 16
                                // requests together cover indices 0..127.
                                dataToReceive1[j] = (byte)(((i - 1) * 8) + j);
                            }

                            Packet packetScheduledOnTime = new Packet(CommandTypesAmt8000.CMD_READ_PGM_HORA_LIGAR, dataToReceive1, Central.IsRemoteConnection);
                            byte[] retorno5 = await TryToExchangeInfo(packetScheduledOnTime);
                            // Each of the 16 replies is merged into the same wrapper. A null from
                            // any one sets the flag, but the loop still sends the remaining
                            // requests.
                            pgmWrapper = InterpreterAmt8000.ReadPgmAutoOnTime(retorno5, pgmWrapper);
                            if (pgmWrapper == null)
                                _anErrorOccurred = true;
                        }

                        //dias para desligar
                        dataToReceive1 = new byte[1];
                        dataToReceive1[0] = 0xff;
                        Packet packetScheduledOff = new Packet(CommandTypesAmt8000.CMD_READ_PGM_DIA_SEMANA_DESLIGAR, dataToReceive1, Central.IsRemoteConnection);
                        byte[] retorno6 = await TryToExchangeInfo(packetScheduledOff);
                        pgmWrapper = InterpreterAmt8000.ReadPgmAutoOffDays(retorno6, pgmWrapper);
                        if (pgmWrapper == null)
                            _anErrorOccurred = true;


                        //hora para desligar
                        dataToReceive1 = new byte[8];
                        // Same indexing as the on-time loop, giving 16 requests of 8 indices each
                        // that cover 0..127.
                        for (int i = 1; i <= 16; i++)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                dataToReceive1[j] = (byte)(((i - 1) * 8) + j);
                            }

                            Packet packetScheduledOffTime = new Packet(CommandTypesAmt8000.CMD_READ_PGM_HORA_DESLIGAR, dataToReceive1, Central.IsRemoteConnection);
                            byte[] retorno7 = await TryToExchangeInfo(packetScheduledOffTime);
                            pgmWrapper = InterpreterAmt8000.ReadPgmAutoOffTime(retorno7, pgmWrapper);
                            if (pgmWrapper == null)
                                _anErrorOccurred = true;
                        }

                        //feriados
                        for (int i = 0; i < 2; i++)
                        {
                            dataToReceive1 = new byte[80];
                            int k = 0;

                            for (int j = 0; j < 80; j++)
                            {
                                // k runs in step with j. i=0 gives indices 0..79 and i=1 gives
                                // 80..159, which all fit in a byte, so the cast never wraps.
                                dataToReceive1[k++] = (byte)((i * 80) + j);
                            }

                            Packet packetHolydays = new Packet(CommandTypesAmt8000.CMD_READ_PGM_LIGA_DESLIGA_FERIADOS, dataToReceive1, Central.IsRemoteConnection);
                            byte[] retorno8 = await TryToExchangeInfo(packetHolydays);
                            // The block number i goes to the reader together with the reply.
                            pgmWrapper = InterpreterAmt8000.ReadPgmHolydays(retorno8, pgmWrapper, i);
                            if (pgmWrapper == null)
                                _anErrorOccurred = true;
                        }
                    }

                    // Every read of the try has run by this point, so one flagged step makes the
                    // whole try count as failed.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;

                        // One entry at key 14 is appended per flagged try, so up to three copies
                        // can pile up across the retries.
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[14]);//leitura parcial de pgm
                    }
                    else
                    {
                        success = true;
                        return pgmWrapper;	// se tudo deu certo pode retornar as informacoes do objeto	
                    }

                }
                catch (Exception e)
                {
                    // Any exception, including a failed connect, is absorbed and counted as a try.
                    // It is not added to ErrorList.
                    downloadTries++;
                    success = false;
                }

            }

            // Reached only after three failed tries, and the caller then gets null.
            return null;
        }

        /// <summary>
        /// Metodo que atualiza a informação do PGM no central.
        /// </summary>
        /// <param name="pgmInfo"></param>      
        public async Task Update(PgmWrapper pgmInfo)
        {
            // Same connect rule as Request, with the remote and local branches tested the other
            // way round.
            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection)
                {
                    await Central.ConnectAsync();
                }
                else
                {
                    await Central.ConnectAsyncRemote(); 
                }
            }

            // primeira etapa modo de operação
            var dataToSend = WriteInformationBuilder.WritePgmOperationModeAmt8000(pgmInfo);
            // Writes follow the order that Request reads in. Each step is sent even when an
            // earlier one was not acknowledged, and a missing CMD_ACK only sets the flag.
            Packet packetToSend1 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_MODO_OPERACAO, dataToSend, Central.IsRemoteConnection);
            byte[] retorno1 = await TryToExchangeInfo(packetToSend1);
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno1, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            //// segunda etapa tempo ligada
            dataToSend = WriteInformationBuilder.WritePgmTimeAmt8000(pgmInfo);
            Packet packetToSend2 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_TEMPO_LIGADA, dataToSend, Central.IsRemoteConnection);
            byte[] retorno2 = await TryToExchangeInfo(packetToSend2);
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno2, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            // terceira etapa particao
            if (Central.Model != "ANM 24 NET" )
            {
                dataToSend = WriteInformationBuilder.WritePgmPartitionAmt8000(pgmInfo);
                Packet packetToSend3 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_PARTICAO, dataToSend, Central.IsRemoteConnection);
                byte[] retorno3 = await TryToExchangeInfo(packetToSend3);
                if (!InterpreterAmt8000.VerifyExpectedPacket(retorno3, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;


                // quarta etapa dias para ligar
                dataToSend = WriteInformationBuilder.WritePgmScheduledOnDaysAmt8000(pgmInfo);
                Packet packetToSend4 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_DIA_SEMANA_LIGAR, dataToSend, Central.IsRemoteConnection);
                byte[] retorno4 = await TryToExchangeInfo(packetToSend4);
                if (!InterpreterAmt8000.VerifyExpectedPacket(retorno4, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;

                //quinta etapa hora para ligar
                int inicio = 1;
                int fim = 4;
                // Sends one on-time packet per PGM, indices 1 to 16, each built by
                // WritePgmScheduledOnTimeAmt8000 for that index.
                for (int pgmIndex = 1; pgmIndex <= 16; pgmIndex++)
                {
                    dataToSend = WriteInformationBuilder.WritePgmScheduledOnTimeAmt8000(pgmInfo, pgmIndex);
                    // A null payload sets the flag, and break skips the on-time writes of the
                    // remaining PGMs. The off-day, off-time and holiday steps still run
                    // afterwards.
                    if (dataToSend != null)
                    {
                        Packet packetToSend5 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_HORA_LIGAR, dataToSend, Central.IsRemoteConnection);
                        byte[] retorno5 = await TryToExchangeInfo(packetToSend5);
                        if (!InterpreterAmt8000.VerifyExpectedPacket(retorno5, CommandTypesAmt8000.CMD_ACK))
                            _anErrorOccurred = true;
                    }
                    else
                    {
                        _anErrorOccurred = true;
                        break;
                    }

                    inicio += 4;

                    fim += 4;
                }

                //sexta etapa dias para desligar
                dataToSend = WriteInformationBuilder.WritePgmScheduledOffDaysAmt8000(pgmInfo);
                Packet packetToSend6 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_DIA_SEMANA_DESLIGAR, dataToSend, Central.IsRemoteConnection);
                byte[] retorno6 = await TryToExchangeInfo(packetToSend6);
                if (!InterpreterAmt8000.VerifyExpectedPacket(retorno6, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;

                //sétima etapa hora para desligar
                inicio = 1;
                fim = 4;
                // Sends one off-time packet per PGM, indices 1 to 16, and expects CMD_ACK for
                // each.
                for (int pgmIndex = 1; pgmIndex <= 16; pgmIndex++)
                {
                    dataToSend = WriteInformationBuilder.WritePgmScheduledOffTimeAmt8000(pgmInfo, pgmIndex);
                    Packet packetToSend7 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_HORA_DESLIGAR, dataToSend, Central.IsRemoteConnection);
                    byte[] retorno7 = await TryToExchangeInfo(packetToSend7);
                    if (!InterpreterAmt8000.VerifyExpectedPacket(retorno7, CommandTypesAmt8000.CMD_ACK))
                        _anErrorOccurred = true;

                    inicio += 4;

                    fim += 4;
                }

                //oitava etapa dias de feriado
                for (int pgmIndex = 0; pgmIndex < 2; pgmIndex++)
                {
                    dataToSend = WriteInformationBuilder.WritePgmHolydaysAmt8000(pgmInfo, pgmIndex);
                    Packet packetToSend8 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_LIGA_DESLIGA_FERIADOS, dataToSend, Central.IsRemoteConnection);
                    byte[] retorno8 = await TryToExchangeInfo(packetToSend8);
                    if (!InterpreterAmt8000.VerifyExpectedPacket(retorno8, CommandTypesAmt8000.CMD_ACK))
                        _anErrorOccurred = true;
                }

            }

            // A single entry at key 27 is added for the whole update, however many steps failed.
            if (_anErrorOccurred)
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[27]); //erro na atualizacao de pgm
        }

        
        /// <summary>
        /// Writes the operation mode and on-time, then, for models other than "ANM 24 NET", the
        /// partition, both holiday blocks, the on-days and off-days, and the on and off times of
        /// pgmId only. Returns _anErrorOccurred, so true means at least one step was flagged.
        /// </summary>
        public async Task<bool> UpdateSync(PgmWrapper pgmInfo,int pgmId)
        {
            // The codes collected here are the only ones left in ErrorList when an error was
            // flagged. Being a set, it holds 27 and 44 once each even when both time payloads are
            // missing.
            HashSet<int> errosNumbers = new HashSet<int>();

            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection)
                {
                    await Central.ConnectAsync();
                }
                else
                {
                    await Central.ConnectAsyncRemote();
                }
            }

            #region cenariosReais
            // primeira etapa modo de operação
            var dataToSend = WriteInformationBuilder.WritePgmOperationModeAmt8000(pgmInfo);
            Packet packetToSend1 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_MODO_OPERACAO, dataToSend, Central.IsRemoteConnection);
            byte[] retorno1 = await TryToExchangeInfo(packetToSend1);
            // An unacknowledged reply sets the flag but adds no code to errosNumbers.
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno1, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;


            //// segunda etapa tempo ligada
            dataToSend = WriteInformationBuilder.WritePgmTimeAmt8000(pgmInfo);
            Packet packetToSend2 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_TEMPO_LIGADA, dataToSend, Central.IsRemoteConnection);
            byte[] retorno2 = await TryToExchangeInfo(packetToSend2);
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno2, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            if (Central.Model != "ANM 24 NET")
            {
                // terceira etapa particao
                dataToSend = WriteInformationBuilder.WritePgmPartitionAmt8000(pgmInfo);
                Packet packetToSend3 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_PARTICAO, dataToSend, Central.IsRemoteConnection);
                byte[] retorno3 = await TryToExchangeInfo(packetToSend3);
                if (!InterpreterAmt8000.VerifyExpectedPacket(retorno3, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;


                //oitava etapa dias de feriado
                for (int pgmIndex = 0; pgmIndex < 2; pgmIndex++)
                {
                    dataToSend = WriteInformationBuilder.WritePgmHolydaysAmt8000(pgmInfo, pgmIndex);
                    Packet packetToSend8 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_LIGA_DESLIGA_FERIADOS, dataToSend, Central.IsRemoteConnection);
                    byte[] retorno8 = await TryToExchangeInfo(packetToSend8);
                    if (!InterpreterAmt8000.VerifyExpectedPacket(retorno8, CommandTypesAmt8000.CMD_ACK))
                        _anErrorOccurred = true;
                }

                // quarta etapa dias para ligar
                dataToSend = WriteInformationBuilder.WritePgmScheduledOnDaysAmt8000(pgmInfo);
                Packet packetToSend4 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_DIA_SEMANA_LIGAR, dataToSend, Central.IsRemoteConnection);
                byte[] retorno4 = await TryToExchangeInfo(packetToSend4);
                if (!InterpreterAmt8000.VerifyExpectedPacket(retorno4, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;


                //quinta etapa hora para ligar
                // primeiro termina os 16 cenarios de dia ligaar e agora vai para horacenario
                int inicio = 1;
                int fim = 4;

                if(pgmId > 1)
                {
                    for (int i = 2; i <= pgmId; i++)
                    {
                        inicio += 4;
                        fim += 4;
                    }
                }
                   
                // pgmId goes straight to the builder, so only that one PGM's on-time is written.
                dataToSend = WriteInformationBuilder.WritePgmScheduledOnTimeAmt8000(pgmInfo, pgmId);
                if (dataToSend != null)
                {
                    Packet packetToSend5 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_HORA_LIGAR, dataToSend, Central.IsRemoteConnection);
                    byte[] retorno5 = await TryToExchangeInfo(packetToSend5);
                    if (!InterpreterAmt8000.VerifyExpectedPacket(retorno5, CommandTypesAmt8000.CMD_ACK))
                        _anErrorOccurred = true;
                }
                else // caso de erro em todas hoaras 
                {
                    // Only a missing payload records error codes. An unacknowledged reply in this
                    // step records none.
                    errosNumbers.Add(27);//pgm  
                    errosNumbers.Add(44);//monitor ip 

                    _anErrorOccurred = true;

                }



                //sexta etapa dias para desligar
                // já terminou os 16 pgm  de ligar e agora vai pgm de desligar 
                int calculo = 16 - pgmId;
                if (calculo == 0)
                    calculo = 1;

                inicio += (calculo * 4);
                fim += (calculo * 4);

                // The off-days are written whatever happened to the on-time step.
                dataToSend = WriteInformationBuilder.WritePgmScheduledOffDaysAmt8000(pgmInfo);
                Packet packetToSend6 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_DIA_SEMANA_DESLIGAR, dataToSend, Central.IsRemoteConnection);
                byte[] retorno6 = await TryToExchangeInfo(packetToSend6);
                if (!InterpreterAmt8000.VerifyExpectedPacket(retorno6, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;



                //sétima etapa hora para desligar


                inicio = 1;
                fim = 4;
                if (pgmId > 1)
                {
                    for (int i = 2; i <= pgmId; i++)
                    {
                        inicio += 4;
                        fim += 4;
                    }
                }

                // Only pgmId's off-time is written. A missing payload records the same two codes
                // as the on-time step.
                dataToSend = WriteInformationBuilder.WritePgmScheduledOffTimeAmt8000(pgmInfo, pgmId);
                if (dataToSend != null)
                {
                    Packet packetToSend7 = new Packet(CommandTypesAmt8000.CMD_WRITE_PGM_HORA_DESLIGAR, dataToSend, Central.IsRemoteConnection);
                    byte[] retorno7 = await TryToExchangeInfo(packetToSend7);
                    if (!InterpreterAmt8000.VerifyExpectedPacket(retorno7, CommandTypesAmt8000.CMD_ACK))
                        _anErrorOccurred = true;
                }
                else//caso de erro em todas horas
                {
                    errosNumbers.Add(27);//pgm  
                    errosNumbers.Add(44);//monitor ip 

                    _anErrorOccurred = true;
                }

            }
            #endregion

            // On error, ErrorList is cleared first and then refilled from errosNumbers. When only
            // ACK checks failed, the set is empty and ErrorList ends up empty.
            if (_anErrorOccurred)
            {
                Central.ProtocolErrors.ErrorList.Clear();

                foreach (var erro in errosNumbers)
                {
                    this.Central.ProtocolErrors.ErrorList.Add(this.Central.ProtocolErrors.ErrorDictionary[erro]);
                }
            }
              
            // Returns true on any flagged step. Callers read a false result as success.
            return _anErrorOccurred;
        }

        #endregion
    }
}
