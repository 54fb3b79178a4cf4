using System;
using System.Linq;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Wire layout is [length][command][data...][checksum]. For 3 data bytes the length byte is 4
    /// and the packet is 6 bytes long.
    /// </summary>
    public class IpReceptorPacket
    {
        #region Properties

        /// <summary>
        /// Packet header.
        /// </summary>
        public byte[] Header { get; set; }

        /// <summary>
        /// Packet content. 
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Checksum for validation of packet integrity. 
        /// </summary>
        public byte[] CheckSum { get; set; }

        /// <summary>
        /// Final packet with all the above elemnts.
        /// Construction Order HEADER -> DATA -> CHECKSUM -> PACKET
        /// </summary>
        public byte[] FullPacket { get; set; }
        #endregion

        private IChecksum _myChecksum;

        /// <summary>
        /// Builds the packet from a command and its data.
        /// </summary>
        public IpReceptorPacket(CommandTypes cmd, byte[] data)
        {
            // The checksum covers the length byte, the command byte and the data, but not itself.
            _myChecksum = new Checksum();

            this.Header = new byte[2];
            this.Header[1] = (byte)cmd;
            this.CheckSum = new byte[1];

            //Data.
            this.Data = new byte[data.Length];
            // A null data array throws here. More than 254 data bytes overflows the one-byte
            // length field, and Convert.ToByte throws.
            Array.Copy(data, 0, Data, 0, data.Length);

            //Length of packet header is the number of bytes read.
            this.Header[0] = Convert.ToByte(1 + Data.Length);

            //Calculate checksum for application data.
            byte[] appData = new byte[Data.Length + Header.Length];
            Array.Copy(Header, 0, appData, 0, Header.Length);
            Array.Copy(Data, 0, appData, Header.Length, Data.Length);

            CheckSum[0] = _myChecksum.Calculate(appData);

            //Packet construction: Header + Data + Checksum.
            this.FullPacket = new byte[Data.Length + Header.Length + CheckSum.Length];

            Array.Copy(appData, 0, FullPacket, 0, appData.Length);
            // The offset equals appData.Length, so the checksum is always the last byte.
            Array.Copy(CheckSum, 0, FullPacket, Header.Length + Data.Length, CheckSum.Length);
        }
    }
}
