// Stand-in for the alarm panel (see Program.cs): what the panel holds and what the app reads, writes and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;

namespace PanelSimulator
{
	public partial class PanelState
	{
		// Model byte of the AMT 2018 family status (0x17 answer [4]), as InterpreterInformation decodes it.
		public static readonly Dictionary<string, byte> Amt2018Models = new Dictionary<string, byte>
		{
			{ "AMT 2018 E/EG", 0x1E }, { "AMT 4010 Smart", 0x41 }, { "AMT 1016 NET", 0x61 },
			{ "AMT 2118 EG", 0x2E }, { "AMT 2016 E3G", 0x31 }, { "AMT 2018 E3G", 0x32 },
		};

		public string Model;
		public string Password = "123456";
		public string Mac = "0011223344AA";
		public string Account = "1234";
		// AMT 8000: major, minor, patch (0x0060 [9..11]); ANM 24 NET and AMT 2018 family: one byte, nibbles "H.L".
		public byte[] Version;

		public PanelState(string model)
		{
			Model = model;
			Version = model == "AMT 8000" ? new byte[] { 0x02, 0x00, 0x05 } : new byte[] { model == "ANM 24 NET" ? (byte)0x14 : (byte)0x63 };
			OfferedVersion = model == "AMT 8000" ? new byte[] { 0x02, 0x01, 0x00 } : new byte[] { 0x15 };
			FirmwareImage = OfferedVersion.Concat(Enumerable.Range(0, 600).Select(i => (byte)(i * 7 + 3))).ToArray();
		}

		public bool IsAmt8000 { get { return Model == "AMT 8000" || Model == "ANM 24 NET"; } }

		// AMT 2018 family: the EEPROM (addresses 0 to 9215).
		public byte[] Eeprom = new byte[9216];

		// AMT 8000 / ANM 24 NET: the payloads written (0x2xxx [index, values]) by read command (0x3xxx) and index.
		public Dictionary<(int Command, byte Index), byte[]> Parameters = new Dictionary<(int, byte), byte[]>();

		// Live state.
		public bool[] Partitions = new bool[16];
		public bool Stay;                       // AMT 8000 / ANM 24 NET: armed in stay mode (0x401E [FF 02])
		public bool Partitioned;               // AMT 8000: partitions 1-16 in use (b7 of each); AMT 2018 family: see the zones' partitions in the EEPROM
		public bool[] OpenZones = new bool[64];
		public bool[] TriggeredZones = new bool[64];
		public bool[] BypassedZones = new bool[64];
		public bool Siren;                      // a zone triggered it; disarming stops it
		public bool[] Pgms = new bool[19];
		public bool[] Problems = new bool[27 * 8];  // AMT 2018 family problem bitmap (0x94)
		public int BatteryLevel = 4;            // AMT 8000 (0x0B4A [142]): 0/1 absent, 2 low, 3 mid, 4 full
		public double BatteryVolts = 13.2;      // AMT 2018 family status
		public double SupplyVolts = 14.4;
		public TimeSpan ClockOffset;
		public WirelessState Wireless = new WirelessState();   // wireless devices and sensor test mode (WirelessDevices.cs)

		public DateTime Now { get { return DateTime.Now + ClockOffset; } }

		// Firmware update. The update server offers OfferedVersion (AMT 8000: major, minor, patch; ANM 24 NET: one byte,
		// nibbles "H.L") and, for the ANM 24 NET, FirmwareImage (its version byte first), fetched by the app and sent back
		// to the bootloader in fragments. Download: the AMT 8000's own download, 0-20 (20 done), -1 none.
		public byte[] OfferedVersion;
		public byte[] FirmwareImage;
		public int Download = -1;
		public bool Bootloader;
		public List<byte[]> Received = new List<byte[]>();

		public int NumberOfZones { get { return Model == "ANM 24 NET" ? 24 : (Model == "AMT 8000" || Model == "AMT 4010 Smart") ? 64 : 48; } }

		public byte[] MacBytes { get { return CloudPacket.TranslateMacToByte(Mac); } }

		// The password as the app sends it (digit 0 typed as A, LoginViewModel), in the two encodings of Connection.
		public byte[] PasswordAmt2018 { get { return new Connection(null, 0, Password.Replace("0", "A")).GetPasswordInBytes(); } }
		public byte[] PasswordAmt8000 { get { return new Connection(null, 0, Password.Replace("0", "A")).GetPasswordInBytesAmt8000(); } }

		// Eight zones a byte, zone 1 in bit 0.
		public static byte[] Bits(bool[] values, int first, int bytes)
		{
			var result = new byte[bytes];
			for (int i = 0; i < bytes * 8 && first + i < values.Length; i++)
				if (values[first + i]) result[i / 8] |= (byte)(1 << (i % 8));
			return result;
		}

		public static byte Bcd(int value)
		{
			return (byte)((value / 10) << 4 | value % 10);
		}

		public static string Hex(IEnumerable<byte> bytes)
		{
			return string.Join(" ", bytes.Select(b => b.ToString("X2")));
		}
	}
}
