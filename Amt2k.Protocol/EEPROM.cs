/*
 * Builds EEPROM read and write request packets for the classic protocol and checks the panel's
 * answers to them. A request is the command byte, a two-byte address (high, low) taken from a
 * RegionToRead value and a byte count, followed by the data for writes. Packet wraps each request
 * under CMD_IP_COMMUNICATION. CheckReadAnswer and CheckWriteAnswer expect that wrapped layout,
 * with the answer code at byte 3 and, for writes, the echoed address at bytes 4 and 5.
 */
using System;
namespace Amt2k.Protocol
{
    public class EEPROM
    {
        // Interval of valid addresses
        public static int minValidAddress = 0;
        public static int maxValidAddress = 9215;  // 0 to 9215

        // Invalid address list
        public enum ForbiddenAddress : ushort
        {
            UpperLimitInterval1 = 0x03D0,
            LowerLimitInterval1 = 0x03FF,
            UpperLimitInterval2 = 0x1700,
            LowerLimitInterval2 = 0x1FFF,

            Address1 = 0x06FF,
            Address2 = 0x14FF,  

        }

        public EEPROM()
        {}

        public Packet ReadEEPROM(RegionToRead readCommand, int numbytes)
        {
            // Uses the region's enum value directly as the address. numbytes is cast to one byte,
            // so counts above 255 wrap (256 becomes 0).
            return BuildPacket(CommandTypes.CMD_LOCAL_READ_EEPROM, (ushort)readCommand,
                                                  numbytes);
        }

        public Packet WriteEEPROM(RegionToRead writeCommand, int numbytes, byte[] data)
        {
            // numbytes is sent as the count byte exactly as given and is not compared with
            // data.Length.
            return BuildWritePacket(CommandTypes.CMD_LOCAL_WRITE_EEPROM, (ushort)writeCommand,
                                                                      numbytes, data);
        }

        /// <summary>
        /// Needs at least four bytes and looks for the read-answer code at index 3, behind the
        /// two-byte wrap header and the count. An answer without CMD_IP_COMMUNICATION at byte 1
        /// returns false.
        /// </summary>
        public bool CheckReadAnswer (byte[] data)
        {
            //data[1] == 231 -> O pacote vem do cloud, verificar data[3]
            if (data[1] == (byte)CommandTypes.CMD_IP_COMMUNICATION && data[3] == (byte)CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER)
                return true;

            return false;
        }


        public Packet ReadBytePacket(RegionToRead region)
        {
            return BuildPacket(CommandTypes.CMD_LOCAL_READ_EEPROM, (ushort)region, 1);
        }

        private Packet BuildPacket(CommandTypes command, uint address, int bytesNumber)
        {
            // BitConverter follows host byte order, so on a little-endian host t[0] is the low
            // byte and t[1] the high byte. Only these two are used. For address 0x1234 the payload
            // is [command, 0x12, 0x34, count].
            Byte[] t = BitConverter.GetBytes(address);
            Byte nbHigh = t[1];
            Byte nbLow = t[0];

            if (command == CommandTypes.CMD_LOCAL_READ_EEPROM)
            {
                byte[] data = new byte[]
                {
                    (byte)CommandTypes.CMD_LOCAL_READ_EEPROM,
                    nbHigh,
                    nbLow,
                    (Byte)bytesNumber
                };

                return new Packet(CommandTypes.CMD_IP_COMMUNICATION, data);
            }
            else if (command == CommandTypes.CMD_LOCAL_WRITE_EEPROM)
            {
                byte[] data = new byte[]
                {
                    (byte)CommandTypes.CMD_LOCAL_WRITE_EEPROM,
                    nbHigh,
                    nbLow,
                    (Byte)bytesNumber
                };

                return new Packet(CommandTypes.CMD_IP_COMMUNICATION, data);
            }

            return null;
        }

        private Packet BuildWritePacket(CommandTypes command, uint address, int bytesNumber, byte[] data)
        {
            Byte[] t = BitConverter.GetBytes(address);
            Byte nbHigh = t[1];
            Byte nbLow = t[0];

            if (command == CommandTypes.CMD_LOCAL_WRITE_EEPROM)
            {
                byte[] header = new byte[]
                {
                    (byte)CommandTypes.CMD_LOCAL_WRITE_EEPROM,
                    nbHigh,
                    nbLow,
                    (Byte)bytesNumber
                };

                // The four-byte header goes in front of the data unchanged, so a 3-byte write
                // becomes a 7-byte payload. Packet then adds the count, CRC and checksum around
                // it.
                byte[] fulldata = new byte[data.Length + header.Length];
                // Header
                Array.Copy(header, 0, fulldata, 0, header.Length);
                // Data
                Array.Copy(data, 0, fulldata, header.Length, data.Length);



                return new Packet(CommandTypes.CMD_IP_COMMUNICATION, fulldata);
            }


            return null;
        }

        public bool CheckWriteAnswer(byte[] data, RegionToRead region)
        {
            // Rebuilds the address bytes the same way as the builders so the address echoed in the
            // answer can be compared. An answer with the matching code but a different address is
            // rejected.
            Byte[] t = BitConverter.GetBytes((UInt32)region);
            Byte nbHigh = t[1];
            Byte nbLow = t[0];

            if (data[3] == 147 && data[4] == nbHigh && data[5] == nbLow)
                return true;

            return false;
        }



    }
}
