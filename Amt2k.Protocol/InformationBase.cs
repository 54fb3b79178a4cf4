/*
 * Wraps a central connection with the decoders and write builder a caller needs, and runs one
 * request/answer exchange at a time with retries. TryToExchangeInfo sends a packet and waits for
 * an answer, making up to three attempts. It records a protocol error when sending or receiving
 * never succeeds, and trims cloud-format answers before returning them. A static busy flag is
 * shared by all instances, so a call made while any exchange is running gets null at once without
 * sending.
 */
using System;
using Sockets.Plugin;
using Sockets.Plugin.Abstractions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Amt2k.Protocol
{
    public class InformationBase
    {
        public ICentralInformation Central { get { return _central; } }
        public IInterpreterInformation Interpreter { get { return _interpreter; } }
        public IInterpreterInformationAmt8000 InterpreterAmt8000 { get { return _interpreterAmt8000; } }
        public IWriteInformationBuilder WriteInformationBuilder { get { return _writeBuilder; } }
        private ICentralInformation _central;
        private IInterpreterInformation _interpreter;
        private IInterpreterInformationAmt8000 _interpreterAmt8000;
        private IWriteInformationBuilder _writeBuilder;
        public Errors _errors;
        public bool _anErrorOccurred;

        /// <summary>
        /// Static, so it allows one exchange at a time across every instance. Each return inside
        /// the busy branch resets it.
        /// </summary>
        private static bool isBusy = false;

        public InformationBase(ICentralInformation central)
        {
            _central = central;
            _interpreter = new InterpreterInformation();
            _interpreterAmt8000 = new InterpreterInformationAmt8000();
            _writeBuilder = new WriteInformationBuilder();
            _errors = new Errors();
        }

        // Demo mode: the sample panel's answer of that many data bytes, all zero (by default to an EEPROM read), as the readers take it.
        public static byte[] SampleAnswer(int length, CommandTypes command = CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER)
        {
            // Four bytes before the data and two after, so length 10 gives a 16-byte array in
            // which only bytes 1 and 3 are set.
            var answer = new byte[4 + length + 2];
            answer[1] = (byte)CommandTypes.CMD_IP_COMMUNICATION;
            answer[3] = (byte)command;
            return answer;
        }

        public async Task<byte[]> TryToExchangeInfo(Packet packet)
        {
            if (!isBusy)
            {
                isBusy = true;

                byte[] receivedData = null;
                int numberOfTries = 1;
                bool sendTry = false;

                // Makes up to three attempts (tries 1–3). A receive is attempted only after a
                // successful send, and the loop stops as soon as data arrives.
                while (receivedData == null && numberOfTries < 4)
                {
                    sendTry = await Central.SendAsync(packet);
                    if (sendTry)
                    {
                        receivedData = await Central.ReceiveAsync();
                    }
                    numberOfTries++;
                }

                // numberOfTries reaches 4 only when all three attempts ran without data. sendTry
                // then reflects just the last attempt, so this branch depends on whether that
                // final send succeeded.
                if (!sendTry && numberOfTries == 4) // Not sent. Exit.
                {
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[2]);

                    isBusy = false;
                    return null;
                }

                if (receivedData == null && numberOfTries == 4) // Not received. Exit.
                {
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[3]);

                    isBusy = false;
                    return null;
                }

                // Special case for cloud. Has an additional 0 byte in the packet.
                // So: [Cloud][Normal pakcet 0xE7] => Packet without the 0 byte to be like a normal 0xE7 packet.
                if ((receivedData[1] == (byte)CommandTypes.CMD_IP_COMMUNICATION) && (receivedData[2] == 0x00))
                {
                    // Copies Length−3 bytes starting at index 2, so the result starts with the
                    // zero byte and leaves out bytes 0–1 and the last byte. A 255-byte answer
                    // becomes 252 bytes.
                    byte[] id = new byte[receivedData.Length - 3];
                    // Send EVERYTHING after cmd byte E7 + 0 byte
                    Array.Copy(receivedData, 2, id, 0, id.Length);

                    receivedData = id;
                }

                isBusy = false;
                return receivedData;
            }
            // Returned when another exchange holds the busy flag. Unlike the failure paths above,
            // no error is recorded.
            return null;
        }
    }
}
