
namespace Amt2k.Protocol
{
	// CRC-16/CCITT (polynomial 0x1021) over the bytes given, from one of the CrcDefaultValues.
	public class Crc : ICrc
	{
		private const ushort Polynomial = 0x1021;
		private readonly ushort _initialValue;

		public Crc(CrcDefaultValues initialValue = CrcDefaultValues.NonZero1)
		{
			_initialValue = (ushort)initialValue;
		}

		public ushort ComputeChecksum(params byte[] buffer)
		{
			ushort crc = _initialValue;
			foreach (byte b in buffer)
			{
				// Each byte enters the top of the 16-bit register, then eight shifts feed its bits
				// in, most significant first.
				crc ^= (ushort)(b << 8);
				for (int bit = 0; bit < 8; bit++)
					crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ Polynomial) : (ushort)(crc << 1);
			}
			return crc;
		}

		public byte[] ComputeChecksumBytes(params byte[] buffer)
		{
			ushort crc = ComputeChecksum(buffer);
			// High byte first.
			return new byte[] { (byte)(crc >> 8), (byte)crc };
		}
	}
}
