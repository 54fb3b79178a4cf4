/*
 * Names byte codes for siren and PGM actions and partition selection. Partitions A to D each take
 * one bit, and zero means full activation.
 */
namespace Amt2k.Protocol
{
	public enum DataTypes
	{
		SIREN_STATUS = 0x10,
        ACTIVATE_SIREN = 0x40,
        ACTIVATE_PGM1 = 0x60,
        ACTIVATE_PGM2 = 0x80,
        ACTIVATE_PGM3 = 0xC0,
        FULL_PARTITION_ACTIVATION = 0x00,
        ACTIVATE_PARTITION_A = 0x01,
        ACTIVATE_PARTITION_B = 0x02,
        ACTIVATE_PARTITION_C = 0x04,
        ACTIVATE_PARTITION_D = 0x08
	}
}
