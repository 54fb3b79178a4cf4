/*
 * Declares a checksum that reduces a byte array to one byte.
 */
namespace Amt2k.Protocol
{
	// Checksum Interface
	public interface IChecksum
	{
		byte Calculate(byte[] data);
	}
}
