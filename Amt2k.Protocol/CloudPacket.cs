using System;
using System.Globalization;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Cloud Packet Description and Building using MAC and Checksum
    /// </summary>
    public class CloudPacket
    {
        private IChecksum _myChecksum;

        /// <summary>
        /// Header
        /// </summary>
        public byte[] Header { get; set; }
        /// <summary>
        /// Data
        /// </summary>
        public byte[] Data { get; set; }
        /// <summary>
        /// Checksum
        /// </summary>
        public byte[] CheckSum { get; set; }

       /// <summary>
       /// Full Packet With Header, Data and Checksum
       /// </summary>
        public byte[] FullPacket { get; set; }
        /// <summary>
        /// Initalizes Cloud Packet class
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="data">Data</param>
        public CloudPacket(CommandTypes cmd, byte[] data)
        {
            _myChecksum = new Checksum();
            Header = new byte[2];
            Header[1] = (byte)cmd;
            CheckSum = new byte[1];
            Data = new byte[data.Length];
            Array.Copy(data, 0, Data, 0, data.Length);
            // Length byte counts the command byte plus the data, not itself or the checksum; 3
            // data bytes give 4. Convert.ToByte throws OverflowException above 254 data bytes.
            Header[0] = Convert.ToByte(1 +  Data.Length);

            var toCheck = new byte[Data.Length + Header.Length];
            Array.Copy(Header, 0, toCheck, 0, Header.Length);
            Array.Copy(Data, 0, toCheck, Header.Length, Data.Length);

            // Checksum covers header and data only.
            CheckSum[0] = _myChecksum.Calculate(toCheck);
            FullPacket = new byte[Data.Length + Header.Length + CheckSum.Length];
            Array.Copy(toCheck, 0, FullPacket, 0, toCheck.Length);
            Array.Copy(CheckSum, 0, FullPacket, Header.Length+Data.Length, CheckSum.Length);
        }
        /// <summary>
        /// Translate MAC string to Bytes
        /// </summary>
        public static byte[] TranslateMacToByte(string mac)
        {
            var bytes = new byte[6];

            var macArr = mac.ToCharArray();
            int j = 0;
            for (var i = 0; i < mac.Length; i += 2)
            {
                // Takes two hex digits per byte, so the MAC must be an even number of hex
                // characters with no separators; 12 fill all six bytes, fewer leave trailing
                // zeros.
                var temp = int.Parse(macArr[i].ToString() + macArr[i + 1].ToString(), NumberStyles.HexNumber);
                bytes[j] = Convert.ToByte(temp);
                j++;
            }
            return bytes;
        }
    }
}
