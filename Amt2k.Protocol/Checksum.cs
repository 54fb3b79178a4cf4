/*
 * Computes a one-byte checksum by XOR-ing all bytes and inverting the result, so an empty array
 * gives 0xFF.
 */
namespace Amt2k.Protocol
{
    public class Checksum : IChecksum
    {
        public Checksum() { }

        public byte Calculate(byte[] data)
        {
            byte nChecksum = 0;

            foreach (byte b in data)
            {
                nChecksum ^= b;
            }
            nChecksum ^= 0xff;

            return nChecksum;
        }
    }
}
