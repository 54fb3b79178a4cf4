/*
 * Declares builders of EEPROM read and write packets, plus a generic builder from command, address
 * and byte count.
 */
namespace Amt2k.Protocol
{
	public interface IEEPROM
	{                
		Packet ReadEEPROM(RegionToRead readCommand);

		Packet WriteEEPROM(byte[] data);

		Packet ReadBytePacket(RegionToRead region);

		Packet BuildPacket(CommandTypes command, uint address, int bytesNumber);
	}
}
