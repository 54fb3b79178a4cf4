/*
 * Names three CRC default values: zero and two nonzero 16-bit constants.
 */
namespace Amt2k.Protocol
{
	public enum CrcDefaultValues
	{
		Zero = 0,
		NonZero1 = 0xffff,
		NonZero2 = 0x1D0F
	}
}
