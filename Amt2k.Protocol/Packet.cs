/*
 * Builds the byte frames sent to the panel in two formats and keeps each part alongside the
 * finished FullPacket. The classic format is [length, command, count, data…, 2 CRC bytes,
 * checksum]. Its CRC covers the count and data, and the checksum covers everything before it. The
 * AMT8000 format is an 8-byte header with big-endian length and command fields, then the data and
 * a checksum. An AMT8000 frame can also be wrapped as the data of a classic CMD_IP_COMMUNICATION
 * frame, without a CRC.
 */
using System;

namespace Amt2k.Protocol
{
    public class Packet
    {
        #region Properties

        public Byte[] Header { get; set; }
        public Byte[] Data { get; set; }
        public Byte[] CRC { get; set; }
        public Byte[] CheckSum { get; set; }
        public Byte[] FullPacket { get; set; }

        #endregion

        #region Constructor

        public Packet(CommandTypes cmd, byte[] data)
        {
            _myCRC = new Crc();
            _myChecksum = new Checksum();

            Header = new Byte[2];
            Header[1] = (Byte)cmd;

            CRC = new Byte[2];
            CheckSum = new Byte[1];

            Data = new Byte[1 + data.Length];

            // Length plus byte count...(the actual length of data)
            Data[0] = Convert.ToByte(data.Length);
            Array.Copy(data, 0, Data, 1, data.Length);

            CRC = _myCRC.ComputeChecksumBytes(Data);

            // Counts every byte after itself except the checksum: command, Data and CRC. For 4
            // data bytes, Data is 5 bytes, Header[0] is 8 and FullPacket is 10 bytes.
            // Convert.ToByte throws OverflowException once this exceeds 255, that is, for data
            // longer than 251 bytes.
            Header[0] = Convert.ToByte(1 + Data.Length + CRC.Length);

            var temp = new Byte[Data.Length + Header.Length + CRC.Length];
            Array.Copy(Header, 0, temp, 0, Header.Length);
            Array.Copy(Data, 0, temp, Header.Length, Data.Length);
            Array.Copy(CRC, 0, temp, Header.Length + Data.Length, CRC.Length);

            CheckSum[0] = _myChecksum.Calculate(temp);

            FullPacket = new Byte[Data.Length + Header.Length + CRC.Length + CheckSum.Length];
            Array.Copy(temp, 0, FullPacket, 0, temp.Length);
            Array.Copy(CheckSum, 0, FullPacket, Header.Length + Data.Length + CRC.Length, CheckSum.Length);
        }

        public Packet(CommandTypesAmt8000 cmd, byte[] data, bool isRemoteConnection)
        {
            _myChecksum = new Checksum();

            Header = new Byte[8];
            Header[0] = 0x00;
            Header[1] = 0x00;
            Header[2] = 0x00;
            Header[3] = 0xF1;

            // The length field is the payload plus 2, high byte first. For 3 data bytes, bytes 4–5
            // are 0x00, 0x05 and the frame is 12 bytes. The explicit casts keep only the low 16
            // bits of length and command.
            int length = data.Length + 2;
            Header[4] = (Byte)(length >> 8);
            Header[5] = (Byte)(length);
            Header[6] = (Byte)(((int)cmd >> 8));
            Header[7] =(Byte)(cmd);

            Data = new Byte[data.Length];
            Array.Copy(data, 0, Data, 0, data.Length);

            var temp = new Byte[Header.Length + data.Length];
            Array.Copy(Header, 0, temp, 0, Header.Length);
            Array.Copy(data, 0, temp, Header.Length, data.Length);

            CheckSum = new Byte[1];
            CheckSum[0] = _myChecksum.Calculate(temp);

            FullPacket = new Byte[Header.Length + data.Length + CheckSum.Length];
            Array.Copy(temp, 0, FullPacket, 0, temp.Length);
            FullPacket[FullPacket.Length - 1] = CheckSum[0];

            // Wraps the finished AMT8000 frame as the Data of a classic frame with header [1 +
            // frame length, CMD_IP_COMMUNICATION] and a new checksum but no CRC, so CRC stays null
            // on this path. A 12-byte frame becomes 15 bytes with byte 0 = 13, which is why
            // readers of wrapped answers look two bytes further in.
            if (isRemoteConnection)
            {
                data = new Byte[FullPacket.Length];
                Array.Copy(FullPacket, data, FullPacket.Length);

                _myChecksum = new Checksum();
                Header = new Byte[2];
                Header[1] = (byte)CommandTypes.CMD_IP_COMMUNICATION;
                CheckSum = new Byte[1];

                Data = new Byte[data.Length];
                Array.Copy(data, 0, Data, 0, data.Length);

                Header[0] = Convert.ToByte(1 + Data.Length);

                var temp2 = new Byte[Data.Length + Header.Length];
                Array.Copy(Header, 0, temp2, 0, Header.Length);
                Array.Copy(Data, 0, temp2, Header.Length, Data.Length);

                CheckSum[0] = _myChecksum.Calculate(temp2);

                FullPacket = new Byte[Data.Length + Header.Length + CheckSum.Length];
                Array.Copy(temp2, 0, FullPacket, 0, temp2.Length);
                Array.Copy(CheckSum, 0, FullPacket, Header.Length + Data.Length, CheckSum.Length);
            }
        }

        #endregion

        #region Private members

        private ICrc _myCRC;
        private IChecksum _myChecksum;

        #endregion
    }
}
