/*
 * Reads and writes the message name tables of an alarm central over EEPROM packets: zones, users,
 * bus devices, wireless panic and fire, general names and, on the AMT 4010 Smart, two personal
 * keyboard messages. Outside demo mode Request, and Update always, hand the AMT 8000 and ANM 24
 * NET models to MessagesInformationAmt8000. For other models both methods connect first when the
 * central is not connected, build each packet with an EEPROM helper and send it through
 * TryToExchangeInfo. Reads fetch each table in chunks of at most 189 bytes, skip the first four
 * bytes of each reply and pass the chunk list to Interpreter.ReadMessagesNew, retrying the whole
 * download up to three times. Writes turn the wrapper back into chunks with
 * WriteInformationBuilder, check every answer and record one error at the end if any write failed,
 * using the shared _anErrorOccurred flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public class MessagesInformation : InformationBase, IInformation<MessagesWrapper>
    {
        #region Constructor

        public MessagesInformation(ICentralInformation central)
            : base(central)
        {
        }

        #endregion

        #region IInformation Members

        /// <summary>
        /// Returns the filled wrapper, or null when all three attempts fail. Failures are counted,
        /// not thrown, so the caller sees only the null and whatever ErrorList entries were added.
        /// </summary>
        public async Task<MessagesWrapper> Request()
        {
            MessagesWrapper retorno = null;

            // Demo connections skip all device traffic and go to the else branch, which builds
            // names from zero-filled buffers.
            if (!Central.IsFakeConnection)
            {
                // Outside demo mode these two models are read entirely by
                // MessagesInformationAmt8000, without the retry loop below.
                if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
                {
                    MessagesInformationAmt8000 messagesInformationAmt8000 = new MessagesInformationAmt8000(Central);
                    retorno = await messagesInformationAmt8000.Request();
                }
                else
                {
                    // completed ends the loop on success and downloadTries caps it at three
                    // attempts. Each attempt restarts every table with new lists, so a partial
                    // read never reaches the result.
                    bool completed = false;
                    int downloadTries = 0;

                    while (!completed && downloadTries < 3)
                    {
                        try
                        {
                            // Reset per attempt so a flag left set by an earlier attempt does not
                            // fail this one.
                            _anErrorOccurred = false;

                            // Connecting happens inside the try, so a failed connect counts as one
                            // attempt.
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

                            EEPROM readMem = new EEPROM();

                            MessagesWrapper mensagens = new MessagesWrapper();

                            var zonesNames = new List<Item>();
                            var zonesBytes = new List<byte[]>();

                            // i is the region's start address; each chunk is read at i plus the
                            // number of bytes already read.
                            int i = (int)RegionToRead.MESSAGES_ZONES_1;
                            // Sixteen bytes per zone name; with 48 zones, for example, this gives
                            // 768 bytes.
                            int numOfBytes = Central.NumberOfZones * 16;
                            // sizeOfBlock caps each read. For example, 768 bytes are read as 189,
                            // 189, 189, 189 and 12 at offsets 0, 189, 378, 567 and 756.
                            int sizeOfBlock = 189;

                            int tamanho = 0;
                            int accData = 0;

                            // The loop ends exactly when accData reaches numOfBytes. With
                            // numOfBytes at zero no request is sent and the interpreter gets an
                            // empty list.
                            while (accData < numOfBytes)
                            {
                                if ((numOfBytes - accData) > sizeOfBlock)
                                {
                                    tamanho = sizeOfBlock;
                                }
                                else
                                {
                                    tamanho = numOfBytes - accData;
                                }

                                // The sum is truncated to 16 bits before becoming a region, so an
                                // address past 65535 would wrap.
                                RegionToRead regionToRead = (RegionToRead)(ushort)(i + accData);

                                Packet request = readMem.ReadEEPROM(regionToRead, tamanho);

                                var requestData = await TryToExchangeInfo(request);

                                var data = new byte[tamanho];

                                // The reply's first four bytes are skipped. A reply shorter than
                                // four plus tamanho bytes makes Array.Copy throw, which the catch
                                // below counts as a failed attempt.
                                Array.Copy(requestData, 4, data, 0, tamanho);

                                zonesBytes.Add(data);

                                accData += tamanho;
                            }

                            // The chunks are passed in read order, which is also their address
                            // order.
                            zonesNames = Interpreter.ReadMessagesNew(zonesBytes);

                            mensagens.ZonesNames.AddRange(zonesNames);

                            var usersNames = new List<Item>();
                            var usersBytes = new List<byte[]>();

                            i = (int)RegionToRead.MESSAGES_USERS;
                            // 992 bytes are read as five 189-byte chunks and one of 47.
                            numOfBytes = 992;

                            tamanho = 0;
                            accData = 0;

                            while (accData < numOfBytes)
                            {
                                if ((numOfBytes - accData) > sizeOfBlock)
                                {
                                    tamanho = sizeOfBlock;
                                }
                                else
                                {
                                    tamanho = numOfBytes - accData;
                                }

                                RegionToRead regionToRead = (RegionToRead)(ushort)(i + accData);

                                Packet request = readMem.ReadEEPROM(regionToRead, tamanho);

                                var requestData = await TryToExchangeInfo(request);

                                var data = new byte[tamanho];

                                Array.Copy(requestData, 4, data, 0, tamanho);

                                usersBytes.Add(data);

                                accData += tamanho;
                            }

                            usersNames = Interpreter.ReadMessagesNew(usersBytes);

                            mensagens.UsersNames.AddRange(usersNames);

                            var busDevicesNames = new List<Item>();
                            var busDevicesBytes = new List<byte[]>();

                            i = (int)RegionToRead.MESSAGES_BUS_DEVICES;
                            // The AMT 4010 Smart reads 288 bytes, as 189 then 99; other models fit
                            // 128 bytes in one read.
                            numOfBytes = Central.Model == "AMT 4010 Smart" ? 288 : 128;

                            tamanho = 0;
                            accData = 0;

                            while (accData < numOfBytes)
                            {
                                if ((numOfBytes - accData) > sizeOfBlock)
                                {
                                    tamanho = sizeOfBlock;
                                }
                                else
                                {
                                    tamanho = numOfBytes - accData;
                                }

                                RegionToRead regionToRead = (RegionToRead)(ushort)(i + accData);

                                Packet request = readMem.ReadEEPROM(regionToRead, tamanho);

                                var requestData = await TryToExchangeInfo(request);

                                var data = new byte[tamanho];

                                Array.Copy(requestData, 4, data, 0, tamanho);

                                busDevicesBytes.Add(data);

                                accData += tamanho;
                            }

                            busDevicesNames = Interpreter.ReadMessagesNew(busDevicesBytes);

                            mensagens.BusDevicesNames.AddRange(busDevicesNames);

                            var wifiPannicNames = new List<Item>();
                            var wifiPannicBytes = new List<byte[]>();

                            i = (int)RegionToRead.MESSAGES_WIFI_PANNIC;
                            // The AMT 4010 Smart and AMT 2118 EG read 720 bytes, as three chunks
                            // of 189 and one of 153; other models read 256, as 189 then 67.
                            numOfBytes = Central.Model == "AMT 4010 Smart" || Central.Model == "AMT 2118 EG" ? 720 : 256;

                            tamanho = 0;
                            accData = 0;

                            while (accData < numOfBytes)
                            {
                                if ((numOfBytes - accData) > sizeOfBlock)
                                {
                                    tamanho = sizeOfBlock;
                                }
                                else
                                {
                                    tamanho = numOfBytes - accData;
                                }

                                RegionToRead regionToRead = (RegionToRead)(ushort)(i + accData);

                                Packet request = readMem.ReadEEPROM(regionToRead, tamanho);

                                var requestData = await TryToExchangeInfo(request);

                                var data = new byte[tamanho];

                                Array.Copy(requestData, 4, data, 0, tamanho);

                                wifiPannicBytes.Add(data);

                                accData += tamanho;
                            }

                            wifiPannicNames = Interpreter.ReadMessagesNew(wifiPannicBytes);

                            mensagens.WifiPannicMessages.AddRange(wifiPannicNames);

                            var wifiFireNames = new List<Item>();
                            var wifiFireBytes = new List<byte[]>();

                            // Those two models use a separate fire region of 16 bytes, read in one
                            // request; the others read 256 bytes from the standard region.
                            i = (Central.Model == "AMT 4010 Smart" || Central.Model == "AMT 2118 EG") ? (int)RegionToRead.MESSAGES_WIFI_FIRE_4010 : (int)RegionToRead.MESSAGES_WIFI_FIRE;
                            numOfBytes = Central.Model == "AMT 4010 Smart" || Central.Model == "AMT 2118 EG" ? 16 : 256;

                            tamanho = 0;
                            accData = 0;

                            while (accData < numOfBytes)
                            {
                                if ((numOfBytes - accData) > sizeOfBlock)
                                {
                                    tamanho = sizeOfBlock;
                                }
                                else
                                {
                                    tamanho = numOfBytes - accData;
                                }

                                RegionToRead regionToRead = (RegionToRead)(ushort)(i + accData);

                                Packet request = readMem.ReadEEPROM(regionToRead, tamanho);

                                var requestData = await TryToExchangeInfo(request);

                                var data = new byte[tamanho];

                                Array.Copy(requestData, 4, data, 0, tamanho);

                                wifiFireBytes.Add(data);

                                accData += tamanho;
                            }

                            wifiFireNames = Interpreter.ReadMessagesNew(wifiFireBytes);

                            mensagens.WifiFireMessages.AddRange(wifiFireNames);

                            var generalNames = new List<Item>();
                            var generalBytes = new List<byte[]>();

                            // Only the AMT 4010 Smart moves the general region here; the AMT 2118
                            // EG keeps the standard one, unlike in the wireless fire choice above.
                            i = Central.Model == "AMT 4010 Smart" ? (int)RegionToRead.MESSAGES_GENERAL_4010 : (int)RegionToRead.MESSAGES_GENERAL;
                            numOfBytes = 16;

                            tamanho = 0;
                            accData = 0;

                            while (accData < numOfBytes)
                            {
                                if ((numOfBytes - accData) > sizeOfBlock)
                                {
                                    tamanho = sizeOfBlock;
                                }
                                else
                                {
                                    tamanho = numOfBytes - accData;
                                }

                                RegionToRead regionToRead = (RegionToRead)(ushort)(i + accData);

                                Packet request = readMem.ReadEEPROM(regionToRead, tamanho);

                                var requestData = await TryToExchangeInfo(request);

                                var data = new byte[tamanho];

                                Array.Copy(requestData, 4, data, 0, tamanho);

                                generalBytes.Add(data);

                                accData += tamanho;
                            }

                            generalNames = Interpreter.ReadMessagesNew(generalBytes);

                            mensagens.GeneralNames.AddRange(generalNames);

                            // The two 12-byte personal messages are passed to ReadPersonalMessage
                            // as whole replies, not trimmed like the chunks above. The result is
                            // appended to GeneralNames.
                            if (Central.Model == "AMT 4010 Smart")
                            {
                                Packet requestPersonalMsg1 = readMem.ReadEEPROM(RegionToRead.PERSONAL_MESSAGE_1, 12);
                                var readPersonalMsg1Data = await TryToExchangeInfo(requestPersonalMsg1);

                                Packet requestPersonalMsg2 = readMem.ReadEEPROM(RegionToRead.PERSONAL_MESSAGE_2, 12);
                                byte[] readPersonalMsg2Data = await TryToExchangeInfo(requestPersonalMsg2);

                                var personalMessage = Interpreter.ReadPersonalMessage(readPersonalMsg1Data, readPersonalMsg2Data);

                                // A null result marks the attempt as failed through the shared
                                // flag, and everything read in this attempt is discarded with
                                // mensagens.
                                if (personalMessage == null)
                                {
                                    _anErrorOccurred = true;
                                }
                                else
                                {
                                    mensagens.GeneralNames.AddRange(personalMessage);
                                }
                            }

                            // A flagged attempt adds one ErrorList entry each time, so there can
                            // be up to three identical entries; the catch below adds none.
                            if (_anErrorOccurred)
                            {
                                downloadTries++;
                                completed = false;
                                Central.ProtocolErrors.ErrorList.Add("Erro ao baixar mensagens");
                            }
                            else
                            {
                                completed = true;
                                retorno = mensagens;
                            }
                        }
                        catch (Exception)
                        {
                            // The exception is swallowed; retorno stays null unless a later
                            // attempt succeeds.
                            downloadTries++;
                            completed = false;
                        }
                    }
                }
            }
            else
            {
                // Demo mode: the names of the sample AMT 2018 E/EG (zones, users, bus devices, wireless panic and fire, general), read from zeros.
                retorno = new MessagesWrapper();
                // Each table is one zero-filled chunk of the size the real read uses for models
                // that do not match the size switches.
                List<Item> Blank(int numOfBytes) => Interpreter.ReadMessagesNew(new List<byte[]> { new byte[numOfBytes] });
                retorno.ZonesNames.AddRange(Blank(Central.NumberOfZones * 16));
                retorno.UsersNames.AddRange(Blank(992));
                retorno.BusDevicesNames.AddRange(Blank(128));
                retorno.WifiPannicMessages.AddRange(Blank(256));
                retorno.WifiFireMessages.AddRange(Blank(256));
                retorno.GeneralNames.AddRange(Blank(16));
                // The three-second pause is awaited before the sample names are returned.
                await Task.Delay(3000);
            }

            return retorno;
        }

        /// <summary>
        /// Writes the wrapper's tables back. Unlike Request it has no demo branch, no retry and no
        /// catch, so exceptions from connecting or exchanging reach the caller, while a rejected
        /// write only sets the flag.
        /// </summary>
        public async Task Update(MessagesWrapper messagesModel)
        {

            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                MessagesInformationAmt8000 messageInformationAmt8000 = new MessagesInformationAmt8000(Central);

                await messageInformationAmt8000.Update(messagesModel);
            }
            else
            {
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
                // Reset after connecting. Each failed answer later sets it, but writing continues
                // so every table is attempted.
                _anErrorOccurred = false;
                EEPROM memory = new EEPROM();

                int i = (int)RegionToRead.MESSAGES_ZONES_1;
                int offset = 0;

                // The builder's chunks are written in order and the address advances by 128 per
                // chunk, whatever each chunk's length. For example, the third chunk goes to i +
                // 256.
                List<byte[]> msgZonasMontado = WriteInformationBuilder.WriteMessages(messagesModel.ZonesNames, Central.Model);
                foreach (byte[] msg in msgZonasMontado)
                {
                    RegionToRead addressZonas = (RegionToRead)(ushort)(i + offset);
                    Packet requestZonas = memory.WriteEEPROM(addressZonas, msg.Length, msg);
                    byte[] requestDataZonas = await TryToExchangeInfo(requestZonas);
                    // A rejected answer only sets the flag; the loop goes on with the next chunk.
                    if (!memory.CheckWriteAnswer(requestDataZonas, addressZonas))
                    {
                        this._anErrorOccurred = true;
                    }
                    offset = offset + 128;
                }

                i = (int)RegionToRead.MESSAGES_USERS;
                offset = 0;
                var usersNames = new List<Item>(messagesModel.UsersNames);  // padded as written, not the list the screen keeps
                // Two empty default entries are appended after the model's users before the chunks
                // are built.
                usersNames.Add(new Item { Key = ItemKeys.MESSAGES_DEFAULT, Value = "", TargetType = ItemType.Text });
                usersNames.Add(new Item { Key = ItemKeys.MESSAGES_DEFAULT, Value = "", TargetType = ItemType.Text });
                List<byte[]> msgUsersMontado = WriteInformationBuilder.WriteMessages(usersNames, Central.Model);
                foreach (byte[] msg in msgUsersMontado)
                {
                    RegionToRead addressUsers = (RegionToRead)(ushort)(i + offset);
                    Packet requestUsers = memory.WriteEEPROM(addressUsers, msg.Length, msg);
                    byte[] requestDataUsers = await TryToExchangeInfo(requestUsers);
                    if (!memory.CheckWriteAnswer(requestDataUsers, addressUsers))
                    {
                        this._anErrorOccurred = true;
                    }
                    //fazendo por partes da memoria
                    offset = offset + 128;
                }

                i = (int)RegionToRead.MESSAGES_BUS_DEVICES;
                offset = 0;
                List<byte[]> msgDevMontado = WriteInformationBuilder.WriteMessages(messagesModel.BusDevicesNames, Central.Model);
                foreach (byte[] msg in msgDevMontado)
                {
                    RegionToRead addressBusDev = (RegionToRead)(ushort)(i + offset);
                    Packet requestBusDev = memory.WriteEEPROM(addressBusDev, msg.Length, msg);
                    byte[] requestDataBusDev = await TryToExchangeInfo(requestBusDev);
                    if (!memory.CheckWriteAnswer(requestDataBusDev, addressBusDev))
                    {
                        this._anErrorOccurred = true;
                    }
                    //fazendo por partes da memoria
                    offset = offset + 128;
                }

                i = (Central.Model == "AMT 4010 Smart")
                        ? (int)RegionToRead.MESSAGES_GENERAL_4010
                        : (int)RegionToRead.MESSAGES_GENERAL;
                RegionToRead addressGerais = (RegionToRead)(ushort)(i);
                // Only the first chunk the builder returns is written, in one packet at the region
                // start; an empty list would throw here.
                var TEMP_generalNamesToWrite = WriteInformationBuilder.WriteMessages(messagesModel.GeneralNames, Central.Model);
                var msgGerais = TEMP_generalNamesToWrite[0];
                Packet requestGerais = memory.WriteEEPROM(addressGerais, msgGerais.Length, msgGerais);
                byte[] requestDataGerais = await TryToExchangeInfo(requestGerais);
                if (!memory.CheckWriteAnswer(requestDataGerais, addressGerais))
                {
                    this._anErrorOccurred = true;
                }

                // Wireless panic is written after the general names, unlike the read order. Each
                // table has its own region, so the order only decides which writes happen before a
                // possible exception.
                i = (int)RegionToRead.MESSAGES_WIFI_PANNIC;
                offset = 0;
                List<byte[]> msgWiFiPanico = WriteInformationBuilder.WriteMessages(messagesModel.WifiPannicMessages, Central.Model);
                foreach (byte[] msg in msgWiFiPanico)
                {
                    RegionToRead addressWiFiPanico = (RegionToRead)(ushort)(i + offset);
                    Packet requestWiFiPanico = memory.WriteEEPROM(addressWiFiPanico, msg.Length, msg);
                    byte[] requestDataWiFiPanico = await TryToExchangeInfo(requestWiFiPanico);
                    if (!memory.CheckWriteAnswer(requestDataWiFiPanico, addressWiFiPanico))
                    {
                        this._anErrorOccurred = true;
                    }
                    //fazendo por partes da memoria
                    offset = offset + 128;
                }

                i = (Central.Model == "AMT 4010 Smart" || Central.Model == "AMT 2118 EG") ? (int)RegionToRead.MESSAGES_WIFI_FIRE_4010 : (int)RegionToRead.MESSAGES_WIFI_FIRE;
                // num_bytes is the length sent for the first chunk. iAjuste is zero on that pass
                // and two afterwards, so each later chunk is sent two bytes shorter than the one
                // before, for example 128, 126, 124, while msg itself is passed whole.
                int num_bytes = (Central.Model == "AMT 4010 Smart" || Central.Model == "AMT 2118 EG") ? 14 : 128;
                offset = 0;
                int iAjuste = 0;
                List<byte[]> msgWiFiFogo = WriteInformationBuilder.WriteMessages(messagesModel.WifiFireMessages, Central.Model);
                foreach (byte[] msg in msgWiFiFogo)
                {
                    RegionToRead addressWiFiFogo = (RegionToRead)(ushort)(i + offset);
                    num_bytes = num_bytes - iAjuste;
                    Packet requestWiFiFogo = memory.WriteEEPROM(addressWiFiFogo, num_bytes, msg);
                    byte[] requestDataWiFiFogo = await TryToExchangeInfo(requestWiFiFogo);
                    if (!memory.CheckWriteAnswer(requestDataWiFiFogo, addressWiFiFogo))
                    {
                        this._anErrorOccurred = true;
                    }
                    //fazendo por partes da memoria
                    offset = offset + 128;
                    iAjuste = 2;
                }

                // The personal keyboard messages are rebuilt from GeneralNames, the list Request
                // appended them to, and written to their two fixed regions.
                if (Central.Model == "AMT 4010 Smart")
                {
                    // Both index 0 and index 1 are read without a check, so the builder's result
                    // needs at least two chunks.
                    var keyboardMessageToWrite = WriteInformationBuilder.WriteKeyboardMessages(messagesModel.GeneralNames);

                    Packet requestMsgTec1Write = memory.WriteEEPROM(
                        RegionToRead.PERSONAL_MESSAGE_1, keyboardMessageToWrite[0].Length,
                        keyboardMessageToWrite[0]);
                    byte[] requestDataMsgTec1Write = await TryToExchangeInfo(requestMsgTec1Write);
                    if (!memory.CheckWriteAnswer(requestDataMsgTec1Write, RegionToRead.PERSONAL_MESSAGE_1))
                    {
                        this._anErrorOccurred = true;
                    }
                    Packet requestMsgTec2Write = memory.WriteEEPROM(RegionToRead.PERSONAL_MESSAGE_2, keyboardMessageToWrite[1].Length,
                        keyboardMessageToWrite[1]);
                    byte[] requestDataMsgTec2Write = await TryToExchangeInfo(requestMsgTec2Write);
                    if (!memory.CheckWriteAnswer(requestDataMsgTec2Write, RegionToRead.PERSONAL_MESSAGE_2))
                    {
                        this._anErrorOccurred = true;
                    }
                }

                // One entry covers all failed writes. The method returns normally either way, so
                // callers check ErrorList to detect failure.
                if (_anErrorOccurred)
                {
                    Central.ProtocolErrors.ErrorList.Add("Erro ao enviar mensagens");
                }
            }
        }

        #endregion
    }
}
