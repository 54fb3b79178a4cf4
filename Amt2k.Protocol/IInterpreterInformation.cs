/*
 * Turns raw byte buffers received from a central into protocol models such as zones, users, PGMs,
 * events, network settings and timings. Some readers take several buffers at once, a list of
 * buffers, or element and digit counts that set how many entries they extract. Others also receive
 * the central's model name.
 */
using System.Collections.Generic;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
	public interface IInterpreterInformation
	{
		/// <summary>
		/// Checks received bytes against the command type they are expected to answer.
		/// </summary>
		bool VerifyExpectedPacket(byte[] data, CommandTypes command);
		OnlineWrapper ReadOnlineWrapper(byte[] data);
		Problems ReadProblems(byte[] data);
		OnlineWrapper ReadSiren(byte[] data);
		GeneralWrapper ReadGeneral(byte[] data, string centralModel);
		AutoActivation ReadActivationTime(byte[] data);
		Item ReadInativityTime(byte[] data);
		Item ReadSensorsMode(byte[] data);
		Timing ReadEntryTime(byte[] data, string centralModel);
		Timing ReadExitAndSirenTime(byte[] data);
		byte ReadSirenCurrent(byte[] data);
		ClosingEvents ReadClosingEvents(byte[] data, string model);
		OpeningEvents ReadOpeningEvents(byte[] data, string model);
		Item ReadSmartSupervisionTime(byte[] data);
		/// <summary>
		/// Combines two buffers into one zone list, with numberOfZones bounding how many zones are
		/// read.
		/// </summary>
		List<Zone> ReadZonesWrapper(byte[] data1, byte[] data2, int numberOfZones);
		List<User> ReadUsersAccess(byte[] data, string model);
		/// <summary>
		/// numberOfElements sets how many passwords are read, and numberOfDigits sets the length of
		/// each one.
		/// </summary>
		List<string> ReadPasswords(byte[] data, int numberOfElements, int numberOfDigits);
		List<string> ReadExpireTime(byte[] data, int numberOfElements);
		string ReadOnePassword(byte[] data, int numberOfDigits);
		string ReadSixDigitsPassword(byte[] data);
		List<Item> ReadPhoneNumbers(byte[] data);
		List<Item> ReadAccounts(byte[] data, string model);
		PgmWrapper ReadPgmWrapper(byte[] data1, byte[] data2, string model);
		EventCodesWrapper ReadEventCodesWrapper(byte[] data);
		string ReadPeriodicalTestTime(byte[] data);
		IpMonitoringWrapper ReadIpMonitoringWrapper(byte[] data);
		EthernetWrapper ReadEthernetWrapper(byte[] data);
		List<Item> ReadSimCardInfo(byte[] data);
		GprsWrapper ReadGprsWrapper(byte[] data);
		ProgrammedActvDctvWrapper ReadPrgmdActvDctvWrapper(byte[] data);
		List<Item> ReadWirelessDevicesWrapper(byte[] data1, byte[] data2, byte[] data3);
		/// <summary>
		/// Takes the whole events buffer as a list of byte arrays rather than a single array.
		/// </summary>
		EventsWrapper ReadEventsBufferWrapper(List<byte[]> dataList);
		List<Zone> ReadCancelledZones(byte[] cancelledZonesData, int numberOfZones);
		List<Item> ReadMessages(byte[] data);
		List<Item> ReadMessagesNew(List<byte[]> data);
		List<Item> ReadPersonalMessage(byte[] data1, byte[] data2);

		/// <summary>
		/// The low-level helpers from here on read one value at a given index or offset of a
		/// buffer; bitToCheck selects which bit of that byte is tested.
		/// </summary>
		string ReadByteToString(byte[] data, int index);
		string ReadHexToString(byte[] data, int index);
		bool ReadBit(byte[] data, int index, int bitToCheck);
		string ReadBitAsString(byte[] data, int index, int bitToCheck);
		string GetAddress(byte[] data, int offset);
		List<Item> ReadClockAndDate(byte[] data, string model);
		List<Item> ReadExpanderEvents(byte[] data);
		/// <summary>
		/// These readers take a wrapper already built from another read, together with new bytes,
		/// and return the wrapper type, so a caller can pass one model through several reads.
		/// </summary>
		PgmWrapper ReadPgmPartitionsAmt4010(byte[] data, PgmWrapper pgmInfo);
		ZonesWrapper ReadZonesPgmBlock(byte[] data, ZonesWrapper zonesInfo);
		PasswordWrapper ReadUsersPgm(byte[] data, PasswordWrapper passwordInfo);
		ZonesWrapper ReadZonesTypes2(byte[] data, ZonesWrapper zonesInfo);
		string ReadMac(byte[] data);
		GeneralWrapper ReadTimezone(byte[] data, GeneralWrapper generalInfo);
	}
}
