/*
 * Sends framed packets over a TCP client stream, reads answers into fixed 255-byte buffers, then
 * validates and interprets them. CheckPacket looks at the leading bytes to choose a check: the
 * classic checksum (plus a CRC for wrapped frames) or the AMT8000 checksum. Translate and
 * TranslateAmt8000 then read the status bytes of an accepted answer for the command that was sent.
 * Receive keeps an unfinished read between calls, so a read that timed out is resumed rather than
 * duplicated. ReceiveRemote, ReceiveCloud and ReceiveRemoteUpdate each use their own timeout and
 * validation. Failures are logged to Debug and reported as false or null instead of thrown.
 */
using System;
using Sockets.Plugin;
using Sockets.Plugin.Abstractions;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics;

namespace Amt2k.Protocol
{
    public class Command : IProtocolCommand
    {

        /// <summary>
        /// Size of every answer buffer and of each single read, so Receive, ReceiveRemote and
        /// ReceiveCloud cut longer answers at 255 bytes.
        /// </summary>
        private int _maxBufferLength = 0xFF;
        private ICrc _crc;
        private IChecksum _checksum;

        /// <summary>
        /// Milliseconds (45 s) that Receive and ReceiveRemoteUpdate wait before giving up with
        /// null.
        /// </summary>
        private int _timeoutRead = 45000;

        /// <summary>
        /// Holds a read started by Receive that has not been consumed yet, together with the buffer
        /// it fills and the stream it reads. With these, a later Receive call can pick up a read
        /// that outlived an earlier timeout.
        /// </summary>
        private Task<int> _pendingReceive;
        private Byte[] _pendingAnswer;
        private System.IO.Stream _pendingStream;

        private ITcpSocketClient _client;

        /// <summary>
        /// Creates the CRC and checksum helpers here, but fetches the client's stream anew on each
        /// call rather than caching it.
        /// </summary>
        public Command(ITcpSocketClient client)
        {
            _crc = new Crc();
            _checksum = new Checksum();
            _client = client;
        }

        /// <summary>
        /// Writes the whole packet and flushes. Any exception, including one from GetStream, is
        /// logged and reported as false rather than thrown.
        /// </summary>
        public async Task<Boolean> Send(Byte[] fullPacket)
        {
            var sent = false;

            try
            {
                var stream = _client.GetStream();
                await stream.WriteAsync(fullPacket, 0, fullPacket.Length);
                stream.Flush();

                sent = true;
            }
            catch (Exception exception)
            {
                Debug.WriteLine(exception.ToString());
                return false;
            }

            return sent;
        }

        public async Task<Byte[]> Receive()
        {
            var answer = new Byte[_maxBufferLength];
            try
            {
                var stream = _client.GetStream();
                int ReciveCount = 0;


                // Starts a new read only when none is pending or the client now hands out a
                // different stream. Otherwise the read left from a timed-out call is awaited
                // again, so no second read competes for the same incoming bytes.
                if (_pendingReceive == null || _pendingStream != stream)
                {
                    _pendingStream = stream;
                    _pendingAnswer = answer;
                    _pendingReceive = stream.ReadAsync(answer, 0, _maxBufferLength);
                }
                // The answer must come from the buffer the pending read fills; the fresh buffer
                // allocated above is dropped when a read is resumed.
                answer = _pendingAnswer;
                var receiveTask = _pendingReceive;


                // On timeout the pending read stays recorded, so the next Receive awaits it
                // instead of losing the bytes it will deliver.
                if (await Task.WhenAny(receiveTask, Task.Delay(_timeoutRead)) != receiveTask)
                {
                    //PARA TIMEOUT
                    return null;
                }
                // Cleared before awaiting so that even a faulted read is not reused; its exception
                // then reaches the catch and yields null.
                _pendingReceive = null;
                ReciveCount = await receiveTask;
                stream.Flush();

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return null;
            }

            // Validates and returns the full 255-byte buffer whatever the read count, with zeros
            // after the frame. CheckPacket finds the frame end from byte 0 or from bytes 4–5.
            if (!CheckPacket(answer))
                return null;

            // Maybe we should return only "ReadCount"..., you know..the received size.:P
            return answer;
        }

        //Receive Packet from remote connection
        public async Task<Byte[]> ReceiveRemote()
        {
            Byte[] answer = new byte[_maxBufferLength];
            try
            {
                using (CancellationTokenSource t = new CancellationTokenSource())
                {
                    // Reads once with a 5 s cancellation, and a cancellation or error is only
                    // logged, so the buffer is still checked. An all-zero buffer then fails: byte
                    // 0 gives length 0, the expected checksum is byte 1 (0), and the checksum
                    // computed over [0] is 0xFF, so the result is null.
                    t.CancelAfter(5000);
                    var stream = _client.GetStream();
                    await stream.ReadAsync(answer, 0, _maxBufferLength, t.Token);
                    stream.Flush();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            if (!CheckSumPacketCheck(answer))
                return null;

            return answer;
        }

        public async Task<Byte[]> ReceiveCloud()
        {
            Byte[] answer = new byte[_maxBufferLength];
            CancellationTokenSource c;
            try
            {
                // Same 5 s single read as ReceiveRemote but with no validation, so after a timeout
                // or error the zero-filled buffer is returned, never null.
                using (c = new CancellationTokenSource())
                {
                    c.CancelAfter(5000);
                    var stream = _client.GetStream();
                    await stream.ReadAsync(answer, 0, _maxBufferLength, c.Token);
                    stream.Flush();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            // Maybe we should return only "ReadCount"..., you know..the received size.:P
            return answer;
        }
        /// <summary>
        /// Runs on a thread-pool task and accepts only answers whose byte 1 is
        /// CMD_IP_COMMUNICATION. Any other answer, and any command not listed, yields false.
        /// </summary>
        public async Task<Boolean> Translate(CommandTypes commandType, Byte[] answer, Errors _protocolErrors)
        {
            return await Task<Boolean>.Factory.StartNew(() =>
            {
                var ret = false;
                //caso a resposta seja de uma conexão remota
                if (answer[1] == (byte)CommandTypes.CMD_IP_COMMUNICATION)
                {
                    switch (commandType)
                    {
                        case CommandTypes.CMD_LOCAL_REFRESH:
                            ret = (answer[3] == (byte)CommandTypes.CMD_LOCAL_REFRESH_ANSWER);
                            break;

                        case CommandTypes.CMD_LOCAL_IDENTIFY:
                            // Only 0x50 counts as success. 0x53 also records an error message,
                            // while the other listed codes and unknown codes just return false.
                            switch (answer[3])
                            {
                                case (0x43): // No acess partition
                                    break;
                                case (0x56): // Cannot init comm
                                    break;
                                case (0x50):
                                    ret = true; // Password OK
                                    break;
                                case (0x53): // Password Error
                                    _protocolErrors.ErrorList.Add("Senha inválida!");
                                    break;
                            }
                            break;

                        case CommandTypes.CMD_LOCAL_HANG_UP:
                            ret = (answer[2] == 0x02) && (answer[3] == (byte)CommandTypes.CMD_LOCAL_HANG_UP_ANSWER) && (answer[4] == 0x48);
                            break;

                        default: break;
                    }
                }

                return ret;
            });
        }

        /// <summary>
        /// Reads the result of an AMT8000 command, whose bare frame has an 8-byte header. When the
        /// answer arrives wrapped in a CMD_IP_COMMUNICATION frame, the code reads each field two
        /// bytes later, so index 8 becomes 10 and index 7 becomes 9.
        /// </summary>
        public async Task<Boolean> TranslateAmt8000(CommandTypesAmt8000 commandType, Byte[] answer, Errors _protocolErrors)
        {
            return await Task<Boolean>.Factory.StartNew(() =>
            {
                var ret = false;
                switch (commandType)
                {
                    case CommandTypesAmt8000.CMD_LOCAL_REFRESH:
                        ret = (answer[3] == (byte)CommandTypesAmt8000.CMD_LOCAL_REFRESH_ANSWER_AMT_8000);
                        break;

                    case CommandTypesAmt8000.CMD_AUTENTICA_CONEXAO_REMOTA:
                        byte resposta = answer[8];
                        if (answer[1] == (byte)CommandTypes.CMD_IP_COMMUNICATION)
                        {
                            resposta = answer[10];
                        }

                        // 0x00 means authenticated, and 0x01 and 0x04 add their messages to the
                        // error list. Any other value returns false without a message.
                        switch (resposta)
                        {
                            case 0x00:
                                ret = true;
                                break;

                            case 0x01:
                                _protocolErrors.ErrorList.Add("Senha inválida!");
                                break;

                            case 0x04:
                                _protocolErrors.ErrorList.Add("Usuário sem permissão!");
                                break;
                        }
                        break;

                    case CommandTypesAmt8000.CMD_DESCONECTAR_DISPOSITIVO_REMOTO:
                        byte retorno = answer[7];
                        if (answer[1] == (byte)CommandTypes.CMD_IP_COMMUNICATION)
                        {
                            retorno = answer[9];
                        }

                        // Disconnect and keep-alive both succeed only when the byte at offset 7 (9
                        // when wrapped) is 0xFE.
                        if (retorno == 0xFE)
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                        break;

                    case CommandTypesAmt8000.CMD_KEEP_ALIVE:
                        byte retornoss = answer[7];
                        if (answer[1] == (byte)CommandTypes.CMD_IP_COMMUNICATION)
                        {
                            retornoss = answer[9];
                        }

                        if (retornoss == 0xFE)
                        {
                            ret = true;
                        }
                        break;
                }

                return ret;
            });
        }

        /// <summary>
        /// Checks a received buffer in two stages. Frames whose byte 0 is zero or whose byte 1 is
        /// 0xF1 are treated as AMT8000 and go to CheckSumPacketCheckAmt8000. All others go to
        /// CheckSumPacketCheck, where byte 0 counts the bytes after it up to the CRC.
        /// </summary>
        public Boolean CheckPacket(byte[] packet)
        {
            short length = Convert.ToInt16(packet[0]);

            byte[] CRCpacket = packet;
            Array.Resize(ref CRCpacket, length + 1);

            if (packet[0] != 0 && packet[1] != 0xF1)
            {
                //checksum check
                if (!CheckSumPacketCheck(packet))
                    return false;
            }
            else
            {
                if (!CheckSumPacketCheckAmt8000(packet))
                    return false;
            }

            // The condition reduces to byte 0 non-zero, byte 1 equal to 0xE7 and byte 2 non-zero.
            // Only those frames also get a CRC check; the others pass once the checksum matches.
            if (packet[1] != 0xC4 && packet[0] != 0 && packet[1] != 0xF1 && packet[1] == 0xE7 && packet[2] != 0x00)
            {
                // Guards the indexing below: the CRC sits in bytes length-1 and length, and both
                // must lie inside the buffer.
                if (length < 3 || length >= packet.Length)
                    return false;

                byte[] packetcrc = new byte[] { packet[length - 1], packet[length] };
                // Reverse, cut, reverse, cut leaves bytes 2 through length-2, which is the payload
                // without the two header bytes and the two CRC bytes. For a 10-byte frame with
                // byte 0 = 8, the CRC is read from bytes 7 and 8 and computed over bytes 2 to 6.
                Array.Reverse(CRCpacket);
                Array.Resize(ref CRCpacket, length - 1);
                Array.Reverse(CRCpacket);
                Array.Resize(ref CRCpacket, length - 3);
                byte[] crcCalculado = _crc.ComputeChecksumBytes(CRCpacket);

                if (crcCalculado[0] != packetcrc[0] || crcCalculado[1] != packetcrc[1])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Classic frame check: byte 0 gives length L, and the checksum at index L+1 covers bytes 0
        /// to L. A 10-byte frame with byte 0 = 8 has its checksum at index 9, computed over bytes
        /// 0–8. Array.Resize replaces only the local reference, so the caller's buffer keeps its
        /// size. An index past the end is caught and reported as false.
        /// </summary>
        public Boolean CheckSumPacketCheck(byte[] packet)
        {
            try
            {
                short length = Convert.ToInt16(packet[0]);
                byte packetCheckSum = packet[length + 1];
                byte[] CRCpacket = packet;
                Array.Resize(ref CRCpacket, length + 1);


                if (_checksum.Calculate(CRCpacket) != packetCheckSum)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Boolean CheckSumPacketCheckAmt8000(byte[] packet)
        {
            try
            {
                // Bytes 4 and 5 hold the payload length plus 2, high byte first (on a
                // little-endian host, which BitConverter follows). Adding 6 gives the checksum
                // index, that is 8 header bytes plus the payload. For a 3-byte payload, bytes 4–5
                // are 00 05, so the checksum is at index 11 and covers bytes 0–10. A field above
                // 0x7FFF reads as negative and ends in the catch as false.
                int length = System.BitConverter.ToInt16(new byte[] { packet[5], packet[4] }, 0) + 6;
                byte packetCheckSum = packet[length];
                byte[] CRCpacket = packet;
                Array.Resize(ref CRCpacket, length);

                if (_checksum.Calculate(CRCpacket) != packetCheckSum)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Treats the whole buffer as one frame whose last byte is the checksum of all the bytes
        /// before it. An empty buffer makes the index −1 and returns false via the catch.
        /// </summary>
        public Boolean CheckSumPacketCheckRemoteUpdate(byte[] packet)
        {
            try
            {
                int length = packet.Length - 1;
                byte packetCheckSum = packet[length];
                byte[] CRCpacket = packet;
                Array.Resize(ref CRCpacket, length);

                if (_checksum.Calculate(CRCpacket) != packetCheckSum)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //Especial translate for remote update
        public async Task<Byte[]> ReceiveRemoteUpdate(Int32 size)
        {
            var answer = new Byte[size];
            try
            {
                var stream = _client.GetStream();
                //Task timeout read
                int ReciveCount = 0;
                // Keeps reading until size bytes arrive or the stream reports end with a 0-byte
                // read. The whole loop shares the 45 s timeout, after which the method returns
                // null.
                var receiveTask = Task.Run(async () =>
                {
                    while (ReciveCount < size)
                    {
                        int read = await stream.ReadAsync(answer, ReciveCount, size - ReciveCount);
                        if (read == 0)
                            break;
                        ReciveCount += read;
                    }
                });
                if (await Task.WhenAny(receiveTask, Task.Delay(_timeoutRead)) != receiveTask)
                {
                    //PARA TIMEOUT
                    return null;
                }
                stream.Flush();

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return null;
            }

            // If the stream ended early, the unread tail stays zero and is included in the
            // checksum.
            if (!CheckSumPacketCheckRemoteUpdate(answer))
                return null;

            // Maybe we should return only "ReadCount"..., you know..the received size.:P
            return answer;
        }

        public bool UnnamedFunction()
        {
            return false;
        }
    }
}
