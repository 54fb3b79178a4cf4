/*
 * Reads and writes a central's event-code table, choosing the route by Central.Model. One model
 * has no table: Request returns null and Update does nothing. A second model delegates to
 * EventCodesInformationAmt8000. All other models make up to three attempts to read 187 bytes from
 * EEPROM. Writes for those models do not use EEPROM.WriteEEPROM; they build a custom-codes packet
 * by hand and check the reply with a matching byte test. In fake mode Request interprets
 * SampleAnswer bytes instead. Failures are reported only through error-list entries.
 */
using System;
using Amt2k.Protocol.Models;
using System.Threading.Tasks;

namespace Amt2k.Protocol
{
    public class EventCodesInformation : InformationBase, IInformation<EventCodesWrapper>
    {
        public EventCodesInformation(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Returns null for the model without codes, and also when all three direct attempts fail.
        /// A null parse adds entry 15 and retries; an exception retries without adding an entry.
        /// </summary>
        public async Task<EventCodesWrapper> Request()
        {
            EventCodesWrapper retorno = null;
            if (!Central.IsFakeConnection)
            {
                if (Central.Model == "ANM 24 NET")
                {
                    // This model check sits inside the real-connection branch, so in fake mode
                    // this model still receives the sample table.
                    return null;
                }
                else if (Central.Model == "AMT 8000")
                {
                    EventCodesInformationAmt8000 eventInformation = new EventCodesInformationAmt8000(Central);
                    retorno = await eventInformation.Request();
                }
                else
                {
                    bool downloadSuccess = false;
                    int downloadTries = 0;
                    while (!downloadSuccess && downloadTries < 3)
                    {
                        try
                        {
                            if (!Central.IsConnected)
                            {
                                if (Central.IsRemoteConnection)
                                    await Central.ConnectAsyncRemote();
                                else
                                    await Central.ConnectAsync();
                            }

                            _anErrorOccurred = false;
                            var readMem = new EEPROM();
                            EventCodesWrapper eventCodesModel = new EventCodesWrapper();

                            // The 187-byte count matches the length of the sample passed to
                            // SampleAnswer in fake mode, so both paths give the interpreter input
                            // of the same size.
                            var packetToSend = readMem.ReadEEPROM(RegionToRead.EVENT_CODES, 187);
                            var recievedBytes = await TryToExchangeInfo(packetToSend);
                            // The assignment inside the condition both stores the parsed wrapper
                            // and tests it for null in a single step.
                            if ((eventCodesModel = Interpreter.ReadEventCodesWrapper(recievedBytes)) == null)
                                _anErrorOccurred = true;
                            if (_anErrorOccurred)
                            {
                                downloadTries++;
                                downloadSuccess = false;
                                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[15]);
                            }
                            else
                            {
                                downloadSuccess = true;
                                retorno = eventCodesModel;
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
                // Demo mode: the event codes of the sample AMT 2018 E/EG, read from zeros.
                retorno = Interpreter.ReadEventCodesWrapper(SampleAnswer(187));
                await Task.Delay(500);
            }

            return retorno;
        }

        /// <summary>
        /// For models other than the two named ones, Update makes one attempt with no catch, so
        /// exceptions from connecting or exchanging reach the caller. A rejected write is reported
        /// only through the error list.
        /// </summary>
        public async Task Update(EventCodesWrapper eventCodesWrapper)
        {
            if (Central.Model == "ANM 24 NET")
            {
                return;
            }
            else if (Central.Model == "AMT 8000")
            {
                EventCodesInformationAmt8000 eventInformation = new EventCodesInformationAmt8000(Central);
                await eventInformation.Update(eventCodesWrapper);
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
              
                var eventCodesService = this.WriteInformationBuilder.WriteEventCodesWrapper(eventCodesWrapper);
                // The payload length is passed separately and ends up as the single count byte in
                // the header.
                var packetToSend = BuildEventCodesPacket(eventCodesService, eventCodesService.Length);
                var acceptanceByte = await TryToExchangeInfo(packetToSend);
                if (!CheckEventCodesAnswer(acceptanceByte))
                    _anErrorOccurred = true;
                if (_anErrorOccurred)
                {
                    // The entry is looked up in the inherited _errors dictionary and appended to
                    // the central's error list.
                    Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[28]);
                }
            }
        }

        /// <summary>
        /// Lays out a four-byte header (command, region high byte, region low byte, payload count)
        /// followed by the payload, then wraps the result in an IP communication packet. For
        /// example, a 10-byte payload gives a 14-byte array with 10 at index 3. The count keeps
        /// only its low 8 bits, so 300 would be stored as 44. Null data returns null.
        /// </summary>
        private Packet BuildEventCodesPacket(byte[] data, int bytesNumber)
        {
            if (data != null)
            {
                // BitConverter follows the host byte order. On a little-endian host, index 0 is
                // the least significant byte, so indexes 1 and 0 give the high and low bytes of
                // the region's low 16 bits. Any higher bits of the region value are dropped.
                var conversion = BitConverter.GetBytes((uint)RegionToRead.EVENT_CODES); //1700 hexadecimal 0x17 0x00 -- EventCodes
                var highByte = conversion[1]; //0x17
                var lowByte = conversion[0]; //0x00
                Byte[] header = new Byte[] { (byte)CommandTypes.CMD_LOCAL_WRITE_CUSTOM_CODES, highByte, lowByte, (byte)bytesNumber };
                byte[] eventCodesInformation = new Byte[data.Length + header.Length];
                //Duplicando os dados recebidos e convertendo para um novo array
                Array.Copy(header, 0, eventCodesInformation, 0, header.Length);
                Array.Copy(data, 0, eventCodesInformation, header.Length, data.Length);

                var informationPacket = new Packet(CommandTypes.CMD_IP_COMMUNICATION, eventCodesInformation);
                return informationPacket;
            }

            return null;
        }

        /// <summary>
        /// Accepts the reply only when byte 3 is the custom-codes write answer and bytes 4 and 5
        /// echo the region's high and low bytes in the order the header sent them. The array must
        /// have at least six bytes: a shorter one throws IndexOutOfRangeException, null throws
        /// NullReferenceException, and either reaches Update's caller.
        /// </summary>
        private bool CheckEventCodesAnswer(byte[] data)
        {
            var conversion = BitConverter.GetBytes((uint)RegionToRead.EVENT_CODES); //1700 hexadecimal 0x17 0x00
            var highByte = conversion[1]; //0x17
            var lowByte = conversion[0]; //0x00

            // The answer offsets start at 3, so the first three bytes of the reply are not
            // inspected here.
            if (data[3] == (byte)CommandTypes.CMD_LOCAL_WRITE_CUSTOM_CODES_ANSWER && data[4] == highByte && data[5] == lowByte)
                return true; //-- ACK

            return false;
        }
    }
}
