/*
 * Reads the destination IP address, port, domain name, event-sending options and communication
 * priority from the central with five request packets, and writes the same five settings back with
 * five write packets. Request builds an IpMonitoringWrapper by passing each reply through an
 * InterpreterAmt8000 reader in turn, and repeats the whole sequence up to three times. Update
 * serializes the wrapper with WriteInformationBuilder and checks that every reply is a CMD_ACK.
 * Both methods connect first when Central is not connected, choosing the remote or local connect
 * from Central.IsRemoteConnection. Both report failures through the shared _anErrorOccurred flag
 * and Central.ProtocolErrors.ErrorList.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Classe que implementa a informação dos Monitoramentos IP do cliente.
    /// </summary>
    public class IpMonitoringInformationAmt8000 : InformationBase, IInformation<IpMonitoringWrapper>
    {
        #region inicializador

        /// <summary>
        /// Only hands the central to InformationBase, which exposes it as Central for connection
        /// state, packet exchange and the error lists used below.
        /// </summary>
        public IpMonitoringInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        #endregion

        #region métodos

        /// <summary>
        /// Metodo que solicita a informação do Monitoramento IP e retorna uma instancia do objeto
        /// IpMonitoringWrapper carregada no envio para o interpretador.
        /// </summary>
        /// <returns></returns>      
        public async Task<IpMonitoringWrapper> Request()
        {
            // success and downloadTries limit the loop to three full read sequences, and each
            // failed sequence costs one try, whether it fails by a flagged error or by an
            // exception.
            bool success = false;
            int downloadTries = 0;
            while (!success && downloadTries < 3)
            {
                try
                {
                    // Connects only when the link is down, so a retry after a dropped link
                    // reconnects before its first packet is sent.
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
                        
                    // A fresh wrapper on each try keeps partial data from an earlier failed try
                    // out of the next one.
                    var ipMonitoringInfo = new IpMonitoringWrapper();
                    // The flag lives in InformationBase and is reset here on every try, so only
                    // the errors of the current sequence decide whether it is retried.
                    _anErrorOccurred = false;

                    //endereço ip destino
                    byte[] dataToReceive1 = new byte[1];
                    dataToReceive1[0] = 0xff;
                    // Every packet is told whether the link is remote, so the same command is
                    // built for either connection type.
                    Packet packetIpAdress = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_IP_ENDERECO_IP_DESTINO, dataToReceive1, Central.IsRemoteConnection);
                    byte[] retorno1 = await TryToExchangeInfo(packetIpAdress);
                    // The first reader builds the wrapper from the reply alone, and each later
                    // reader receives the wrapper from the step before and returns it. A null from
                    // any reader is counted as a failed read.
                    ipMonitoringInfo = InterpreterAmt8000.ReadIpAddress(retorno1);
                    if (ipMonitoringInfo == null)
                        _anErrorOccurred = true;

                    //porta 
                    dataToReceive1 = new byte[1];
                    dataToReceive1[0] = 0xff;
                    Packet packetPortNumber = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_IP_PORTA_IP_DESTINO, dataToReceive1, Central.IsRemoteConnection);
                    byte[] retorno2 = await TryToExchangeInfo(packetPortNumber);
                    ipMonitoringInfo = InterpreterAmt8000.ReadPortNumber(retorno2, ipMonitoringInfo);
                    if (ipMonitoringInfo == null)
                        _anErrorOccurred = true;


                    //dns destino
                    dataToReceive1 = new byte[1];
                    dataToReceive1[0] = 0xff;
                    Packet packetDnsAddress = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_IP_NOME_DOMINIO_DESTINO, dataToReceive1, Central.IsRemoteConnection);
                    byte[] retorno3 = await TryToExchangeInfo(packetDnsAddress);
                    ipMonitoringInfo = InterpreterAmt8000.ReadDnsAddress(retorno3, ipMonitoringInfo);
                    if (ipMonitoringInfo == null)
                        _anErrorOccurred = true;


                    //opções de comunicação ip
                    dataToReceive1 = new byte[1];
                    // The options and priority requests send a single 0x00 byte, while the three
                    // address requests send 0xff.
                    dataToReceive1[0] = 0x00;
                    Packet packetMonitoringOptions = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_IP_OPCOES_ENVIO_EVENTO_IP, dataToReceive1,Central.IsRemoteConnection);
                    byte[] retorno4 = await TryToExchangeInfo(packetMonitoringOptions);
                    ipMonitoringInfo = InterpreterAmt8000.ReadMonitoringOptions(retorno4, ipMonitoringInfo);
                    if (ipMonitoringInfo == null)
                        _anErrorOccurred = true;

                    //prioridade de disparo ip
                    dataToReceive1 = new byte[1];
                    dataToReceive1[0] = 0x00;
                    Packet packetCommunicationPriority1 = new Packet(CommandTypesAmt8000.CMD_READ_MONIT_IP_PRIORIDADE_COMUNICACAO_IP, dataToReceive1, Central.IsRemoteConnection);
                    byte[] retorno5 = await TryToExchangeInfo(packetCommunicationPriority1);
                    // The priority is stored straight into CommunicationPriority.Value and does
                    // not go through a reader that returns the wrapper. A null value counts as a
                    // failed read.
                    ipMonitoringInfo.CommunicationPriority.Value = InterpreterAmt8000.ReadByteToString(retorno5, 9, CommandTypesAmt8000.CMD_READ_MONIT_IP_PRIORIDADE_COMUNICACAO_IP);
                    if (ipMonitoringInfo.CommunicationPriority.Value == null)
                        _anErrorOccurred = true;

                    // A flagged error does not stop the sequence partway. All five reads run, and
                    // then the whole try is judged at once.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;

                        // One entry is appended for each flagged try, so three flagged tries leave
                        // three copies in ErrorList. The exception path adds none.
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[16]);//leitura parcial de ip
                    }
                    else
                    {
                        success = true;
                        // Returning here ends the loop at the first try in which all five reads
                        // succeeded.
                        return ipMonitoringInfo;	// se tudo deu certo pode retornar as informacoes do objeto
                    }

                }
                catch (Exception e)
                {
                    // Any exception, including a failed connect, is absorbed and counted as a try,
                    // and the exception itself is not recorded anywhere.
                    downloadTries++;
                    success = false;
                }

            }

            // Reached only after three failed tries. The caller gets null, and any flagged reads
            // are left listed in Central.ProtocolErrors.
            return null;	// se tudo deu errado retorna nulo

        }

        /// <summary>
        /// Metodo que atualiza a informação do Monitoramento IP no central.
        /// </summary>
        /// <param name="ipMonitoringWrapper"></param>   
        public async Task Update(IpMonitoringWrapper ipMonitoringWrapper)
        {
            // Same connect rule as Request, with the two branches tested the other way round.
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

            //ipdids
            var dataToSend = WriteInformationBuilder.WriteIpAddressAmt8000(ipMonitoringWrapper);
            // The five writes go out in the order Request reads them, and each is sent even when
            // an earlier one was not acknowledged.
            Packet packetToSend1 = new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_IP_ENDERECO_IP_DESTINO, dataToSend, Central.IsRemoteConnection);
            byte[] retorno1 = await TryToExchangeInfo(packetToSend1);
            // A reply other than CMD_ACK only sets the flag. Update never retries a write.
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno1, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;


            // port number
            dataToSend = WriteInformationBuilder.WritePortNumberAmt8000(ipMonitoringWrapper);
            Packet packetToSend2 = new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_IP_PORTA_IP_DESTINO, dataToSend, Central.IsRemoteConnection);
            byte[] retorno2 = await TryToExchangeInfo(packetToSend2);
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno2, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;


            // dns
            dataToSend = WriteInformationBuilder.WriteDnsAddressAmt8000(ipMonitoringWrapper);
            Packet packetToSend3 = new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_IP_NOME_DOMINIO_DESTINO, dataToSend, Central.IsRemoteConnection);
            byte[] retorno3 = await TryToExchangeInfo(packetToSend3);
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno3, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;


            //opções de comunicação
            dataToSend = WriteInformationBuilder.WriteMonitoringOptionsAmt8000(ipMonitoringWrapper);
            Packet packetToSend4 = new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_IP_OPCOES_ENVIO_EVENTO_IP, dataToSend, Central.IsRemoteConnection);
            byte[] retorno4 = await TryToExchangeInfo(packetToSend4);
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno4, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            //prioridade de comunicação
            dataToSend = new byte[2] { 0x00, 0x00 };
            dataToSend[1] = WriteInformationBuilder.ConvertStringHex(ipMonitoringWrapper.CommunicationPriority);
            Packet packetToSend5 = new Packet(CommandTypesAmt8000.CMD_WRITE_MONIT_IP_PRIORIDADE_COMUNICACAO_IP, dataToSend, Central.IsRemoteConnection);
            byte[] retorno5 = await TryToExchangeInfo(packetToSend5);
            if (!InterpreterAmt8000.VerifyExpectedPacket(retorno5, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            // A single error entry is added for the whole update, however many of the five writes
            // failed.
            if (_anErrorOccurred)
                Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[29]);
        }

        #endregion

       
    }
}
