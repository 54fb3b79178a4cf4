/*
 * Declares a CRC yielding a 16-bit value, or a byte-array form, from bytes.
 */
namespace Amt2k.Protocol
{
	public interface ICrc
	{
		ushort ComputeChecksum(params byte[] buffer);
		byte[] ComputeChecksumBytes(params byte[] buffer);
	}
}
