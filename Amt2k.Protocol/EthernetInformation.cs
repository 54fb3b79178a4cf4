/*
 * Reads and writes a central's Ethernet settings, choosing by Central.Model between delegating to
 * EthernetInformationAmt8000 and exchanging EEPROM packets directly through the inherited
 * TryToExchangeInfo. Request makes up to three direct read attempts, reconnecting first when
 * needed and turning the reply into an EthernetWrapper with Interpreter; in fake-connection mode
 * it returns a fixed sample instead. Update serializes the settings with WriteInformationBuilder,
 * writes them to the same region and checks the reply with EEPROM.CheckWriteAnswer. Both report
 * failures only by appending to Central.ProtocolErrors.ErrorList, using the inherited
 * _anErrorOccurred flag. The Wi-Fi scan and SSID list calls always go to
 * EthernetInformationAmt8000, whatever the model.
 */
using Amt2k.Protocol.Models;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Amt2k.Protocol
{
    public class EthernetInformation : InformationBase, IInformation<EthernetWrapper>
    {
        public EthernetInformation(ICentralInformation central)
            : base(central)
        {

        }
        /// <summary>
        /// Returns null when all three direct attempts fail. A null from Interpreter counts as a
        /// failed attempt and adds entry 17 to the error list. An exception, including one thrown
        /// while connecting, also counts as an attempt but adds no entry.
        /// </summary>
        public async Task<EthernetWrapper> Request()
        {
            EthernetWrapper retorno = null;
            if (!Central.IsFakeConnection)
            {

                // The model check is an exact string comparison, so the two listed models never
                // reach the EEPROM loop below; any other value, including null, does.
                if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
                {
                    EthernetInformationAmt8000 ethernetInformation = new EthernetInformationAmt8000(Central);
                    retorno = await ethernetInformation.Request();
                }
                else
                {
                    bool downloadSuccess = false;
                    int downloadTries = 0;
                    // The loop ends on the break after a good reply or after the third failure.
                    // For example, failures on attempts one and two followed by success on attempt
                    // three return that third result.
                    while (!downloadSuccess && downloadTries < 3)
                    {
                        try
                        {
                            // The connection is checked at the start of every attempt, so a link
                            // dropped during a failed attempt is reopened before the next read.
                            if (!Central.IsConnected)
                            {
                                if (Central.IsRemoteConnection)
                                    await Central.ConnectAsyncRemote();
                                else
                                    await Central.ConnectAsync();
                            }

                            // The flag is shared instance state, so clearing it here keeps a
                            // failure from an earlier attempt or an earlier call from marking this
                            // attempt as failed.
                            _anErrorOccurred = false;
                            var reader = new EEPROM();
                            // Reads 31 bytes of the Ethernet configuration region in a single
                            // request.
                            var readPacket = reader.ReadEEPROM(RegionToRead.ETHERNET_CONFIG, 31);
                            var recievedBytes = await TryToExchangeInfo(readPacket);
                            EthernetWrapper ethernetModel = new EthernetWrapper();
                            ethernetModel = Interpreter.ReadEthernetWrapper(recievedBytes);
                            if (ethernetModel == null)
                                _anErrorOccurred = true;
                            if (_anErrorOccurred)
                            {
                                downloadTries++;
                                downloadSuccess = false;
                                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[17]);
                            }
                            else
                            {
                                downloadSuccess = true;
                                retorno = ethernetModel;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            downloadTries++;
                            downloadSuccess = false;
                        }
                    }
                }
            }
            else
            {
                // Every call deserializes this fixed sample into a new EthernetWrapper, so changes
                // a caller makes to one result do not carry into the next call; the 500 ms delay
                // that follows makes fake mode still take time before returning.
                var sample = "{\"IpConfigurations\":[{\"Id\":null,\"Value\":\"10.0.0.135\",\"Key\":\"ETHERNET_LOCALIPADDRESS\",\"Name\":\"Endereço de IP local\",\"TargetType\":\"Text\",\"HasValue\":true},{\"Id\":null,\"Value\":\"255.255.255.0\",\"Key\":\"ETHERNET_SUBNETMASK\",\"Name\":\"Máscara de sub-rede\",\"TargetType\":\"Text\",\"HasValue\":true},{\"Id\":null,\"Value\":\"10.0.0.1\",\"Key\":\"ETHERNET_GATEWAY\",\"Name\":\"Gateway\",\"TargetType\":\"Text\",\"HasValue\":true},{\"Id\":null,\"Value\":\"8.8.8.8\",\"Key\":\"ETHERNET_DNSSERVER1\",\"Name\":\"Servidor DNS 1\",\"TargetType\":\"Text\",\"HasValue\":true},{\"Id\":null,\"Value\":\"8.8.8.8\",\"Key\":\"ETHERNET_DNSSERVER2\",\"Name\":\"Servidor DNS 2\",\"TargetType\":\"Text\",\"HasValue\":true},{\"Id\":null,\"Value\":\"True\",\"Key\":\"ETHERNET_DHCP\",\"Name\":\"\",\"TargetType\":\"Flag\",\"HasValue\":true}],\"LinkTestPeriod\":{\"Id\":null,\"Value\":\"\",\"Key\":\"ETHERNET_LINKTESTPERIOD\",\"Name\":\"Transmitir sinal de link ethernet a cada (minutos)\",\"TargetType\":\"Text\",\"HasValue\":false},\"WifiConfiguration\":[]}";
                retorno = JsonConvert.DeserializeObject<EthernetWrapper>(sample);
                await Task.Delay(500);
            }

            return retorno;
        }

        /// <summary>
        /// Makes a single attempt with no catch, so exceptions from connecting or from the exchange
        /// reach the caller. A rejected write only adds entry 30 to the error list, and the method
        /// still completes normally.
        /// </summary>
        public async Task Update(EthernetWrapper ethernetModel)
        {
            if(Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                var ethernetInformation = new EthernetInformationAmt8000(Central);
                await ethernetInformation.Update(ethernetModel);

            }
            else
            {
                if (!Central.IsConnected)
                {
                    if (Central.IsRemoteConnection)
                        await Central.ConnectAsyncRemote();
                    else
                        await Central.ConnectAsync();
                }

                _anErrorOccurred = false;
                var writeMem = new EEPROM();
                var ethernetService = this.WriteInformationBuilder.WriteEthernetWrapper(ethernetModel);
                // The length comes from the builder's output, so the whole serialized payload is
                // written to the region that Request reads.
                var packetToSend = writeMem.WriteEEPROM(RegionToRead.ETHERNET_CONFIG, ethernetService.Length, ethernetService);
                var acceptanceByte = await TryToExchangeInfo(packetToSend);
                if (!writeMem.CheckWriteAnswer(acceptanceByte, RegionToRead.ETHERNET_CONFIG))
                {
                    _anErrorOccurred = true;
                }

                if (_anErrorOccurred)
                {
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[30]);
                }
            }
        }

        /// <summary>
        /// Both Wi-Fi calls create a new EthernetInformationAmt8000 on the same central for each
        /// call and return its result unchanged.
        /// </summary>
        public async Task<int> StartWifiScan(bool start)
        {
            EthernetInformationAmt8000 ethernetInformation = new EthernetInformationAmt8000(Central);
            return await ethernetInformation.StartWifiScan(start);
        }

        public async Task<System.Collections.Generic.List<Item>> ListWifiSsids(int qtd)
        {
            EthernetInformationAmt8000 ethernetInformation = new EthernetInformationAmt8000(Central);
            return await ethernetInformation.ListWifiSsids(qtd);
        }
    }
}
