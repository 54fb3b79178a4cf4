/*
 * Decodes response packets from an alarm panel into the program's model objects: live status,
 * configuration, passwords, PGMs, communication, network, messages, event log and RF devices. Most
 * Read methods first call VerifyExpectedPacket, which compares bytes 6 and 7 with the expected
 * command, and only on a match read fields at fixed offsets, usually from byte 9. On a mismatch
 * they return the input unchanged, a fresh empty object or null, depending on the method. Many
 * methods fill an object made by an earlier call, so the order matters: ReadOnlineWrapper before
 * the live readers that look at FirmwareList[0], and a creating reader such as
 * ReadPgmOperationMode, ReadIpAddress or ReadSensorsConfiguration before the readers that index or
 * append into what it built. Fields come out as decimal text, as two-hex-digit text, as
 * "True"/"False" bit flags, or as nibble-coded digit strings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Amt2k.Protocol.Models;
using System.Text;

namespace Amt2k.Protocol
{
    /// <summary>
    /// The class has no fields. Every result lives in the wrappers passed in or returned, so one
    /// instance can decode any number of packets in any order the callers choose.
    /// </summary>
    public class InterpreterInformationAmt8000 : IInterpreterInformationAmt8000
    {
        /// <summary>
        /// Starts a live-status wrapper from the info packet. When the packet matches, FirmwareList
        /// gets exactly two entries, model first and version second. ReadAlarmStatus,
        /// ReadOnlineOpenZones and the other zone readers read FirmwareList[0] to pick their
        /// layout. When the packet does not match, this method assigns none of Firmware, Time,
        /// Partitions or Voltage.
        /// </summary>
        public OnlineWrapper ReadOnlineWrapper(byte[] data)
        {
            OnlineWrapper liveInfo = new OnlineWrapper();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME))
            {
                // These four sections are assigned only here in this class; the other live readers
                // add items to them and never create them, so this call has to come first.
                liveInfo.Firmware = new Firmware();
                liveInfo.Time = new Time();
                liveInfo.Partitions = new Partitions();
                liveInfo.Voltage = new Voltage();

                Item modelItem = new Item((ItemKeys)ItemKeysAmt8000.Model, string.Empty, (ItemType)ItemTypeAmt8000.String);
                // Byte 8 is the model code: 1 and 2 map to the two recognised model strings, and
                // any other value maps to the fallback text. The later comparisons test only for
                // the code-2 string, so the fallback text follows the code-1 layouts everywhere
                // else.
                if (data[8] == 1)
                {
                    modelItem.Value = "AMT 8000";
                }
                else if (data[8] == 2)
                {
                    modelItem.Value = "ANM 24 NET";
                }
                else
                {
                    modelItem.Value = "Não Suportado";
                }
                // The model is added before the version so that FirmwareList[0] is the model text
                // that the other readers compare against.
                liveInfo.Firmware.FirmwareList.Add(modelItem);

                Item versionItem = new Item((ItemKeys)ItemKeysAmt8000.Version, string.Empty, (ItemType)ItemTypeAmt8000.String);
                // The version layout follows the model code. Code 1 sends three separate bytes.
                // Every other code, code 2 included, packs two numbers into the two nibbles of
                // byte 10.
                if (data[8] == 1)
                {
                    // Each byte prints in decimal and the three are joined with dots, so bytes 1,
                    // 4 and 12 give "1.4.12".
                    versionItem.Value = Convert.ToString(data[9]) + "." + Convert.ToString(data[10]) + "." + Convert.ToString(data[11]);
                }
                else
                {
                    // The high nibble comes first, then the low nibble, each in decimal: 0x23
                    // gives "2.3" and 0x1A gives "1.10".
                    versionItem.Value = Convert.ToString((data[10] & 0xF0) >> 4) + "." + Convert.ToString((data[10] & 0x0F));
                }
                liveInfo.Firmware.FirmwareList.Add(versionItem);
            }
            return liveInfo;
        }

        /// <summary>
        /// Sets isPGM when any of the 16 bytes 9 through 24 differs from 0xFF, so only a block that
        /// is entirely 0xFF counts as empty. The flag is cleared before the packet check, so a
        /// packet for another command also leaves it false.
        /// </summary>
        public OnlineWrapper ReadSinalDevice(byte[] data, OnlineWrapper liveinfo)
        {
            liveinfo.isPGM = false;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_DEVICE_SIGNAL_LEVEL))
            {
                for (int i = 9; i < 25; i++)
                {
                    if (data[i] != 0xFF)
                        liveinfo.isPGM = true;
                }
            }

            return liveinfo;
        }

        /// <summary>
        /// Decodes byte 8 of the status packet. Bit 1 becomes AlarmStatus, and bits 6 and 5
        /// together feed the Trigger item; for the code-2 model string they also feed a
        /// TriggerWaiting item. The method needs ReadOnlineWrapper to have filled FirmwareList and
        /// created Partitions. Items are appended, so calling it twice on one wrapper doubles the
        /// entries in PartitionsList.
        /// </summary>
        public OnlineWrapper ReadAlarmStatus(byte[] data, OnlineWrapper liveInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME))
            {
                // FirmwareList[0] is the model text set by ReadOnlineWrapper. Anything other than
                // the code-2 string, including the fallback text, takes the else branch.
                if (liveInfo.Firmware.FirmwareList[0].Value == "ANM 24 NET")
                {

                    liveInfo.AlarmStatus = new Item((ItemKeys)ItemKeysAmt8000.AlarmStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    // Bit 1 of byte 8 is read as the overall alarm state; as everywhere with
                    // ReadBitAsString, it comes out as "True" or "False".
                    liveInfo.AlarmStatus.Value = ReadBitAsString(original: data, index: 8, bitToCheck: 1);

                    // Worked cases: 0x60 sets both bits, giving Trigger "True" and TriggerWaiting
                    // "False". 0x20 sets only bit 5, giving Trigger "False" and TriggerWaiting
                    // "True". 0x40 or 0x00 gives "False" for both.
                    bool active = Convert.ToBoolean(data[8] & (1 << 6));
                    bool triggered = Convert.ToBoolean(data[8] & (1 << 5));

                    Item triggeredItem = new Item((ItemKeys)ItemKeysAmt8000.Trigger, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    triggeredItem.Value = (triggered && active).ToString();
                    liveInfo.Partitions.PartitionsList.Add(triggeredItem);

                    Item toTriggerItem = new Item((ItemKeys)ItemKeysAmt8000.TriggerWaiting, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    toTriggerItem.Value = (triggered && !active).ToString();
                    liveInfo.Partitions.PartitionsList.Add(toTriggerItem);
                }
                else
                {
                    liveInfo.AlarmStatus = new Item((ItemKeys)ItemKeysAmt8000.AlarmStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    liveInfo.AlarmStatus.Value = ReadBitAsString(original: data, index: 8, bitToCheck: 1);

                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.Trigger, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    // Uses the same bit 6 and bit 5 test as the other branch, but this model gets
                    // only the Trigger item and no waiting item.
                    temp.Value = (Convert.ToBoolean(data[8] & (1 << 6)) && (Convert.ToBoolean(data[8] & (1 << 5)))).ToString();
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
            }

            return liveInfo;
        }

		/// <summary>
		/// Decodes the whole status packet in one pass with a running index. Byte 8 holds the flags
		/// and byte 9 is skipped. Bytes 10–25 hold the 16 partitions. Three 8-byte zone bitmaps
		/// follow: open at 26–33, alarmed at 34–41 and bypassed at 42–49. Two bytes are skipped,
		/// then the date sits at 52–54 and the time at 55–57. The method needs the Time and
		/// Partitions sections from ReadOnlineWrapper, and ZonesGroup must be empty on entry
		/// because zones are appended and then read back by position.
		/// </summary>
		public OnlineWrapper ReadAlarmStatusAmt8000(byte[] data, OnlineWrapper liveInfo)
		{

			if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME))
			{

				// Byte 8 carries the same flag bits that ReadAlarmStatus reads, so this start
				// offset matches that method.
				int index = 8;

				liveInfo.AlarmStatus = new Item((ItemKeys)ItemKeysAmt8000.AlarmStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
				liveInfo.AlarmStatus.Value = ReadBitAsString(original: data, index: index, bitToCheck: 1);

				Item temp = new Item((ItemKeys)ItemKeysAmt8000.Trigger, string.Empty, (ItemType)ItemTypeAmt8000.Status);
				// This line mixes index and the literal 8. They are equal here because index has
				// not moved yet, so both tests read byte 8.
				temp.Value = (Convert.ToBoolean(data[index] & (1 << 6)) && (Convert.ToBoolean(data[8] & (1 << 5)))).ToString();
				liveInfo.Partitions.PartitionsList.Add(temp);

				// Together with the increment below, this moves past byte 8 and the skipped byte
				// 9, so the partition loop starts at byte 10.
				index++;

				//desconsidera System Status
				index++;

				// One byte per partition, in key order. Bit 7 marks the partition as present, and
				// only then is an item added, holding bit 0 as its state. Byte 10 feeds partition
				// 1 and byte 25 feeds partition 16. An absent partition still uses up its byte, so
				// the offsets that follow do not shift.
				foreach (var key in new List<ItemKeysAmt8000> {
					ItemKeysAmt8000.AlarmPart_1,
					ItemKeysAmt8000.AlarmPart_2,
					ItemKeysAmt8000.AlarmPart_3,
					ItemKeysAmt8000.AlarmPart_4,
					ItemKeysAmt8000.AlarmPart_5,
					ItemKeysAmt8000.AlarmPart_6,
					ItemKeysAmt8000.AlarmPart_7,
					ItemKeysAmt8000.AlarmPart_8,
					ItemKeysAmt8000.AlarmPart_9,
					ItemKeysAmt8000.AlarmPart_10,
					ItemKeysAmt8000.AlarmPart_11,
					ItemKeysAmt8000.AlarmPart_12,
					ItemKeysAmt8000.AlarmPart_13,
					ItemKeysAmt8000.AlarmPart_14,
					ItemKeysAmt8000.AlarmPart_15,
					ItemKeysAmt8000.AlarmPart_16
				})
				{

					// Example: 0x81 adds an item with "True", 0x80 adds one with "False", and 0x01
					// adds nothing because bit 7 is clear.
					if(Convert.ToBoolean(data[index] & (1 << 7)))
					{
						Item tempPart = new Item((ItemKeys)key, string.Empty, (ItemType)ItemTypeAmt8000.Status);
						tempPart.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
						liveInfo.Partitions.PartitionsList.Add(tempPart);
					}

					index++;
				}


				// Zone numbers run from 1 to 64. Bit j of the i-th bitmap byte is zone 8 * i + j +
				// 1, so bit 3 of the second open-zone byte (byte 27) is zone 12.
				int nZone = 1;


				for (int i = 0; i < 8; i++)
				{

					for (int j = 0; j < 8; j++)
					{
		                string zoneName = $"Zona {(nZone)}";
						// Zones are created only in this first bitmap pass. The alarmed and
						// bypassed passes reuse them through ZonesGroup[nZone - 1], which lines up
						// only if ZonesGroup was empty when the method began.
						liveInfo.ZonesGroup.Add(new Zone(nZone));
						liveInfo.ZonesGroup[nZone - 1].Name = zoneName;

						var openedZoneStatus = new Item((ItemKeys)ItemKeysAmt8000.OpenedZoneStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
						openedZoneStatus.Value = ReadBitAsString(original: data, index: index, bitToCheck: j);
						liveInfo.ZonesGroup[nZone - 1].OpenedZone = openedZoneStatus;

						nZone++;
					}

					index++;
				}

				// nZone starts again at 1 while index keeps moving forward, so the alarmed bitmap
				// at bytes 34–41 lines up zone by zone with the open bitmap.
				nZone = 1;

				for (int i = 0; i < 8; i++)
				{
					for (int j = 0; j < 8; j++)
					{
						var alarmedZoneStatus = new Item((ItemKeys)ItemKeysAmt8000.AlarmedZoneStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
						alarmedZoneStatus.Value = ReadBitAsString(original: data, index: index, bitToCheck: j);
						// This pass looks zones up and never creates them, so it depends on the 64
						// zones the open pass just added.
						liveInfo.ZonesGroup[nZone - 1].TriggeredZone = alarmedZoneStatus;

						nZone++;
					}

					index++;
				}

				// nZone is reset once more, so the bypassed bitmap at bytes 42–49 maps onto the
				// same 64 zones.
				nZone = 1;

				for (int i = 0; i < 8; i++)
				{
					for (int j = 0; j < 8; j++)
					{
						var bypassedZoneStatus = new Item((ItemKeys)ItemKeysAmt8000.BypassedZoneStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
						bypassedZoneStatus.Value = ReadBitAsString(original: data, index: index, bitToCheck: j);
						liveInfo.ZonesGroup[nZone - 1].CancelledZone = bypassedZoneStatus;

						// A zone that is both bypassed and open is reported as not open. This
						// works only because the open pass ran first. ReadBitAsString yields
						// "True" with a capital T, which is the exact text Equals compares
						// against.
						if (liveInfo.ZonesGroup[nZone - 1].CancelledZone.Value.Equals("True") &&
							liveInfo.ZonesGroup[nZone - 1].OpenedZone.Value.Equals("True"))
						{
							liveInfo.ZonesGroup[nZone - 1].OpenedZone.Value = "False";
						}

						nZone++;
					}

					index++;
				}

				// Skips bytes 50 and 51, leaving index at 52 where the date begins.
				index += 2;

				// Each byte is shown as its two hex digits, so byte 0x15 reads as "15". The hex
				// digits are used directly as the printed digits and are not converted from
				// binary.
				string day = BitConverter.ToString(new byte[] { data[index++] });
				string month = BitConverter.ToString(new byte[] { data[index++] });
				string year = BitConverter.ToString(new byte[] { data[index++] });

				Item dateAmt8000 = new Item((ItemKeys)ItemKeysAmt8000.Date, string.Empty, (ItemType)ItemTypeAmt8000.String);
				// Only two year digits arrive in the packet. The century comes from the "20"
				// literal placed in front of them.
				dateAmt8000.Value = $"{day}/{month}/20{year}";
				liveInfo.Time.Items.Add(dateAmt8000);

				// The time uses the same two-hex-digit rule, from bytes 55, 56 and 57, so byte
				// 0x07 prints as "07".
				string hour = BitConverter.ToString(new byte[] { data[index++] });
				string minutes = BitConverter.ToString(new byte[] { data[index++] });
				string seconds = BitConverter.ToString(new byte[] { data[index++] });

				Item hourAmt8000 = new Item((ItemKeys)ItemKeysAmt8000.Hour, string.Empty, (ItemType)ItemTypeAmt8000.String);
				hourAmt8000.Value = $"{hour}:{minutes}:{seconds}";
				liveInfo.Time.Items.Add(hourAmt8000);
			}

			return liveInfo;
		}

		/// <summary>
		/// Reads only byte 142, with no command check, and turns it into four battery flags plus a
		/// text status. The byte's meaning is: 0 or 1 no battery, 2 low, 3 middle, 4 or more full.
		/// The array must be at least 143 bytes long. The flags are the lowercase literals
		/// "true"/"false", unlike the "True"/"False" that bool.ToString gives elsewhere, so
		/// comparisons mixing the two must ignore case.
		/// </summary>
		public OnlineWrapper ReadStatusFull(byte[] data, OnlineWrapper liveInfo)
        {
            int index = 142;

            liveInfo.LowBatteryLevel = new Item((ItemKeys)ItemKeysAmt8000.BatteryLow, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
            liveInfo.UsingBattery = new Item((ItemKeys)ItemKeysAmt8000.UsingBattery, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);

            liveInfo.FullBatteryLevel = new Item((ItemKeys)ItemKeysAmt8000.BatteryFull, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
            liveInfo.MidleBatteryLevel = new Item((ItemKeys)ItemKeysAmt8000.BatteryMid, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);

            string tempBatteryStatus = string.Empty;

            // Any value above 1 counts as running on battery. For example, byte 5 falls through to
            // the innermost else and sets FullBatteryLevel.
            if (data[index] > 1)
            {
                liveInfo.UsingBattery.Value = "true";

                if (data[index] == 2)
                {
                    // For the low case both of the other level flags are set to "false", so
                    // exactly one level flag is "true" whenever the battery is in use.
                    liveInfo.LowBatteryLevel.Value = "true"; liveInfo.FullBatteryLevel.Value = "false";
                    liveInfo.MidleBatteryLevel.Value = "false";
                    tempBatteryStatus = "Bateria Baixa";
                }
                else
                {
                    liveInfo.LowBatteryLevel.Value = "false";
                    tempBatteryStatus = "Bateria Ativa";
                    if (data[index] == 3)
                    {
                        liveInfo.FullBatteryLevel.Value = "false";
                        liveInfo.MidleBatteryLevel.Value = "true";
                    }
                    else
                    { 
                        liveInfo.MidleBatteryLevel.Value = "false";
                        liveInfo.FullBatteryLevel.Value = "true";

                    }
                }
            }
            else
            {
                // With no battery, every flag is "false" and the text status names the absent
                // battery.
                liveInfo.LowBatteryLevel.Value = "false";
                liveInfo.FullBatteryLevel.Value = "false"; ;
                liveInfo.MidleBatteryLevel.Value = "false";
                liveInfo.UsingBattery.Value = "false";
                tempBatteryStatus = "Bateria Ausente";
            }

            // The summary text is passed as the Item's value argument. It reuses the UsingBattery
            // key with the Time item type.
            liveInfo.BatteryStatus = new Item((ItemKeys)ItemKeysAmt8000.UsingBattery, tempBatteryStatus, (ItemType)ItemTypeAmt8000.Time);

            return liveInfo;
        }

        /// <summary>
        /// Applies the same per-partition rule as the partition block of ReadAlarmStatusAmt8000,
        /// but starts at byte 8: byte 7 + n belongs to partition n. Bit 7 decides whether an item
        /// is added, and bit 0 gives its state. Partitions must already exist on liveInfo, and
        /// items are appended after any that are already there.
        /// </summary>
        public OnlineWrapper ReadPartitionStatus(byte[] data, OnlineWrapper liveInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PARTICOES_STATUS))
            {

                int index = 8;

                // Example: 0x81 adds AlarmPart_1 with "True", 0x80 adds it with "False", and 0x01
                // adds nothing because bit 7 is clear.
                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_1, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                // Each partition byte is used up whether or not an item was added, so partition n
                // always reads byte 7 + n.
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_2, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_3, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_4, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_5, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_6, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_7, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_8, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                // Bytes 8 to 15 cover partitions 1 to 8 and bytes 16 to 23 cover partitions 9 to
                // 16, so the packet must reach byte 23.
                index++;
                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_9, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_10, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_11, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_12, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_13, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_14, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_15, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
                index++;

                if (Convert.ToBoolean(data[index] & (1 << 7)))
                {
                    Item temp = new Item((ItemKeys)ItemKeysAmt8000.AlarmPart_16, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    liveInfo.Partitions.PartitionsList.Add(temp);
                }
            }          

            return liveInfo;
        }

        /// <summary>
        /// Adds a single Pgm, number 1, whose Active flag is bit 0 of byte 9; the loop body runs
        /// for i = 0 only. PGMs is appended to and then read back at pgmNumber - 1, so it is
        /// expected to be empty on entry.
        /// </summary>
        public OnlineWrapper ReadPgmStatus(byte[] data, OnlineWrapper liveInfo)
        {

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_STATUS_PGM))
            {
                int pgmNumber = 1;
                int index = 9;
                for (int i = 0; i < 1; i++)
                {
                    // The Pgm is created here and then fetched by list position, so an existing
                    // first entry would be the one that receives the flag.
                    liveInfo.PGMs.Add(new Pgm(pgmNumber));
                    Item temp1 = new Item((ItemKeys)ItemKeysAmt8000.StatusPGM, string.Empty, (ItemType)ItemTypeAmt8000.Status);
                    temp1.Value = Convert.ToBoolean(data[index] & (1 << i)).ToString();
                    liveInfo.PGMs[pgmNumber - 1].Active = temp1;
                    pgmNumber++;
                }
                index++;
            }
            return liveInfo;
        }

        /// <summary>
        /// Day, month and year come from bytes 9–11, each printed as two hex digits. The date is
        /// appended to Time.Items, which exists only after ReadOnlineWrapper has run.
        /// </summary>
        public OnlineWrapper ReadOnlineAlarmDate(byte[] data, OnlineWrapper liveInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_DATA_CENTRAL_ALARME))
            {
                int index = 9;

                string day = BitConverter.ToString(new byte[] { data[index++] });
                string month = BitConverter.ToString(new byte[] { data[index++] });
                string year = BitConverter.ToString(new byte[] { data[index++] });

                Item date = new Item((ItemKeys)ItemKeysAmt8000.Date, string.Empty, (ItemType)ItemTypeAmt8000.String);
                date.Value = $"{day}/{month}/20{year}";
                liveInfo.Time.Items.Add(date);
            }

            return liveInfo;
        }

        /// <summary>
        /// Works like the date reader, but for hours, minutes and seconds at bytes 9–11, joined
        /// with colons: a byte 0x07 becomes "07".
        /// </summary>
        public OnlineWrapper ReadOnlineAlarmHour(byte[] data, OnlineWrapper liveInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_HORA_CENTRAL_ALARME))
            {
                int index = 9;

                string hour = BitConverter.ToString(new byte[] { data[index++] });
                string minutes = BitConverter.ToString(new byte[] { data[index++] });
                string seconds = BitConverter.ToString(new byte[] { data[index++] });

                Item time = new Item((ItemKeys)ItemKeysAmt8000.Hour, string.Empty, (ItemType)ItemTypeAmt8000.String);
                time.Value = $"{hour}:{minutes}:{seconds}";
                liveInfo.Time.Items.Add(time);
            }

            return liveInfo;
        }

        /// <summary>
        /// Builds the zone list from the open-zone bitmap starting at byte 9. It reads eight bytes
        /// for 64 zones, or three bytes for 24 zones when FirmwareList[0] holds the code-2 model
        /// string. Only that model's branch clears ZonesGroup first; otherwise zones are appended
        /// and then addressed as nZone - 1, so ZonesGroup must be empty on entry.
        /// ReadOnlineAlarmZones and ReadOnlineBypassedZones rely on the zones created here.
        /// </summary>
        public OnlineWrapper ReadOnlineOpenZones(byte[] data, OnlineWrapper liveInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_ABERTAS))
            {
                int zonesPacketsCount = 8;
                if (liveInfo.Firmware.FirmwareList[0].Value == "ANM 24 NET")
                {
                    zonesPacketsCount = 3;
                    // Clearing lets repeated polls for this model rebuild the 24-zone list from
                    // scratch on each call.
                    liveInfo.ZonesGroup.Clear();
                }

                int nZone = 1;
                int index = 9;

                // Zone 8 * i + j + 1 is bit j of byte 9 + i. For 24 zones the last zone is bit 7
                // of byte 11; for 64 zones it is bit 7 of byte 16.
                for (int i = 0; i < zonesPacketsCount; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        string zoneName = $"Zona {(nZone)}";
                        liveInfo.ZonesGroup.Add(new Zone(nZone));
                        liveInfo.ZonesGroup[nZone - 1].Name = zoneName;

                        Item status = new Item((ItemKeys)ItemKeysAmt8000.OpenedZoneStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        status.Value = ReadBitAsString(original: data, index: index, bitToCheck: j);
                        liveInfo.ZonesGroup[nZone - 1].OpenedZone = status;

                        nZone++;
                    }

                    index++;
                }
            }

            return liveInfo;
        }

        /// <summary>
        /// Fills TriggeredZone on the zones created by ReadOnlineOpenZones, using the same 3- or
        /// 8-byte bitmap layout from byte 9. It creates no zones, so it must follow
        /// ReadOnlineOpenZones for the same model, or the position lookups go past the end of the
        /// list.
        /// </summary>
        public OnlineWrapper ReadOnlineAlarmZones(byte[] data, OnlineWrapper liveInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_DISPARO))
            {
                int zonesPacketsCount = 8;
                if (liveInfo.Firmware.FirmwareList[0].Value == "ANM 24 NET")
                    zonesPacketsCount = 3;

                int nZone = 1;
                int index = 9;

                for (int i = 0; i < zonesPacketsCount; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item alarmedZoneStatus = new Item((ItemKeys)ItemKeysAmt8000.AlarmedZoneStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        alarmedZoneStatus.Value = ReadBitAsString(original: data, index: index, bitToCheck: j);
                        // Looked up by position: zone 12 is ZonesGroup[11], filled from bit 3 of
                        // byte 10.
                        liveInfo.ZonesGroup[nZone - 1].TriggeredZone = alarmedZoneStatus;

                        nZone++;
                    }

                    index++;
                }

            }

            return liveInfo;
        }

        /// <summary>
        /// Fills CancelledZone the same way ReadOnlineAlarmZones fills TriggeredZone. Unlike
        /// ReadAlarmStatusAmt8000, it leaves the open flag of bypassed zones as received.
        /// </summary>
        public OnlineWrapper ReadOnlineBypassedZones(byte[] data, OnlineWrapper liveInfo)
        {

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_BYPASS))
            {
                int zonesPacketsCount = 8;
                if (liveInfo.Firmware.FirmwareList[0].Value == "ANM 24 NET")
                    zonesPacketsCount = 3;

                int nZone = 1;
                int index = 9;

                for (int i = 0; i < zonesPacketsCount; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item temp = new Item((ItemKeys)ItemKeysAmt8000.BypassedZoneStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        temp.Value = ReadBitAsString(original: data, index: index, bitToCheck: j);
                        liveInfo.ZonesGroup[nZone - 1].CancelledZone = temp;

                        nZone++;
                    }

                    index++;
                }

            }

            return liveInfo;
        }

        /// <summary>
        /// Reads bit 4 of byte 11 from the same info packet that ReadOnlineWrapper decodes. Returns
        /// false when the packet does not match.
        /// </summary>
        public bool ReadPartitioning(byte[] data)
        {
            bool partitioning = false;
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME))
            {
                partitioning = Convert.ToBoolean(data[11] & (1 << 4));
            }
            return partitioning;
        }

        /// <summary>
        /// Formats bytes 9–14 as six two-digit uppercase hex groups joined by colons; bytes 0x0A
        /// then 0xFF start the result with "0A:FF:". Returns an empty string when the packet does
        /// not match.
        /// </summary>
        public string ReadMac(byte[] data)
        {
            string macAddress = "";
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ENDERECO_MAC))
            {
                int index = 9;
                for (int i = 0; i < 6; i++)
                {
                    // The "x2" format gives two lowercase hex digits with a leading zero, and
                    // ToUpper then turns "0a" into "0A".
                    macAddress = macAddress + data[index++].ToString("x2").ToUpper();
                    // A colon is added only after each of the first five groups, so the result has
                    // no trailing separator.
                    if (i < 5)
                    {
                        macAddress = macAddress + ":";
                    }
                }

            }

            return macAddress;
        }

        /// <summary>
        /// Returns a new GeneralWrapper with eight sections created, even when the packet does not
        /// match, so later general readers such as ReadPanicOptions and ReadConfig24Net can add to
        /// it. Option bits come from byte 9. Bits 1 and 2 are read for every model; bits 0, 3, 4
        /// and 7 only when central.Model is not the code-2 model string.
        /// </summary>
        public GeneralWrapper ReadGeneral(byte[] data, ICentralInformation central)
        {
            var generalInfo = new GeneralWrapper()
            {
                GeneralConfig = new GeneralConfig(),
                Blockade = new Blockade(),
                AutoActivation = new AutoActivation(),
                KeyboardFunctions = new KeyboardFunctions(),
                Sensors = new Sensors(),
                Fails = new Fails(),
                Timing = new Timing(),
                Panic = new Panic()
            };

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_OPCOES_GERAIS))
            {
                // Model check on the passed central object rather than on the packet, so
                // central.Model must be set before this call.
                if (central.Model != "ANM 24 NET")
                {
                    Item rfjamming = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.RfJamming,
                        Value = ReadBitAsString(original: data, index: 9, bitToCheck: 0),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };
                    // RfJamming is added before the two common items. For the first model,
                    // GeneralConfig therefore holds the flags from bits 0, 1, 2, 3, 4 and 7 in
                    // that order; the code-2 model gets bits 1 and 2 only.
                    generalInfo.GeneralConfig.Items.Add(rfjamming);
                }

                // fault siren
                Item faultSirene = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.FaultSiren,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 1),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                // issue sound
                Item issueSoun = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.IssueSound, Value = ReadBitAsString(original: data, index: 9, bitToCheck: 2),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                generalInfo.GeneralConfig.Items.Add(faultSirene);
                generalInfo.GeneralConfig.Items.Add(issueSoun);

                if (central.Model != "ANM 24 NET")
                {
                    // reset by power off
                    Item resetByPowerOff = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ResetByPowerOff,
                        Value = ReadBitAsString(original: data, index: 9, bitToCheck: 3),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };

                    // low battery supervision
                    Item lowBatterySupervision = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.LowBatterySupervision,
                        Value = ReadBitAsString(original: data, index: 9, bitToCheck: 4),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };

                    // reset by timer
                    Item resetByTimer = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ResetByTimer,
                        Value = ReadBitAsString(original: data, index: 9, bitToCheck: 7),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };

                    // These three are appended after the common pair, so their positions in
                    // GeneralConfig are 3, 4 and 5 for the first model.
                    generalInfo.GeneralConfig.Items.Add(resetByPowerOff);
                    generalInfo.GeneralConfig.Items.Add(lowBatterySupervision);
                    generalInfo.GeneralConfig.Items.Add(resetByTimer);
                }
            }

            return generalInfo;
        }

        /// <summary>
        /// Splits byte 9 of the panic options packet into two places: bit 6 goes to GeneralConfig,
        /// and bits 0 to 3 go to Panic.Items in that order. Both sections must already exist, as
        /// the wrapper returned by ReadGeneral provides.
        /// </summary>
        public GeneralWrapper ReadPanicOptions(byte[] data, GeneralWrapper generalInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_OPCOES_PANICO))
            {
                Item panicAudible = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.PanicAudible,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 6),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                // This flag lands in GeneralConfig, after whatever ReadGeneral added, and not in
                // the Panic list that holds the other four.
                generalInfo.GeneralConfig.Items.Add(panicAudible);

                Item panicKeyInBogBuzzer = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.PanicKeyInBogBuzzer,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 0),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                Item activateIfWirelessSirenAbsent = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.ActivateIfWirelessSirenAbsent,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 1),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                Item IssueIfBatteryAbsent = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.IssueIfBatteryAbsent,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 2),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                Item panicKeyIsNotNa = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.PanicKeyIsNotNa,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 3),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                // Panic.Items ends up with bits 0, 1, 2 and 3 at the first four positions when it
                // was empty before; ReadPanicKeyFunction appends after them.
                generalInfo.Panic.Items.Add(panicKeyInBogBuzzer);
                generalInfo.Panic.Items.Add(activateIfWirelessSirenAbsent);
                generalInfo.Panic.Items.Add(IssueIfBatteryAbsent);
                generalInfo.Panic.Items.Add(panicKeyIsNotNa);
            }

            return generalInfo;
        }

        /// <summary>
        /// Uses the same byte layout as ReadOnlineAlarmDate, but the item has the Time type and
        /// goes to DateTimeConfiguration of a GeneralWrapper instead of the live wrapper.
        /// </summary>
        public GeneralWrapper ReadAlarmDate(byte[] data, GeneralWrapper generalInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_DATA_CENTRAL_ALARME))
            {
                int index = 9;

                string day = BitConverter.ToString(new byte[] { data[index++] });
                string month = BitConverter.ToString(new byte[] { data[index++] });
                string year = BitConverter.ToString(new byte[] { data[index++] });

                Item date = new Item((ItemKeys)ItemKeysAmt8000.Date, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                date.Value = $"{day}/{month}/20{year}";
                generalInfo.DateTimeConfiguration.Add(date);
            }

            return generalInfo;
        }

        /// <summary>
        /// Uses the same byte layout as ReadOnlineAlarmHour, appending to DateTimeConfiguration
        /// after the date if ReadAlarmDate ran first.
        /// </summary>
        public GeneralWrapper ReadAlarmHour(byte[] data, GeneralWrapper generalInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_HORA_CENTRAL_ALARME))
            {
                int index = 9;

                string hour = BitConverter.ToString(new byte[] { data[index++] });
                string minutes = BitConverter.ToString(new byte[] { data[index++] });
                string seconds = BitConverter.ToString(new byte[] { data[index++] });

                Item time = new Item((ItemKeys)ItemKeysAmt8000.Hour, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                time.Value = $"{hour}:{minutes}:{seconds}";
                generalInfo.DateTimeConfiguration.Add(time);
            }

            return generalInfo;
        }

        /// <summary>
        /// Reads bits 0 and 1 of byte 9 as flags and byte 10 whole as a decimal integer. All three
        /// are appended to GeneralConfig after whatever ReadGeneral and ReadPanicOptions put there.
        /// </summary>
        public GeneralWrapper ReadConfig24Net(byte[] data, GeneralWrapper generalInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GENERAL_24_NET_CONFIG))
            {
                // byte 9
                int index = 9;

                Item tamper = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.AppliesTamper,
                    Value = ReadBitAsString(original: data, index: index, bitToCheck: 0),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                Item particao = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.HasPartitions,
                    Value = ReadBitAsString(original: data, index: index, bitToCheck: 1),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                // byte 10
                index++;

                // Byte 10 is read as a whole number rather than as bits, so 0x0C gives "12".
                Item timeSync = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.HasSyncTime,
                    Value = Convert.ToString(data[index]),
                    TargetType = (ItemType)ItemTypeAmt8000.Integer
                };

                generalInfo.GeneralConfig.Items.Add(tamper);
                generalInfo.GeneralConfig.Items.Add(particao);
                generalInfo.GeneralConfig.Items.Add(timeSync);
            }
            return generalInfo;
        }

        /// <summary>
        /// Returns a new Blockade on each call, empty when the packet does not match. Byte 9 bit 1
        /// is read for every model; bits 0 and 2 only when central.Model is not the code-2 model
        /// string. This keeps the list order bit 0, 1, 2 for the first model, while the code-2
        /// model gets a single item.
        /// </summary>
        public Blockade ReadBlockade(byte[] data, ICentralInformation central)
        {
            Blockade blockadeInfo = new Blockade();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_BLOQUEIO_FUNCOES))
            {
                if (central.Model != "ANM 24 NET")
                {
                    Item timeout = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.Timeout,
                        Value = ReadBitAsString(original: data, index: 9, bitToCheck: 0),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };
                    blockadeInfo.Items.Add(timeout);
                }

                Item timeBlock = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.TimeBlock,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 1),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                blockadeInfo.Items.Add(timeBlock);

                if (central.Model != "ANM 24 NET")
                {
                    Item bypass = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.Bypass,
                        Value = ReadBitAsString(original: data, index: 9, bitToCheck: 2),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };

                    blockadeInfo.Items.Add(bypass);
                }
            }
            return blockadeInfo;
        }

        /// <summary>
        /// Bits 1, 3, 4 and 7 of byte 9 become four flags in that order; the other bits are not
        /// read. A packet that does not match yields an empty Fails.
        /// </summary>
        public Fails ReadFails(byte[] data)
        {
            Fails failsInfo = new Fails();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PROBLEMAS_GERAM_DISPARO))
            {
                Item failsSound = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.FailsSound,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 1),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                Item LowBattery = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.LowBattery,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 3),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                Item wirelessSirenFail = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.WirelessSirenFail,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 4),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                Item enableFailMesages = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.EnableFailMessages,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 7),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };

                failsInfo.Items.Add(failsSound);
                failsInfo.Items.Add(LowBattery);
                failsInfo.Items.Add(wirelessSirenFail);
                failsInfo.Items.Add(enableFailMesages);
            }
            return failsInfo;
        }

        /// <summary>
        /// Only bit 2 of byte 9 is decoded, giving a single item; a packet that does not match
        /// yields an empty Sensors.
        /// </summary>
        public Sensors ReadSensors(byte[] data)
        {
            Sensors sensorsInfo = new Sensors();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_SENSORES_INTERNO_HABILITA))
            {
                Item temp = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.EnableOjSensors,
                    Value = ReadBitAsString(original: data, index: 9, bitToCheck: 2),
                    TargetType = (ItemType)ItemTypeAmt8000.Boolean
                };
                sensorsInfo.Items.Add(temp);
            }
            return sensorsInfo;
        }

        /// <summary>
        /// Hour and minute come from bytes 9 and 10 and are shown as two hex digits each, so 0x22
        /// and 0x30 give "22" and "30". Both bytes are copied before the command check, so data
        /// must be non-null and at least 11 bytes long even when the packet is for another command.
        /// </summary>
        public AutoActivation ReadAutoActivation(byte[] data)
        {
            AutoActivation autoActivationInfo = new AutoActivation();
            byte[] hourBytes = new byte[1] { data[9] };
            byte[] minutesBytes = new byte[1] { data[10] };

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_ARME_HORA))
            {
                Item hour = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.ActiveByTimeHour,
                    Value = BitConverter.ToString(hourBytes),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };

                Item minutes = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.ActiveByTimeMinutes,
                    Value = BitConverter.ToString(minutesBytes),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };

                autoActivationInfo.Items.Add(hour);
                autoActivationInfo.Items.Add(minutes);
            }
            return autoActivationInfo;
        }

        /// <summary>
        /// Returns the inactivity time as byte 9 in decimal, or null when the packet does not
        /// match, so callers must test the result before using it.
        /// </summary>
        public Item ReadInativityTime(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_ARME_TEMPO))
            {
                Item inactivity = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.InactivityTime,
                    Value = data[9].ToString(),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };

                return inactivity;
            }
            return null;
        }

        /// <summary>
        /// Byte 9 in decimal becomes a single siren timeout item in a new Timing. A packet that
        /// does not match returns an empty Timing.
        /// </summary>
        public Timing ReadSirenTimeout(byte[] data, ICentralInformation central)
        {
            Timing timingInfo = new Timing();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_TEMPO_SIRENE))
            {
                Item tempSirene = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.SireneTimeout,
                    Value = data[9].ToString(),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };

                timingInfo.Items.Add(tempSirene);
            }

            return timingInfo;
        }

        /// <summary>
        /// For the first model, the 16 bytes 9–24 give entry times 1 to 16, one decimal byte each,
        /// so EntryTime n comes from byte 8 + n. For the code-2 model string only byte 9 is read,
        /// into a single EntryTime item. A packet that does not match returns an empty Timing.
        /// </summary>
        public Timing ReadEntryTime(byte[] data, ICentralInformation central)
        {
            Timing timingInfo = new Timing();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_TEMPO_ENTRADA))
            {
                if (central.Model != "ANM 24 NET")
                {
                    Item temp1 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime1,
                        Value = data[9].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp2 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime2,
                        Value = data[10].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp3 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime3,
                        Value = data[11].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp4 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime4,
                        Value = data[12].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp5 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime5,
                        Value = data[13].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp6 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime6,
                        Value = data[14].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp7 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime7,
                        Value = data[15].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp8 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime8,
                        Value = data[16].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp9 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime9,
                        Value = data[17].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp10 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime10,
                        Value = data[18].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp11 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime11,
                        Value = data[19].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp12 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime12,
                        Value = data[20].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp13 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime13,
                        Value = data[21].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp14 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime14,
                        Value = data[22].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp15 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime15,
                        Value = data[23].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp16 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime16,
                        Value = data[24].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    // The sixteen items are appended after all are built, so Items holds them in
                    // key order 1 to 16 at positions 0 to 15.
                    timingInfo.Items.Add(temp1);
                    timingInfo.Items.Add(temp2);
                    timingInfo.Items.Add(temp3);
                    timingInfo.Items.Add(temp4);
                    timingInfo.Items.Add(temp5);
                    timingInfo.Items.Add(temp6);
                    timingInfo.Items.Add(temp7);
                    timingInfo.Items.Add(temp8);
                    timingInfo.Items.Add(temp9);
                    timingInfo.Items.Add(temp10);
                    timingInfo.Items.Add(temp11);
                    timingInfo.Items.Add(temp12);
                    timingInfo.Items.Add(temp13);
                    timingInfo.Items.Add(temp14);
                    timingInfo.Items.Add(temp15);
                    timingInfo.Items.Add(temp16);
                }
                else
                {
                    // The code-2 model has one shared entry time, read from the same byte 9 that
                    // holds EntryTime1 for the other model.
                    Item temp0 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EntryTime,
                        Value = data[9].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    timingInfo.Items.Add(temp0);
                }
            }

            return timingInfo;
        }

        /// <summary>
        /// Mirrors ReadEntryTime for exit times with the same offsets: ExitTime n comes from byte 8
        /// + n, or the code-2 model reads byte 9 alone.
        /// </summary>
        public Timing ReadExitTime(byte[] data, ICentralInformation central)
        {
            Timing timingInfo = new Timing();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_TEMPO_SAIDA))
            {
                if (central.Model != "ANM 24 NET")
                {
                    Item temp1 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime1,
                        Value = data[9].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp2 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime2,
                        Value = data[10].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp3 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime3,
                        Value = data[11].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp4 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime4,
                        Value = data[12].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp5 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime5,
                        Value = data[13].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp6 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime6,
                        Value = data[14].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp7 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime7,
                        Value = data[15].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp8 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime8,
                        Value = data[16].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp9 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime9,
                        Value = data[17].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp10 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime10,
                        Value = data[18].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp11 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime11,
                        Value = data[19].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp12 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime12,
                        Value = data[20].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp13 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime13,
                        Value = data[21].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp14 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime14,
                        Value = data[22].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp15 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime15,
                        Value = data[23].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    Item temp16 = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime16,
                        Value = data[24].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    timingInfo.Items.Add(temp1);
                    timingInfo.Items.Add(temp2);
                    timingInfo.Items.Add(temp3);
                    timingInfo.Items.Add(temp4);
                    timingInfo.Items.Add(temp5);
                    timingInfo.Items.Add(temp6);
                    timingInfo.Items.Add(temp7);
                    timingInfo.Items.Add(temp8);
                    timingInfo.Items.Add(temp9);
                    timingInfo.Items.Add(temp10);
                    timingInfo.Items.Add(temp11);
                    timingInfo.Items.Add(temp12);
                    timingInfo.Items.Add(temp13);
                    timingInfo.Items.Add(temp14);
                    timingInfo.Items.Add(temp15);
                    timingInfo.Items.Add(temp16);
                }
                else
                {
                    Item temp = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ExitTime,
                        Value = data[9].ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    timingInfo.Items.Add(temp);
                }
            }

            return timingInfo;
        }

        /// <summary>
        /// Replaces RfChannel with byte 9 as a decimal integer. A packet that does not match leaves
        /// the previous value in place.
        /// </summary>
        public GeneralWrapper ReadRfChannel(byte[] data, GeneralWrapper generalInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_CONFIGURA_CANAL_RF))
            {
                Item rfChannel = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.RfChannel,
                    Value = data[9].ToString(),
                    TargetType = (ItemType)ItemTypeAmt8000.Integer
                };

                generalInfo.RfChannel = rfChannel;
            }
            return generalInfo;
        }

        /// <summary>
        /// Appends byte 9 as an integer to Panic.Items. If ReadPanicOptions ran first, this item
        /// lands after its four flags.
        /// </summary>
        public GeneralWrapper ReadPanicKeyFunction(byte[] data, GeneralWrapper generalInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_FUNCAO_TECLA_PANICO))
            {
                Item panicKeyFunc = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.PanicKeyFunction,
                    Value = data[9].ToString(),
                    TargetType = (ItemType)ItemTypeAmt8000.Integer
                };

                generalInfo.Panic.Items.Add(panicKeyFunc);
            }
            return generalInfo;
        }

        /// <summary>
        /// Creates numberOfZones zones named "Zona 1" onward and sets each zone's type from one
        /// decimal byte, zone n from byte 8 + n. The list comes from a new ZonesWrapper, so it is
        /// empty when the packet does not match. numberOfZones must not reach past the end of data.
        /// </summary>
        public List<Zone> ReadZonesTypes(byte[] data, int numberOfZones)
        {
            ZonesWrapper zonesInfo = new ZonesWrapper();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_TIPO))
            {
                for (int i = 0; i < numberOfZones; i++)
                {
                    string zoneName = $"Zona {(i + 1)}";
                    zonesInfo.Zones.Add(new Zone(i+1));
                    zonesInfo.Zones[i].Name = zoneName;
                }
                
                int index = 9;

                for (int i = 0; i < numberOfZones; i++)
                {
                    Item type = new Item((ItemKeys)ItemKeysAmt8000.ZoneType, string.Empty, (ItemType)ItemTypeAmt8000.Integer);
                    // Zone i (0-based) reads byte 9 + i, so zone 1 comes from byte 9 and zone 64
                    // from byte 72.
                    type.Value = data[i + index].ToString();
                    zonesInfo.Zones[i].ZoneType = type;
                }
            }

            return zonesInfo.Zones;
        }

        /// <summary>
        /// Two bytes per zone starting at byte 9: bit 0 of the first byte is the zone status, and
        /// bits 0–7 of the second are type flags in key order. Zone n therefore uses bytes 7 + 2n
        /// and 8 + 2n, so zone 1 reads bytes 9 and 10 and zone 2 reads bytes 11 and 12. The
        /// returned list is new and empty when the packet does not match.
        /// </summary>
        public List<Zone> ReadZonesTypes24Net(byte[] data, int numberOfZones)
        {
            ZonesWrapper zonesInfo = new ZonesWrapper();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_TIPO))
            {
                for (int i = 0; i < numberOfZones; i++)
                {
                    string zoneName = $"Zona {(i + 1)}";
                    zonesInfo.Zones.Add(new Zone(i + 1));
                    zonesInfo.Zones[i].Name = zoneName;
                }

                int index = 9;

                for (int i = 0; i < numberOfZones; i++)
                {
                    Item status = new Item((ItemKeys)ItemKeysAmt8000.ZoneStatus, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    // The post-increment moves index onto the type byte before the flags below
                    // read it.
                    status.Value = Convert.ToBoolean(data[index++] & (1 << 0)).ToString();
                    zonesInfo.Zones[i].ZoneStatus = status;

                    Item temp0 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_1, Convert.ToBoolean(data[index] & (1 << 0)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                    zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp0);

                    Item temp1 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_2, Convert.ToBoolean(data[index] & (1 << 1)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                    zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp1);

                    Item temp2 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_3, Convert.ToBoolean(data[index] & (1 << 2)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                    zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp2);

                    // The flag from bit 3 is added only for the first four zones. Zones 5 and
                    // later have seven entries in ZoneTypesAnm24Net, and every flag after the
                    // third sits one position earlier in their lists.
                    if (i < 4)
                    {
                        Item temp3 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_4, Convert.ToBoolean(data[index] & (1 << 3)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                        zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp3);
                    }

                    Item temp4 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_5, Convert.ToBoolean(data[index] & (1 << 4)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                    zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp4);

                    Item temp5 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_6, Convert.ToBoolean(data[index] & (1 << 5)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                    zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp5);

                    Item temp6 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_7, Convert.ToBoolean(data[index] & (1 << 6)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                    zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp6);

                    Item temp7 = new Item((ItemKeys)ItemKeysAmt8000.ZoneType24Net_8, Convert.ToBoolean(data[index] & (1 << 7)).ToString(), (ItemType)ItemTypeAmt8000.Boolean);
                    zonesInfo.Zones[i].ZoneTypesAnm24Net.Add(temp7);

                    // Moves past the type byte, completing the two-byte step to the next zone's
                    // status byte.
                    index++;
                }
            }

            return zonesInfo.Zones;
        }

        /// <summary>
        /// Sets each zone's partition from byte 9 + i in decimal, reading as many bytes as zones
        /// has entries. The list is changed in place and returned, with no change when the packet
        /// does not match.
        /// </summary>
        public List<Zone> ReadZonesPartition(byte[] data, List<Zone> zones)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_PARTICAO))
            {
                int index = 9;
                for (int i = 0; i < zones.Count; i++)
                {
                    Item type = new Item((ItemKeys)ItemKeysAmt8000.ZonePart, string.Empty, (ItemType)ItemTypeAmt8000.Integer);
                    type.Value = data[i + index].ToString();
                    zones[i].Partition = type;
                }
            }

            return zones;
        }

        /// <summary>
        /// Reads a 64-zone bitmap from bytes 9–16. Zone ki + j + 1 is bit j of byte 9 + i, with ki
        /// = 8 * i, so bit 0 of byte 10 is zone 9. zones must hold at least 64 entries, for example
        /// from ReadZonesTypes called with 64.
        /// </summary>
        public List<Zone> ReadZonesFast(byte[] data, List<Zone> zones)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_ARME_STAY))
            {
                int ki = 0;
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item fastArmed = new Item((ItemKeys)ItemKeysAmt8000.ZonesArmedStay, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        // Example: byte 9 = 0x05 sets this flag "True" for zones 1 and 3 and
                        // "False" for zones 2 and 4 to 8.
                        fastArmed.Value = Convert.ToBoolean(data[i + 9] & (1 << j)).ToString();
                        zones[ki + j].FastZone = fastArmed;
                    }
                    ki += 8;
                }
            }

            return zones;
        }

        /// <summary>
        /// Same 64-zone bitmap layout as ReadZonesFast, setting SmartZone on each of the first 64
        /// zones.
        /// </summary>
        public List<Zone> ReadZonesIntelligent(byte[] data, List<Zone> zones)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_INTELIGENTES))
            {
                int ki = 0;

                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item smart = new Item((ItemKeys)ItemKeysAmt8000.SmartZone, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        smart.Value = Convert.ToBoolean(data[i + 9] & (1 << j)).ToString();
                        zones[ki + j].SmartZone = smart;
                    }
                    ki += 8;
                }
            }

            return zones;
        }

        /// <summary>
        /// Same 64-zone bitmap layout as ReadZonesFast, setting SilentZone on each of the first 64
        /// zones.
        /// </summary>
        public List<Zone> ReadZonesSilent(byte[] data, List<Zone> zones)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_SILENCIOSAS))
            {
                int ki = 0;

                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item silenced = new Item((ItemKeys)ItemKeysAmt8000.SilentZone, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        silenced.Value = Convert.ToBoolean(data[i + 9] & (1 << j)).ToString();
                        zones[ki + j].SilentZone = silenced;
                    }
                    ki += 8;
                }

            }
            return zones;
        }

        /// <summary>
        /// Same 64-zone bitmap layout as ReadZonesFast, setting NAZone on each of the first 64
        /// zones.
        /// </summary>
        public List<Zone> ReadZonesNa(byte[] data, List<Zone> zones)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ZONAS_NORMALMENTE_ABERTAS))
            {
                int ki = 0;

                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item notOpen = new Item((ItemKeys)ItemKeysAmt8000.NAZone, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        notOpen.Value = Convert.ToBoolean(data[i + 9] & (1 << j)).ToString();
                        zones[ki + j].NAZone = notOpen;
                    }
                    ki += 8;
                }

            }

            return zones;
        }

        /// <summary>
        /// Walks numberOfUsers records of four bytes from byte 8: a user id byte followed by three
        /// password bytes. Ids 1–96 become new User entries appended to UsersPasswords in packet
        /// order. Ids 0, 97, 98 and 99 overwrite the master, coercion, remote configuration and
        /// installer values, and any other id is dropped. Those four items must already exist on
        /// passwordsInfo.
        /// </summary>
        public PasswordWrapper ReadPasswords(byte[] data, int numberOfUsers, PasswordWrapper passwordsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_USUARIO_SENHA))
            {
                int index = 8;

                for (int i = 0; i < numberOfUsers; i++)
                {
                    // The post-increment leaves index on the first password byte.
                    int user = data[index++];
                    // Each nibble is one digit: 0 nibbles are padding and are removed, and A
                    // stands for the digit zero. Example: bytes 0x12, 0x3A, 0x00 give "12-3A-00",
                    // then "12-3A-", then "123A", and finally "1230". Removing "0" before mapping
                    // A keeps the real zeros.
                    string password = BitConverter.ToString(new byte[] { data[index], data[index + 1], data[index + 2] }).Replace("0", "").Replace("-", "").Replace("A", "0");

                    // Ordinary users are ids 1 to 96. Their entries are appended rather than
                    // placed by id, so list position matches id only when ids arrive in order with
                    // none missing.
                    if (user > 0 && user < 97)
                    {
                        Item temp = new Item((ItemKeys)ItemKeysAmt8000.Password, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                        temp.Value = password;
                        // The display name is built from the id, so id 7 becomes "Usuário 7".
                        User tempUser = new User($"Usuário {user}");
                        tempUser.UserInfo.Add(temp);
                        passwordsInfo.UsersPasswords.Add(tempUser);
                    }
                    else if (user == 0)
                    {
                        passwordsInfo.MasterPassword.Value = password;
                    }
                    else if (user == 97)
                    {
                        passwordsInfo.Coercion.Value = password;
                    }
                    else if (user == 98)
                    {
                        passwordsInfo.RemoteConfiguration.Value = password;
                    }
                    else if (user == 99)
                    {
                        passwordsInfo.Installer.Value = password;
                    }

                    // Skips the three password bytes. index already passed the id byte, so each
                    // record is four bytes and record k starts at byte 8 + 4k.
                    index = index + 3;
                }

            }
            return passwordsInfo;
        }

        /// <summary>
        /// Records are four bytes from byte 8: the id, two password bytes and a permissions byte.
        /// For ids 1–96, bits 0–5 of the permissions byte become six flags after the password item;
        /// the special ids use only the password. Example record with id 3 and bytes 0x12, 0x3F:
        /// "12-3F" loses its dash and its F padding to give "123".
        /// </summary>
        public PasswordWrapper ReadPasswordsAnm24Net(byte[] data, int numberOfUsers, PasswordWrapper passwordsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_USUARIO_SENHA))
            {
                int index = 8;

                for (int i = 0; i < numberOfUsers; i++)
                {
                    int user = data[index++];
                    byte[] passwordBytes = new byte[2] { data[index], data[index + 1] };
                    // index now points at the permissions byte. The flags below read it, and the
                    // final index++ then moves to the next record.
                    index = index + 2;
                    // Unlike ReadPasswords, F nibbles are also removed here, so both 0 and F act
                    // as padding.
                    string password = BitConverter.ToString(passwordBytes).Replace("0", "").Replace("-", "").Replace("A", "0").Replace("F", "");

                    if (user > 0 && user < 97)
                    {
                        Item temp = new Item((ItemKeys)ItemKeysAmt8000.Password, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                        temp.Value = password;
                        User tempUser = new User($"Usuário {user}");
                        tempUser.UserInfo.Add(temp);

                        // Bits 0 to 5 of the permissions byte map to the six flags in the order
                        // they are added below; bits 6 and 7 are not read.
                        Item temp1 = new Item((ItemKeys)ItemKeysAmt8000.PasswordUserEnabled, ReadBitAsString(original: data, index: index, bitToCheck: 0), (ItemType)ItemTypeAmt8000.Boolean);
                        Item temp2 = new Item((ItemKeys)ItemKeysAmt8000.PasswordRemoteAccess, ReadBitAsString(original: data, index: index, bitToCheck: 1), (ItemType)ItemTypeAmt8000.Boolean);
                        Item temp3 = new Item((ItemKeys)ItemKeysAmt8000.PasswordChangePassword, ReadBitAsString(original: data, index: index, bitToCheck: 2), (ItemType)ItemTypeAmt8000.Boolean);
                        Item temp4 = new Item((ItemKeys)ItemKeysAmt8000.PasswordChangeRemoteAccount, ReadBitAsString(original: data, index: index, bitToCheck: 3), (ItemType)ItemTypeAmt8000.Boolean);
                        Item temp5 = new Item((ItemKeys)ItemKeysAmt8000.PasswordCancelsLoadAndTelephone, ReadBitAsString(original: data, index: index, bitToCheck: 4), (ItemType)ItemTypeAmt8000.Boolean);
                        Item temp6 = new Item((ItemKeys)ItemKeysAmt8000.PasswordPartition3, ReadBitAsString(original: data, index: index, bitToCheck: 5), (ItemType)ItemTypeAmt8000.Boolean);

                        tempUser.UserInfo.Add(temp1);
                        tempUser.UserInfo.Add(temp2);
                        tempUser.UserInfo.Add(temp3);
                        tempUser.UserInfo.Add(temp4);
                        tempUser.UserInfo.Add(temp5);
                        tempUser.UserInfo.Add(temp6);

                        passwordsInfo.UsersPasswords.Add(tempUser);
                    }
                    else if (user == 0)
                    {
                        passwordsInfo.MasterPassword.Value = password;
                    }
                    else if (user == 97)
                    {
                        passwordsInfo.Coercion.Value = password;
                    }
                    else if (user == 98)
                    {
                        passwordsInfo.RemoteConfiguration.Value = password;

                    }
                    else if (user == 99)
                    {
                        passwordsInfo.Installer.Value = password;
                    }

                    index++;
                }
            }

            return passwordsInfo;
        }

        public PasswordWrapper ReadPasswordsPartition(byte[] data, PasswordWrapper passwords)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_USUARIO_PARTICAO))
            {
                int index = 9;

                // Two bytes per user for 96 users from byte 9: bits 0–7 of the first byte are
                // partitions 1–8 and bits 0–7 of the second are partitions 9–16. User i (0-based)
                // uses bytes 9 + 2i and 10 + 2i. UsersPasswords must hold at least 96 users, which
                // ReadPasswords produces only when every id from 1 to 96 appeared.
                for (int i = 0; i < 96; i++)
                {
                    Item part1 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_1, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part1.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    passwords.UsersPasswords[i].UserInfo.Add(part1);

                    Item part2 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_2, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part2.Value = ReadBitAsString(original: data, index: index, bitToCheck: 1);
                    passwords.UsersPasswords[i].UserInfo.Add(part2);

                    Item part3 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_3, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part3.Value = ReadBitAsString(original: data, index: index, bitToCheck: 2);
                    passwords.UsersPasswords[i].UserInfo.Add(part3);

                    Item part4 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_4, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part4.Value = ReadBitAsString(original: data, index: index, bitToCheck: 3);
                    passwords.UsersPasswords[i].UserInfo.Add(part4);

                    Item part5 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_5, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part5.Value = ReadBitAsString(original: data, index: index, bitToCheck: 4);
                    passwords.UsersPasswords[i].UserInfo.Add(part5);

                    Item part6 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_6, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part6.Value = ReadBitAsString(original: data, index: index, bitToCheck: 5);
                    passwords.UsersPasswords[i].UserInfo.Add(part6);

                    Item part7 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_7, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part7.Value = ReadBitAsString(original: data, index: index, bitToCheck: 6);
                    passwords.UsersPasswords[i].UserInfo.Add(part7);

                    Item part8 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_8, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part8.Value = ReadBitAsString(original: data, index: index, bitToCheck: 7);
                    passwords.UsersPasswords[i].UserInfo.Add(part8);

                    // Moves to the second byte of the same user, which holds partitions 9 to 16.
                    index++;

                    Item part9 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_9, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part9.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                    passwords.UsersPasswords[i].UserInfo.Add(part9);

                    Item part10 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_10, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part10.Value = ReadBitAsString(original: data, index: index, bitToCheck: 1);
                    passwords.UsersPasswords[i].UserInfo.Add(part10);

                    Item part11 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_11, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part11.Value = ReadBitAsString(original: data, index: index, bitToCheck: 2);
                    passwords.UsersPasswords[i].UserInfo.Add(part11);

                    Item part12 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_12, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part12.Value = ReadBitAsString(original: data, index: index, bitToCheck: 3);
                    passwords.UsersPasswords[i].UserInfo.Add(part12);

                    Item part13 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_13, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part13.Value = ReadBitAsString(original: data, index: index, bitToCheck: 4);
                    passwords.UsersPasswords[i].UserInfo.Add(part13);

                    Item part14 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_14, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part14.Value = ReadBitAsString(original: data, index: index, bitToCheck: 5);
                    passwords.UsersPasswords[i].UserInfo.Add(part14);

                    Item part15 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_15, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part15.Value = ReadBitAsString(original: data, index: index, bitToCheck: 6);
                    passwords.UsersPasswords[i].UserInfo.Add(part15);

                    Item part16 = new Item((ItemKeys)ItemKeysAmt8000.UserPart_16, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    part16.Value = ReadBitAsString(original: data, index: index, bitToCheck: 7);
                    passwords.UsersPasswords[i].UserInfo.Add(part16);

                    // Moves to the first byte of the next user, keeping the two-byte step.
                    index++;
                }
            }
            return passwords;
        }

        /// <summary>
        /// Reads a 96-user bitmap from bytes 9–20: user position ki + j is bit j of byte 9 + i, so
        /// user position 10 is bit 2 of byte 10. Each flag is appended to that user's UserInfo, so
        /// the order of entries in UserInfo follows the order in which these user readers are
        /// called.
        /// </summary>
        public PasswordWrapper ReadPasswordsActiveOnly(byte[] data, PasswordWrapper passwords)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_USUARIO_NAO_DESARMA))
            {
                int ki = 0;

                for (int i = 0; i < 12; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item notDisarm = new Item((ItemKeys)ItemKeysAmt8000.PasswordActiveOnly, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        notDisarm.Value = Convert.ToBoolean(data[i + 9] & (1 << j)).ToString();
                        passwords.UsersPasswords[ki + j].UserInfo.Add(notDisarm);
                    }
                    ki += 8;
                }

            }
            return passwords;
        }

        /// <summary>
        /// Same 12-byte, 96-user bitmap as ReadPasswordsActiveOnly, appending one bypass permission
        /// flag to each user's UserInfo.
        /// </summary>
        public PasswordWrapper ReadPasswordsByPass(byte[] data, PasswordWrapper passwords)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_USUARIO_PERMITIDO_BYPASS))
            {
                int ki = 0;
                for (int i = 0; i < 12; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item bypass = new Item((ItemKeys)ItemKeysAmt8000.PasswordBypass, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        bypass.Value = Convert.ToBoolean(data[i + 9] & (1 << j)).ToString();
                        passwords.UsersPasswords[ki + j].UserInfo.Add(bypass);

                    }
                    ki += 8;
                }

            }
            return passwords;
        }

        /// <summary>
        /// Same 12-byte, 96-user bitmap as ReadPasswordsActiveOnly, appending one stay-arm flag to
        /// each user's UserInfo.
        /// </summary>
        public PasswordWrapper ReadPasswordsStay(byte[] data, PasswordWrapper passwords)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_USUARIO_ARME_STAY))
            {
                int ki = 0;

                for (int i = 0; i < 12; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item fast = new Item((ItemKeys)ItemKeysAmt8000.PasswordFast, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                        fast.Value = Convert.ToBoolean(data[i + 9] & (1 << j)).ToString();
                        passwords.UsersPasswords[ki + j].UserInfo.Add(fast);
                    }
                    ki += 8;
                }
            }
            return passwords;
        }

        // Comunicacao
        public CommunicationWrapper ReadMonitoringOptions(byte[] data)
        {
            // Creates a new CommunicationWrapper and splits byte 9 of the options packet across
            // three lists: bits 0 and 1 go to RemoteAccess, bits 2, 4 and 5 to General, and bit 6
            // to PeriodicalTest. That PeriodicalTest entry becomes position 0, which
            // ReadPeriodicTestTime relies on when it inserts at positions 1 and 2.
            var communicationInfo = new CommunicationWrapper();

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MONIT_OPCOES_MONITORAMENTO))
            {
                int index = 9;

                Item PassWordRemote = new Item((ItemKeys)ItemKeysAmt8000.PassWordRemote, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                PassWordRemote.Value = ReadBitAsString(original: data, index: index, bitToCheck: 0);
                communicationInfo.RemoteAccess.Add(PassWordRemote);

                Item passwordVoice = new Item((ItemKeys)ItemKeysAmt8000.PassWordVoice, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                passwordVoice.Value = ReadBitAsString(original: data, index: index, bitToCheck: 1);
                communicationInfo.RemoteAccess.Add(passwordVoice);

                Item siafEnableCommun = new Item((ItemKeys)ItemKeysAmt8000.SiafEnableCommun, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                siafEnableCommun.Value = ReadBitAsString(original: data, index: index, bitToCheck: 2);
                communicationInfo.General.Add(siafEnableCommun);

                Item councilCertified = new Item((ItemKeys)ItemKeysAmt8000.CouncilCertified, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                councilCertified.Value = ReadBitAsString(original: data, index: index, bitToCheck: 4);
                communicationInfo.General.Add(councilCertified);

                Item eplOrAbr24H = new Item((ItemKeys)ItemKeysAmt8000.EplOrAbr24H, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                eplOrAbr24H.Value = ReadBitAsString(original: data, index: index, bitToCheck: 5);
                communicationInfo.General.Add(eplOrAbr24H);

                Item periodicalTest = new Item((ItemKeys)ItemKeysAmt8000.PeriodicalTest, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                periodicalTest.Value = ReadBitAsString(original: data, index: index, bitToCheck: 6);
                communicationInfo.PeriodicalTest.Add(periodicalTest);
            }

            return communicationInfo;
        }

        /// <summary>
        /// Reads eight phone numbers of ten bytes each from byte 9 and replaces PhoneNumbers with
        /// them. Each nibble is a symbol: 0 is padding, A is the digit zero, E is "*", F is "#" and
        /// D is a space. Example: bytes 0x12, 0xAE, 0xF0 give "12-AE-F0", then "12-AE-F", "12AEF",
        /// "120EF", "120*F" and finally "120*#".
        /// </summary>
        public CommunicationWrapper ReadPhoneNumbers(byte[] data, CommunicationWrapper communicationInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PSTN_NUMERO_TELEFONE))
            {
                var phones = new List<Item>();
                var phonesNumbers = new List<string>(8);
                int index = 9;

                for (int i = 0; i < 8; i++)
                {
                    // Each slot is added empty and overwritten right after, so phonesNumbers ends
                    // with exactly eight entries in packet order.
                    phonesNumbers.Add("");

                    var tempPhone = new byte[10];
                    for (int j = 0; j < 10; j++)
                    {
                        tempPhone[j] = data[index + j];
                    }
                    string tempconv = BitConverter.ToString(tempPhone);

                    // Removing "0" comes first so that zeros encoded as A survive; mapping A
                    // before removing 0 would delete them.
                    phonesNumbers[i] = tempconv.Replace("0", "").Replace("-", "").Replace("A", "0").Replace("E", "*").Replace("F", "#").Replace("D", " ");
                    // Number k therefore starts at byte 9 + 10k, and the eighth ends at byte 88.
                    index = index + 10;
                }

                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_1, phonesNumbers[0], (ItemType)ItemTypeAmt8000.Time));
                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_2, phonesNumbers[1], (ItemType)ItemTypeAmt8000.Time));
                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_3, phonesNumbers[2], (ItemType)ItemTypeAmt8000.Time));
                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_4, phonesNumbers[3], (ItemType)ItemTypeAmt8000.Time));
                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_5, phonesNumbers[4], (ItemType)ItemTypeAmt8000.Time));
                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_6, phonesNumbers[5], (ItemType)ItemTypeAmt8000.Time));
                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_7, phonesNumbers[6], (ItemType)ItemTypeAmt8000.Time));
                phones.Add(new Item((ItemKeys)ItemKeysAmt8000.PhoneNumber_8, phonesNumbers[7], (ItemType)ItemTypeAmt8000.Time));

                communicationInfo.PhoneNumbers = phones;
            }

            return communicationInfo;
        }

        /// <summary>
        /// Inserts an enabled flag at position 1 and the time at position 2 of PeriodicalTest, so
        /// ReadMonitoringOptions must already have placed one item there. On an empty list,
        /// Insert(1, ...) throws ArgumentOutOfRangeException. A value of 0xFF in either byte 9 or
        /// byte 10 marks the test as disabled, and the time is then reported as "00:00".
        /// </summary>
        public CommunicationWrapper ReadPeriodicTestTime(byte[] data, CommunicationWrapper communicationInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MONIT_TESTE_PERIODICO_HORARIO))
            {
                string tempTime = "";
                // Both bytes must differ from 0xFF; for example 0x08 with 0xFF still counts as
                // disabled.
                if (data[9] != 0xff && data[10] != 0xff)
                {
                    string tempOne = BitConverter.ToString(new byte[] { data[9] });
                    string tempDois = BitConverter.ToString(new byte[] { data[10] });
                    // Both bytes print as two hex digits, so 0x08 and 0x30 give "08:30".
                    tempTime = $"{tempOne.PadLeft(2, '0')}:{tempDois.PadLeft(2, '0')}";
                    communicationInfo.PeriodicalTest.Insert(1, new Item
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.PeriodicalTestStatus,
                        Value = "true",
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    });
                }
                else
                {
                    communicationInfo.PeriodicalTest.Insert(1, new Item
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.PeriodicalTestStatus,
                        Value = "false",
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    });
                    tempTime = "00:00";
                }

                // The time is inserted after the flag, so the list reads option, status, time
                // whatever the status turned out to be.
                communicationInfo.PeriodicalTest.Insert(2, new Item
                {
                    Key = (ItemKeys)ItemKeysAmt8000.PeriodicalTestTime,
                    Value = tempTime,
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                });
            }

            return communicationInfo;
        }

        /// <summary>
        /// Reads sixteen two-byte account codes from byte 9, one per partition, with the same
        /// nibble rule as passwords: 0 is dropped and A means zero. Example: 0x1A, 0x23 give
        /// "1A-23", then "1A23", then "1023". Items are appended, so calling twice yields 32
        /// entries.
        /// </summary>
        public CommunicationWrapper ReadMonitoringAccounts(byte[] data, CommunicationWrapper communicationInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MONIT_CONTA_MONITORAMENTO))
            {
                var accounts = new List<string>(16);
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    // Account k comes from bytes 9 + 2k and 10 + 2k.
                    string tempconv = BitConverter.ToString(new byte[] { data[index], data[index + 1] });
                    accounts.Add(tempconv.Replace("0", "").Replace("-", "").Replace("A", "0"));
                    index = index + 2;
                }

                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_1, accounts[0], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_2, accounts[1], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_3, accounts[2], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_4, accounts[3], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_5, accounts[4], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_6, accounts[5], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_7, accounts[6], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_8, accounts[7], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_9, accounts[8], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_10, accounts[9], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_11, accounts[10], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_12, accounts[11], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_13, accounts[12], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_14, accounts[13], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_15, accounts[14], (ItemType)ItemTypeAmt8000.Time));
                communicationInfo.MonitoringAccounts.Add(new Item((ItemKeys)ItemKeysAmt8000.MonitAccountPartition_16, accounts[15], (ItemType)ItemTypeAmt8000.Time));
            }

            return communicationInfo;
        }

        /// <summary>
        /// Creates the PGM list that the other PGM readers work on: numberOfPgms entries of two
        /// bytes each from byte 9, operation mode then activation event, both in decimal. Returns
        /// null when the packet does not match, so callers must not pass that result on to the
        /// other PGM readers.
        /// </summary>
        public PgmWrapper ReadPgmOperationMode(byte[] data, int numberOfPgms)
        {
            PgmWrapper setupPGM = null;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_MODO_OPERACAO))
            {
                setupPGM = new PgmWrapper();
                int index = 9;

                for (int i = 0; i < numberOfPgms; i++)
                {
                    Item operationMode = new Item((ItemKeys)ItemKeysAmt8000.PgmOperationMode, string.Empty, (ItemType)ItemTypeAmt8000.Integer);
                    Item eventActivation = new Item((ItemKeys)ItemKeysAmt8000.PgmEventActivation, string.Empty, (ItemType)ItemTypeAmt8000.Integer);
                    // Item Ids are zero-based strings while the Pgm itself is numbered from 1, so
                    // PGM 1 carries Id "0" on both items.
                    eventActivation.Id = i.ToString();
                    operationMode.Id = eventActivation.Id;

                    // PGM i reads bytes 9 + 2i and 10 + 2i in that order.
                    operationMode.Value = Convert.ToString(data[index++]);
                    eventActivation.Value = Convert.ToString(data[index++]);

                    Pgm pgm = new Pgm(i + 1) { OperationMode = operationMode, ActivationEvent = eventActivation };
                    setupPGM.PGMs.Add(pgm);

                }

            }

            return setupPGM;
        }

        /// <summary>
        /// One decimal byte per PGM from byte 9, written to PGMs[i]. numberOfPgms must not exceed
        /// the size of the list built by ReadPgmOperationMode.
        /// </summary>
        public PgmWrapper ReadPgmTime(byte[] data, PgmWrapper pgmInfo, int numberOfPgms)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_TEMPO_LIGADA))
            {
                int index = 9;

                for (int i = 0; i < numberOfPgms; i++)
                {
                    Item time = new Item((ItemKeys)ItemKeysAmt8000.PgmTime, string.Empty, (ItemType)ItemTypeAmt8000.Time);

                    time.Id = i.ToString();
                    time.Value = Convert.ToString(data[index++]);

                    pgmInfo.PGMs[i].Time = time;
                }

            }

            return pgmInfo;
        }

        /// <summary>
        /// Always reads 16 bytes from byte 9 and writes PGMs[0] to PGMs[15], so the list must hold
        /// at least 16 PGMs whatever count ReadPgmOperationMode was given.
        /// </summary>
        public PgmWrapper ReadPgmPartition(byte[] data, PgmWrapper pgmInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_PARTICAO))
            {
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    Item partition = new Item((ItemKeys)ItemKeysAmt8000.PgmPartition, string.Empty, (ItemType)ItemTypeAmt8000.Integer);
                    partition.Id = i.ToString();
                    partition.Value = Convert.ToString(data[index++]);
                    pgmInfo.PGMs[i].Partition = partition;
                }

            }

            return pgmInfo;
        }

        /// <summary>
        /// Gives each of the first 16 PGMs eight Day entries, Sunday through Saturday plus
        /// holidays, and marks day j enabled from bit j of byte 9 + i. ReadPgmAutoOnTime,
        /// ReadPgmAutoOffDays and ReadPgmAutoOffTime index these Day entries, so this call must
        /// come first. A second call would append eight more days per PGM while still writing to
        /// positions 0–7.
        /// </summary>
        public PgmWrapper ReadPgmAutoOnDays(byte[] data, PgmWrapper pgmInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_DIA_SEMANA_LIGAR))
            {
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Domingo"));
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Segunda-Feira"));
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Terça-Feira"));
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Quarta-Feira"));
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Quinta-Feira"));
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Sexta-Feira"));
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Sábado"));
                    pgmInfo.PGMs[i].ScheduledOnOff.Add(new Day("Feriados"));

                    for (int j = 0; j < 8; j++)
                    {
                        Item enable = new Item()
                        {
                            Key = (ItemKeys)ItemKeysAmt8000.PgmDayToOn,
                            Value = Convert.ToBoolean(data[index + i] & (1 << j)).ToString(),
                            TargetType = (ItemType)ItemTypeAmt8000.Boolean
                        };
                        pgmInfo.PGMs[i].ScheduledOnOff[j].Items.Add(enable);
                    }
                }

            }
            return pgmInfo;
        }

        /// <summary>
        /// Reads eight three-byte records from byte 8: a selector byte whose integer division by 8
        /// picks the PGM, then hour and minute bytes printed as two hex digits. Record i goes to
        /// Day i of that PGM. Example: selector 19 gives 19 / 8 = 2, the third PGM, and bytes 0x07,
        /// 0x45 give "07:45".
        /// </summary>
        public PgmWrapper ReadPgmAutoOnTime(byte[] data, PgmWrapper pgmInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_HORA_LIGAR))
            {
                int index = 8;

                for (int i = 0; i < 8; i++)
                {
                    // The selector is read before the embedded assignments below move index
                    // forward.
                    int tempValue = data[index] / 8;
                    Item tmpOnTime = new Item
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.PgmTimeToOn,
                        Value = $"{BitConverter.ToString(new byte[] { data[index = index + 1] }).PadLeft(2, '0')}" + $":{BitConverter.ToString(new byte[] { data[index = index + 1] }).PadLeft(2, '0')}",
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    // The selected PGM must already have its eight Day entries from
                    // ReadPgmAutoOnDays, and tempValue must stay below the PGM count.
                    pgmInfo.PGMs[tempValue].ScheduledOnOff[i].Items.Add(tmpOnTime);

                    index++;
                }

            }

            return pgmInfo;
        }

        /// <summary>
        /// Adds an off flag to the Day entries that ReadPgmAutoOnDays created, bit j of byte 9 + i
        /// for day j of PGM i. It creates no days, so it must come after that call.
        /// </summary>
        public PgmWrapper ReadPgmAutoOffDays(byte[] data, PgmWrapper pgmInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_DIA_SEMANA_DESLIGAR))
            {
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        Item enable = new Item()
                        {
                            Key = (ItemKeys)ItemKeysAmt8000.PgmDayToOff,
                            Value = Convert.ToBoolean(data[index + i] & (1 << j)).ToString(),
                            TargetType = (ItemType)ItemTypeAmt8000.Boolean
                        };
                        pgmInfo.PGMs[i].ScheduledOnOff[j].Items.Add(enable);
                    }
                }

            }

            return pgmInfo;

        }

        /// <summary>
        /// Uses the same three-byte record layout as ReadPgmAutoOnTime, appending the off time to
        /// Day i of the PGM chosen by selector / 8.
        /// </summary>
        public PgmWrapper ReadPgmAutoOffTime(byte[] data, PgmWrapper pgmInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_HORA_DESLIGAR))
            {
                int index = 8;

                for (int i = 0; i < 8; i++)
                {
                    int tempValue = data[index] / 8;
                    Item tmpOffTime = new Item
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.PgmTimeToOff,
                        Value = $"{BitConverter.ToString(new byte[] { data[index = index + 1] }).PadLeft(2, '0')}" + $":{BitConverter.ToString(new byte[] { data[index = index + 1] }).PadLeft(2, '0')}",
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };

                    pgmInfo.PGMs[tempValue].ScheduledOnOff[i].Items.Add(tmpOffTime);

                    index++;
                }

            }

            return pgmInfo;
        }

        /// <summary>
        /// Each call appends 80 new holidays and then fills positions offsetPgm * 80 through
        /// offsetPgm * 80 + 79. Calls must therefore run with offsets 0, 1, 2 and so on, in order
        /// and each exactly once. Offset 1 fills positions 80–159, which exist only after the
        /// offset-0 call has added the first 80 and this call has added the next 80.
        /// </summary>
        public PgmWrapper ReadPgmHolydays(byte[] data, PgmWrapper pgmInfo, int offsetPgm)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_PGM_LIGA_DESLIGA_FERIADOS))
            {
                // Eight groups of ten holidays. The titles restart at "Feriado 0" for each group,
                // so titles repeat across the 80 entries.
                for (int j = 0; j < 8; j++)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        string title = $"Feriado {i}";
                        pgmInfo.Holidays.Add(new Holiday(title));
                    }

                }

                int index = 9;

                for (int i = (offsetPgm * 80); i < ((offsetPgm + 1) * 80); i++)
                {
                    // Two bytes print as hex digit pairs joined by a slash, so a pair of zero
                    // bytes gives "00/00".
                    string tmpValue = $"{BitConverter.ToString(new byte[] { data[index] }).PadLeft(2, '0')}/{BitConverter.ToString(new byte[] { data[index = index + 1] }).PadLeft(2, '0')}";

                    Item date = new Item
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.Holiday,
                        Value = tmpValue.ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    pgmInfo.Holidays[i].Items.Add(date);

                    Item enable = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EnableOrNot,
                        Value = "false",
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };

                    // An all-zero pair, "00/00", marks an unused slot; any other value is flagged
                    // enabled.
                    if (date.Value != "00/00")
                    {
                        enable.Value = "true";
                    }

                    pgmInfo.Holidays[i].Items.Add(enable);

                    index = index + 2;
                }
            }

            return pgmInfo;

        }

        //IP
        public IpMonitoringWrapper ReadIpAddress(byte[] data)
        {
            // Creates the IP monitoring wrapper, or returns null when the packet does not match,
            // and adds two dotted addresses from bytes 9–12 and 13–16 as the first entry of
            // Server1 and Server2. ReadPortNumber, ReadDnsAddress and the IP ReadMonitoringOptions
            // append after it, so each server list's order follows the call order.
            IpMonitoringWrapper ipMonitoringInfo = null;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MONIT_IP_ENDERECO_IP_DESTINO))
            {
                ipMonitoringInfo = new IpMonitoringWrapper();
                int index = 9;

                for (int i = 0; i < 2; i++)
                {
                    Item ipConfiguration = new Item((ItemKeys)ItemKeysAmt8000.IpMonitIpAddress, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    ipConfiguration.Value = $"{Convert.ToString(data[index])}." + $"{Convert.ToString(data[index + 1])}." + $"{Convert.ToString(data[index + 2])}." + $"{Convert.ToString(data[index + 3])}";
                    index = index + 4;

                    // The first address always goes to Server1 and the second to Server2, which
                    // keeps the two lists aligned entry by entry.
                    if (i == 0)
                    {
                        ipMonitoringInfo.Server1.Add(ipConfiguration);
                    }
                    else
                    {
                        ipMonitoringInfo.Server2.Add(ipConfiguration);
                    }
                }

            }
            return ipMonitoringInfo;
        }

        /// <summary>
        /// Two big-endian 16-bit ports from bytes 9–10 and 11–12: high byte times 256 plus low
        /// byte, so 0x1F, 0x90 give 31 * 256 + 144 = 8080. ipMonitoringInfo must be the non-null
        /// wrapper from ReadIpAddress.
        /// </summary>
        public IpMonitoringWrapper ReadPortNumber(byte[] data, IpMonitoringWrapper ipMonitoringInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MONIT_IP_PORTA_IP_DESTINO))
            {
                int index = 9;

                for (int i = 0; i < 2; i++)
                {
                    Item portNumber = new Item((ItemKeys)ItemKeysAmt8000.IpMonitIpPortNumber, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    portNumber.Value = $"{Convert.ToString(data[index] * 256 + data[index + 1])}";
                    index = index + 2;

                    if (i == 0)
                    {
                        ipMonitoringInfo.Server1.Add(portNumber);
                    }
                    else
                    {
                        ipMonitoringInfo.Server2.Add(portNumber);
                    }
                }
            }

            return ipMonitoringInfo;
        }

        /// <summary>
        /// Two fixed 40-byte fields at byte 9 and byte 49, decoded as UTF-8 with every NUL
        /// character removed, so names padded with zero bytes come out trimmed.
        /// </summary>
        public IpMonitoringWrapper ReadDnsAddress(byte[] data, IpMonitoringWrapper ipMonitoringInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MONIT_IP_NOME_DOMINIO_DESTINO))
            {
                int index = 9;
                Item url1 = new Item((ItemKeys)ItemKeysAmt8000.IpMonitUrl, string.Empty, (ItemType)ItemTypeAmt8000.Time);

                url1.Value = Encoding.UTF8.GetString(data, index, 40).Replace("\0", "");
                ipMonitoringInfo.Server1.Add(url1);
                index = index + 40;

                Item url2 = new Item((ItemKeys)ItemKeysAmt8000.IpMonitUrl, string.Empty, (ItemType)ItemTypeAmt8000.Time);

                url2.Value = Encoding.UTF8.GetString(data, index, 40).Replace("\0", "");
                ipMonitoringInfo.Server2.Add(url2);
            }

            return ipMonitoringInfo;
        }

        /// <summary>
        /// Byte 9 bits 0 and 1 give the first enable flag of server 1 and server 2; bits 2 and 3
        /// give their second enable flag. The flags are appended to Server1 and Server2
        /// alternately.
        /// </summary>
        public IpMonitoringWrapper ReadMonitoringOptions(byte[] data, IpMonitoringWrapper ipMonitoringInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MONIT_IP_OPCOES_ENVIO_EVENTO_IP))
            {
                Item itemS1C1 = new Item((ItemKeys)ItemKeysAmt8000.IpMonitEnableIpDomain, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                itemS1C1.Value = ReadBitAsString(original: data, index: 9, bitToCheck: 0);
                ipMonitoringInfo.Server1.Add(itemS1C1);

                Item itemS2C1 = new Item((ItemKeys)ItemKeysAmt8000.IpMonitEnableIpDomain, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                itemS2C1.Value = ReadBitAsString(original: data, index: 9, bitToCheck: 1);
                ipMonitoringInfo.Server2.Add(itemS2C1);

                Item itemS1C2 = new Item((ItemKeys)ItemKeysAmt8000.IpMonitEnableIpDomain2, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                itemS1C2.Value = ReadBitAsString(original: data, index: 9, bitToCheck: 2);
                ipMonitoringInfo.Server1.Add(itemS1C2);

                Item itemS2C2 = new Item((ItemKeys)ItemKeysAmt8000.IpMonitEnableIpDomain2, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                itemS2C2.Value = ReadBitAsString(original: data, index: 9, bitToCheck: 3);
                ipMonitoringInfo.Server2.Add(itemS2C2);

            }
            return ipMonitoringInfo;
        }

        // Dados ethernet

        public EthernetWrapper ReadLocalIpAddressAmt8000(byte[] data)
        {
            // Creates the Ethernet wrapper, or returns null when the packet does not match, with
            // the local address from bytes 9–12 as the first IpConfigurations item. The mask,
            // gateway, DNS and discovery readers append after it in call order, so positions in
            // IpConfigurations depend on that order.
            EthernetWrapper ethernetInfo = null;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ETH_ENDERECO_IP_LOCAL))
            {
                ethernetInfo = new EthernetWrapper();
                int index = 9;

                Item IpConf = new Item((ItemKeys)ItemKeysAmt8000.IpConfiguration, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                IpConf.Value = $"{Convert.ToString(data[index])}." + $"{Convert.ToString(data[index + 1])}." + $"{Convert.ToString(data[index + 2])}." + $"{Convert.ToString(data[index + 3])}";
                ethernetInfo.IpConfigurations.Add(IpConf);
            }
            return ethernetInfo;
        }

        public EthernetWrapper ReadLocalSubnetMaskAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ETH_MASCARA_SUBREDE_LOCAL))
            {
                int index = 9;

                Item subNetMask = new Item((ItemKeys)ItemKeysAmt8000.Mask, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                subNetMask.Value = $"{Convert.ToString(data[index])}." + $"{Convert.ToString(data[index + 1])}." + $"{Convert.ToString(data[index + 2])}." + $"{Convert.ToString(data[index + 3])}";
                ethernetInfo.IpConfigurations.Add(subNetMask);

            }
            return ethernetInfo;
        }

        /// <summary>
        /// Bytes 9–12 as a dotted decimal gateway, appended after whatever items are already in
        /// IpConfigurations.
        /// </summary>
        public EthernetWrapper ReadGatewayAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ETH_GATEWAY_LOCAL))
            {
                int index = 9;

                Item defaultGateway = new Item((ItemKeys)ItemKeysAmt8000.Gateway, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                defaultGateway.Value = $"{Convert.ToString(data[index])}." + $"{Convert.ToString(data[index + 1])}." + $"{Convert.ToString(data[index + 2])}." + $"{Convert.ToString(data[index + 3])}";
                ethernetInfo.IpConfigurations.Add(defaultGateway);
            }
            return ethernetInfo;
        }

        /// <summary>
        /// Two addresses from bytes 9–12 and 13–16, appended as DnsServer1 and then DnsServer2.
        /// </summary>
        public EthernetWrapper ReadDnsServersAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ETH_SERVIDOR_DNS_PARA_ETHERNET))
            {
                int index = 9;

                Item dnsServer1 = new Item((ItemKeys)ItemKeysAmt8000.DnsServer1, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                dnsServer1.Value = $"{Convert.ToString(data[index])}." + $"{Convert.ToString(data[index + 1])}." + $"{Convert.ToString(data[index + 2])}." + $"{Convert.ToString(data[index + 3])}";
                ethernetInfo.IpConfigurations.Add(dnsServer1);
                index = index + 4;

                Item dnsServer2 = new Item((ItemKeys)ItemKeysAmt8000.DnsServer2, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                dnsServer2.Value = $"{Convert.ToString(data[index])}." + $"{Convert.ToString(data[index + 1])}." + $"{Convert.ToString(data[index + 2])}." + $"{Convert.ToString(data[index + 3])}";
                ethernetInfo.IpConfigurations.Add(dnsServer2);
            }
            return ethernetInfo;
        }

        /// <summary>
        /// Sets the value of the existing LinkTestPeriod item to byte 9 in decimal. The item is not
        /// created here, so the wrapper must supply it.
        /// </summary>
        public EthernetWrapper ReadEthernetKeepAliveAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ETH_TEMPO_KEEPALIVE))
            {
                ethernetInfo.LinkTestPeriod.Value = Convert.ToString(data[9]);
            }
            return ethernetInfo;
        }

        /// <summary>
        /// Only bit 0 of byte 9 is read, as the discovery flag; masking with 1 drops the other
        /// seven bits.
        /// </summary>
        public EthernetWrapper ReadEthernetOptionsAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_ETH_OPCOES_ETHERNET_LOCAL))
            {
                int index = 9;
                Item discovery = new Item((ItemKeys)ItemKeysAmt8000.Discovery, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                discovery.Value = Convert.ToBoolean(data[index] & 1).ToString();
                ethernetInfo.IpConfigurations.Add(discovery);
            }
            return ethernetInfo;

        }

        /// <summary>
        /// The network name is a 32-byte field from byte 9, decoded as ISO-8859-1, where each byte
        /// maps to exactly one character, with padding NULs removed.
        /// </summary>
        public EthernetWrapper ReadWifiSsidAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_WIFI_SSID_REDE))
            {
                int index = 9;
                Item ssid = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.WifiSSID,
                    Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 32).Replace("\0", ""),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };
                index = index + 32;
                ethernetInfo.WifiConfiguration.Add(ssid);

            }
            return ethernetInfo;
        }

        /// <summary>
        /// Same decoding as the SSID, but the field is 40 bytes long.
        /// </summary>
        public EthernetWrapper ReadWifiPasswordAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_WIFI_SENHA_REDE))
            {
                int index = 9;
                Item password = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.WiFIPassword,
                    Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 40).Replace("\0", ""),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };
                index = index + 40;
                ethernetInfo.WifiConfiguration.Add(password);

            }
            return ethernetInfo;
        }

        /// <summary>
        /// Byte 9 in decimal becomes an integer item appended to WifiConfiguration.
        /// </summary>
        public EthernetWrapper ReadWifiSecurityAmt8000(byte[] data, EthernetWrapper ethernetInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_WIFI_TIPO_SEGURANCA))
            {
                int index = 9;

                Item security = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.WiFiSecurity,
                    Value = Convert.ToString(data[index++]),
                    TargetType = (ItemType)ItemTypeAmt8000.Integer
                };

                ethernetInfo.WifiConfiguration.Add(security);
            }

            return ethernetInfo;
        }

        /// <summary>
        /// Decodes one 32-byte Latin-1 name from byte 9 and appends it to the caller's list, so
        /// repeated calls with successive packets build up the list of available networks.
        /// </summary>
        public List<Item> ReadWifiSsidsAvailables(byte[] data, List<Item> wifiAvailables)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_WIFI_LISTA_SSID_REDES_DISPONIVEIS))
            {
                int index = 9;

                Item ssidAvailable = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.WiFiAvailables,
                    Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 32).Replace("\0", ""),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };
                index = index + 16;

                wifiAvailables.Add(ssidAvailable);

            }

            return wifiAvailables;
        }

        //dados GPRS

        public GprsWrapper ReadGprsUserLoginAmt8000(byte[] data)
        {
            // Creates the GPRS wrapper, or returns null when the packet does not match, with two
            // 16-byte UTF-8 user names at bytes 9 and 25, the first for SimCard1 and the second
            // for SimCard2.
            GprsWrapper gprsInfo = null;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_LOGIN))
            {
                gprsInfo = new GprsWrapper();

                int index = 9;
                Item user1 = new Item((ItemKeys)ItemKeysAmt8000.GprsUserName, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                user1.Value = Encoding.UTF8.GetString(data, index, 16).Replace("\0", "");
                gprsInfo.SimCard1.Add(user1);
                index = index + 16;

                Item user2 = new Item((ItemKeys)ItemKeysAmt8000.GprsUserName, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                user2.Value = Encoding.UTF8.GetString(data, index, 16).Replace("\0", "");
                gprsInfo.SimCard2.Add(user2);
                index = index + 16;

            }
            return gprsInfo;

        }

        /// <summary>
        /// Two 16-byte UTF-8 fields at bytes 9 and 25, appended to the SIM lists after the user
        /// names when ReadGprsUserLoginAmt8000 ran first.
        /// </summary>
        public GprsWrapper ReadGprsPasswordAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_SENHA))
            {
                int index = 9;
                Item password1 = new Item((ItemKeys)ItemKeysAmt8000.GprsPassword, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                password1.Value = Encoding.UTF8.GetString(data, index, 16).Replace("\0", "");
                gprsInfo.SimCard1.Add(password1);
                index = index + 16;

                Item password2 = new Item((ItemKeys)ItemKeysAmt8000.GprsPassword, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                password2.Value = Encoding.UTF8.GetString(data, index, 16).Replace("\0", "");
                gprsInfo.SimCard2.Add(password2);
            }
            return gprsInfo;

        }

        /// <summary>
        /// Two 34-byte Latin-1 fields at bytes 9 and 43, one per SIM, with NUL padding removed.
        /// </summary>
        public GprsWrapper ReadGprsApnAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_APN))
            {
                int index = 9;
                Item apn1 = new Item((ItemKeys)ItemKeysAmt8000.GprsApn, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                apn1.Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 34).Replace("\0", "");
                gprsInfo.SimCard1.Add(apn1);
                index = index + 34;

                Item apn2 = new Item((ItemKeys)ItemKeysAmt8000.GprsApn, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                apn2.Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 34).Replace("\0", "");
                gprsInfo.SimCard2.Add(apn2);
                index = index + 34;

            }
            return gprsInfo;

        }

        /// <summary>
        /// Two 4-byte fields at bytes 9 and 13, read as UTF-8 text with NUL padding removed.
        /// </summary>
        public GprsWrapper ReadGprsPinAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_SIMCARD_PIN))
            {
                int index = 9;
                Item pin1 = new Item((ItemKeys)ItemKeysAmt8000.GprsPin, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                pin1.Value = Encoding.UTF8.GetString(data, index, 4).Replace("\0", "");
                gprsInfo.SimCard1.Add(pin1);
                index = index + 4;

                Item pin2 = new Item((ItemKeys)ItemKeysAmt8000.GprsPin, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                pin2.Value = Encoding.UTF8.GetString(data, index, 4).Replace("\0", "");
                gprsInfo.SimCard2.Add(pin2);
            }
            return gprsInfo;

        }

        /// <summary>
        /// Two addresses, built by GetAddress from bytes 9–12 and 13–16, go to DnsServer in that
        /// order.
        /// </summary>
        public GprsWrapper ReadGprsDnsServersAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_SERVIDOR_DNS))
            {
                int index = 9;
                Item dnsServer1 = new Item((ItemKeys)ItemKeysAmt8000.GprsDnsServer1, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                dnsServer1.Value = GetAddress(data, index);
                gprsInfo.DnsServer.Add(dnsServer1);
                index = index + 4;

                Item dnsServer2 = new Item((ItemKeys)ItemKeysAmt8000.GprsDnsServer2, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                dnsServer2.Value = GetAddress(data, index);
                gprsInfo.DnsServer.Add(dnsServer2);
                index = index + 4;

            }
            return gprsInfo;

        }

        /// <summary>
        /// Sets the existing GprsLinkTestPeriod item to byte 9 in decimal; gprsInfo must already
        /// carry that item.
        /// </summary>
        public GprsWrapper ReadGprsKeepAliveAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_TEMPO_KEEPALIVE))
            {
                gprsInfo.GprsLinkTestPeriod.Value = Convert.ToString(data[9]);
            }
            return gprsInfo;

        }

        /// <summary>
        /// Sets the existing TimeBetweenReconnections item to byte 9 in decimal.
        /// </summary>
        public GprsWrapper ReadGprsReconnectionTimeAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_TEMPO_RECONEXAO))
            {
                gprsInfo.TimeBetweenReconnections.Value = Convert.ToString(data[9]);
            }
            return gprsInfo;
        }

        /// <summary>
        /// Bits 0–3 of byte 9 give four flags. The two SIM enable flags are put at position 0 with
        /// Insert, so they come first in SimCard1 and SimCard2 whatever was added earlier. The two
        /// SMS flags are appended.
        /// </summary>
        public GprsWrapper ReadGprsOptionsAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_OPCOES))
            {
                int index = 9;
                Item enable1 = new Item((ItemKeys)ItemKeysAmt8000.GprsEnableSim, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                enable1.Value = Convert.ToBoolean(data[index] & 1).ToString();
                gprsInfo.SimCard1.Insert(0, enable1);

                Item enable2 = new Item((ItemKeys)ItemKeysAmt8000.GprsEnableSim, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                enable2.Value = Convert.ToBoolean(data[index] & 2).ToString();
                gprsInfo.SimCard2.Insert(0, enable2);

                Item enableSmsForOtherEvents = new Item((ItemKeys)ItemKeysAmt8000.GprsEnableSmsForOtherEvents, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                enableSmsForOtherEvents.Value = Convert.ToBoolean(data[index] & 4).ToString();
                gprsInfo.SMS.Add(enableSmsForOtherEvents);

                Item enableSmsForOtherEvents2 = new Item((ItemKeys)ItemKeysAmt8000.GprsEnableSmsForOtherEvents2, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                enableSmsForOtherEvents2.Value = Convert.ToBoolean(data[index] & 8).ToString();
                gprsInfo.SMS.Add(enableSmsForOtherEvents2);
            }
            return gprsInfo;

        }

        /// <summary>
        /// Bits 0–3 of byte 9 give one flag per mobile phone 1–4, so 0x05 enables phones 1 and 3.
        /// </summary>
        public GprsWrapper ReadGprsSmsEventsAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_EVENTOS_ENVIADOS_POR_SMS))
            {
                int index = 9;
                Item eventsMobilePhone1 = new Item((ItemKeys)ItemKeysAmt8000.GprsEventsMobilePhone1, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                eventsMobilePhone1.Value = Convert.ToBoolean(data[index] & 1).ToString();
                gprsInfo.SmsEvents.Add(eventsMobilePhone1);

                Item eventsMobilePhone2 = new Item((ItemKeys)ItemKeysAmt8000.GprsEventsMobilePhone2, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                eventsMobilePhone2.Value = Convert.ToBoolean(data[index] & 2).ToString();
                gprsInfo.SmsEvents.Add(eventsMobilePhone2);

                Item eventsMobilePhone3 = new Item((ItemKeys)ItemKeysAmt8000.GprsEventsMobilePhone3, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                eventsMobilePhone3.Value = Convert.ToBoolean(data[index] & 4).ToString();
                gprsInfo.SmsEvents.Add(eventsMobilePhone3);

                Item eventsMobilePhone4 = new Item((ItemKeys)ItemKeysAmt8000.GprsEventsMobilePhone4, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                eventsMobilePhone4.Value = Convert.ToBoolean(data[index] & 8).ToString();
                gprsInfo.SmsEvents.Add(eventsMobilePhone4);

            }
            return gprsInfo;
        }

        /// <summary>
        /// Five ten-byte numbers from byte 9, using the same nibble coding as ReadPhoneNumbers,
        /// appended to SmsPhoneNumbers.
        /// </summary>
        public GprsWrapper ReadGprsSmsPhoneNumbersAmt8000(byte[] data, GprsWrapper gprsInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_GPRS_TELEFONE_SMS))
            {
                int index = 9;

                for (int i = 0; i < 5; i++)
                {
                    Item phone = new Item((ItemKeys)ItemKeysAmt8000.GprsSmsMobilePhone, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    var numero = new byte[10];

                    for (int j = index; j < index + 10; j++)
                    {
                        // Copies one byte at a time into position j - index, so numero ends up
                        // holding bytes index to index + 9.
                        Array.Copy(new byte[] { data[j] }, 0, numero, j - index, 1);
                    }

                    // Removing "0" before mapping A keeps the zeros encoded as A, as in
                    // ReadPhoneNumbers.
                    var phoneNumber = BitConverter.ToString(numero).Replace("0", "");
                    phoneNumber = phoneNumber.Replace("-", "").Replace("A", "0").Replace("D", " ").Replace("E", "*").Replace("F", "#");
                    phone.Value = phoneNumber;
                    gprsInfo.SmsPhoneNumbers.Add(phone);

                    index = index + 10;
                }

            }
            return gprsInfo;

        }

        public ProgrammedActvDctvWrapper ReadAutoArmDaysAmt8000(byte[] data)
        {
            // Creates the scheduling wrapper, or returns null when the packet does not match, with
            // eight Day entries (Sunday to Saturday, then holidays), each marked from bit j of
            // byte 9. The later auto-arm and auto-disarm readers index these eight days, so this
            // call must come first.
            ProgrammedActvDctvWrapper prgmdInfo = null;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_ARME_AGENDADO_DIAS))
            {
                prgmdInfo = new ProgrammedActvDctvWrapper();
                prgmdInfo.Days.Add(new Day("Domingo"));
                prgmdInfo.Days.Add(new Day("Segunda-Feira"));
                prgmdInfo.Days.Add(new Day("Terça-Feira"));
                prgmdInfo.Days.Add(new Day("Quarta-Feira"));
                prgmdInfo.Days.Add(new Day("Quinta-Feira"));
                prgmdInfo.Days.Add(new Day("Sexta-Feira"));
                prgmdInfo.Days.Add(new Day("Sábado"));
                prgmdInfo.Days.Add(new Day("Feriados"));

                int index = 9;

                for (int j = 0; j < 8; j++)
                {
                    Item enable = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ActiveDays,
                        Value = Convert.ToBoolean(data[index] & (1 << j)).ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };
                    prgmdInfo.Days[j].Items.Add(enable);
                }

            }
            return prgmdInfo;

        }

        /// <summary>
        /// Eight two-byte hour and minute pairs from byte 9, one per Day in the same order, each
        /// printed as hex digit pairs: 0x06, 0x15 give "06:15".
        /// </summary>
        public ProgrammedActvDctvWrapper ReadAutoArmTimeAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_ARME_AGENDADO_HORA))
            {
                int index = 9;

                for (int i = 0; i < 8; i++)
                {
                    Item tmpTime = new Item
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.ActiveHour,
                        Value = $"{BitConverter.ToString(new byte[] { data[index] }).PadLeft(2, '0')}:{BitConverter.ToString(new byte[] { data[index + 1] }).PadLeft(2, '0')}",
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    prgmdInfo.Days[i].Items.Add(tmpTime);
                    index = index + 2;
                }

            }

            return prgmdInfo;
        }

        /// <summary>
        /// Bit j of byte 9 adds a disarm flag to Day j, after the arm flag and time already held by
        /// that day.
        /// </summary>
        public ProgrammedActvDctvWrapper ReadAutoDisarmDaysAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_DESARME_AGENDADO_DIAS))
            {
                int index = 9;

                for (int j = 0; j < 8; j++)
                {

                    Item enable = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.DisactiveDays,
                        Value = Convert.ToBoolean(data[index] & (1 << j)).ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };
                    prgmdInfo.Days[j].Items.Add(enable);
                }

            }

            return prgmdInfo;

        }

        /// <summary>
        /// Same pair layout as ReadAutoArmTimeAmt8000, appending the disarm time to each Day.
        /// </summary>
        public ProgrammedActvDctvWrapper ReadAutoDisarmTimeAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_DESARME_AGENDADO_HORA))
            {
                int index = 9;

                for (int i = 0; i < 8; i++)
                {
                    Item tmpTime = new Item
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.DisactiveHour,
                        Value = $"{BitConverter.ToString(new byte[] { data[index] }).PadLeft(2, '0')}:{BitConverter.ToString(new byte[] { data[index + 1] }).PadLeft(2, '0')}",
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    prgmdInfo.Days[i].Items.Add(tmpTime);
                    index = index + 2;
                }

            }

            return prgmdInfo;

        }

        /// <summary>
        /// Replaces SyncInterval with byte 9 in decimal.
        /// </summary>
        public ProgrammedActvDctvWrapper ReadDateTimeSincIntervalTimeAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_TEMPO_SINCRO_DATA_HORA))
            {
                int index = 9;
                prgmdInfo.SyncInterval = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.TimeSyncInterval,
                    Value = Convert.ToString(data[index]),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };
            }

            return prgmdInfo;
        }

        /// <summary>
        /// Appends ten holidays titled "Feriado 0" to "Feriado 9" and fills positions 0–9 from
        /// two-byte pairs starting at byte 9. Holidays must be empty on entry for the titles and
        /// values to line up. "00/00" marks a disabled slot.
        /// </summary>
        public ProgrammedActvDctvWrapper ReadHolydaysAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_A_D_AGENDADO_FERIADOS))
            {
                for (int i = 0; i < 10; i++)
                {
                    string title = $"Feriado {i}";
                    prgmdInfo.Holidays.Add(new Holiday(title));
                }

                int index = 9;

                for (int i = 0; i < 10; i++)
                {
                    // Holiday k reads bytes 9 + 2k and 10 + 2k as two hex digit pairs joined by a
                    // slash.
                    var tmpValue = $"{BitConverter.ToString(new byte[] { data[index] }).PadLeft(2, '0')}/{BitConverter.ToString(new byte[] { data[index + 1] }).PadLeft(2, '0')}";
                    Item date = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.Holiday,
                        Value = tmpValue.ToString(),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    prgmdInfo.Holidays[i].Items.Add(date);

                    Item enable = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.EnableOrNot,
                        Value = "false",
                        TargetType = (ItemType)ItemTypeAmt8000.Boolean
                    };

                    if (date.Value != "00/00")
                    {
                        enable.Value = "true";
                    }

                    prgmdInfo.Holidays[i].Items.Add(enable);

                    index = index + 2;

                }
            }

            return prgmdInfo;

        }

        /// <summary>
        /// Sixteen partition flags from two bytes: partition n is bit (n - 1) % 8 of byte 9 + (n -
        /// 1) / 8, so partition 11 is bit 2 of byte 10.
        /// </summary>
        public ProgrammedActvDctvWrapper ReadPartitionsAutoArmAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_AUTO_ARME_PARTICAO))
            {
                int index = 9;

                ItemKeysAmt8000[] array = new ItemKeysAmt8000[] { ItemKeysAmt8000.AlarmPart_1,
                    ItemKeysAmt8000.AlarmPart_2, ItemKeysAmt8000.AlarmPart_3,
                    ItemKeysAmt8000.AlarmPart_4, ItemKeysAmt8000.AlarmPart_5,
                    ItemKeysAmt8000.AlarmPart_6, ItemKeysAmt8000.AlarmPart_7,
                    ItemKeysAmt8000.AlarmPart_8, ItemKeysAmt8000.AlarmPart_9,
                    ItemKeysAmt8000.AlarmPart_10, ItemKeysAmt8000.AlarmPart_11,
                    ItemKeysAmt8000.AlarmPart_12, ItemKeysAmt8000.AlarmPart_13,
                    ItemKeysAmt8000.AlarmPart_14, ItemKeysAmt8000.AlarmPart_15,
                    ItemKeysAmt8000.AlarmPart_16 };

                int k = 0;

                foreach (var part in array)
                {
                    Item tempPart = new Item((ItemKeys)part, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    tempPart.Value = ReadBitAsString(original: data, index: index, bitToCheck: k);
                    prgmdInfo.Partitions.Add(tempPart);
                    k++;

                    // k counts bits within the current byte and rolls over to the next byte after
                    // eight, which moves partitions 9–16 onto byte 10.
                    if (k == 8)
                    {
                        index++;
                        k = 0;
                    }
                }

            }
            return prgmdInfo;
        }

        public EventCodesWrapper ReadSystemArmAmt8000(byte[] data)
        {
            // Creates the event code wrapper, or returns null when the packet does not match, with
            // 100 two-byte codes from byte 9, Ids "00" to "99". Each code drops its first hex
            // digit and maps A to zero: 0x01, 0x3A give "013A", then "0130", then "130".
            EventCodesWrapper eventCodesInfo = null;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_ARMAR_ALARME))
            {
                eventCodesInfo = new EventCodesWrapper();
                int index = 9;

                for (int i = 0; i < 100; i++)
                {
                    byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                    Item item = new Item((ItemKeys)ItemKeysAmt8000.BasicEventCodeWrapper, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").Remove(0, 1);
                    // Ids are zero-padded to two characters, so 7 becomes "07".
                    item.Id = i.ToString().PadLeft(2, '0');
                    eventCodesInfo.UserActivation.Add(item);
                    index = index + 2;
                }
            }

            return eventCodesInfo;

        }

        /// <summary>
        /// Same two-byte decoding and zero-based Id numbering as ReadSystemArmAmt8000, for 100
        /// deactivation codes.
        /// </summary>
        public EventCodesWrapper ReadSystemDisarmAmt8000(byte[] data, EventCodesWrapper eventCodesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_DESARMAR_ALARME))
            {
                int index = 9;
                for (int i = 0; i < 100; i++)
                {
                    byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                    Item item = new Item((ItemKeys)ItemKeysAmt8000.EventCodeUserDeactivation, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").PadLeft(4, '0').Remove(0, 1);
                    item.Id = i.ToString().PadLeft(2, '0');
                    eventCodesInfo.UserDeactivation.Add(item);
                    index = index + 2;
                }
            }

            return eventCodesInfo;
        }

        /// <summary>
        /// 64 zone restoration codes from byte 9, with Ids "01" to "64", one code per zone.
        /// </summary>
        public EventCodesWrapper ReadZonesRestorationAmt8000(byte[] data, EventCodesWrapper eventCodesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_ALARME_ZONAS_RESTAURACAO))
            {
                int index = 9;
                for (int i = 0; i < 64; i++)
                {
                    byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                    Item item = new Item((ItemKeys)ItemKeysAmt8000.EventCodeZoneRestore, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").PadLeft(4, '0').Remove(0, 1);
                    item.Id = (i + 1).ToString().PadLeft(2, '0');
                    eventCodesInfo.ZoneRestore.Add(item);
                    index = index + 2;
                }
            }
            return eventCodesInfo;
        }

        /// <summary>
        /// 64 zone alarm codes, decoded and numbered like the restoration codes.
        /// </summary>
        public EventCodesWrapper ReadZonesAlarmAmt8000(byte[] data, EventCodesWrapper eventCodesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_ALARME_ZONAS_ABERTURA))
            {
                int index = 9;

                for (int i = 0; i < 64; i++)
                {
                    byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                    Item item = new Item((ItemKeys)ItemKeysAmt8000.EventCodeZoneWarning, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").PadLeft(4, '0').Remove(0, 1);
                    item.Id = (i + 1).ToString().PadLeft(2, '0');
                    eventCodesInfo.ZoneWarning.Add(item);
                    index = index + 2;
                }
            }

            return eventCodesInfo;
        }

        /// <summary>
        /// 64 tamper restoration codes, decoded and numbered like the zone codes.
        /// </summary>
        public EventCodesWrapper ReadZoneTamperRestoreAmt8000(byte[] data, EventCodesWrapper eventCodesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_TAMPER_SENSOR_RESTAURACAO))
            {
                int index = 9;
                for (int i = 0; i < 64; i++)
                {
                    byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                    Item item = new Item((ItemKeys)ItemKeysAmt8000.EventCodeTamperClosing, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").PadLeft(4, '0').Remove(0, 1);
                    item.Id = (i + 1).ToString().PadLeft(2, '0');
                    eventCodesInfo.TamperOrShortCircuitClosing.Add(item);
                    index = index + 2;
                }
            }
            return eventCodesInfo;
        }

        /// <summary>
        /// 64 tamper opening codes, decoded and numbered like the zone codes.
        /// </summary>
        public EventCodesWrapper ReadZoneTampereAmt8000(byte[] data, EventCodesWrapper eventCodesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_TAMPER_SENSOR_ABERTURA))
            {
                int index = 9;
                for (int i = 0; i < 64; i++)
                {
                    byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                    Item item = new Item((ItemKeys)ItemKeysAmt8000.EventCodeTamperOpening, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").PadLeft(4, '0').Remove(0, 1);
                    item.Id = (i + 1).ToString().PadLeft(2, '0');
                    eventCodesInfo.TamperOrShortCircuitOpening.Add(item);
                    index = index + 2;
                }
            }
            return eventCodesInfo;
        }

        /// <summary>
        /// 25 system opening codes from byte 9, with Ids "01" to "25".
        /// </summary>
        public EventCodesWrapper ReadSystemOpeningAmt8000(byte[] data, EventCodesWrapper eventCodesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_EVENTOS_SISTEMA_ABERTURA))
            {
                int index = 9;

                for (int i = 0; i < 25; i++)
                {
                    byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                    Item item = new Item((ItemKeys)ItemKeysAmt8000.EventCodeSystemOpening, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                    item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").PadLeft(4, '0').Remove(0, 1);
                    item.Id = (i + 1).ToString().PadLeft(2, '0');
                    eventCodesInfo.SystemOpening.Add(item);
                    index = index + 2;
                }
            }
            return eventCodesInfo;
        }

        /// <summary>
        /// Reads 24 two-byte slots from byte 9 but keeps only the 14 whose zero-based position is
        /// not in excludedEvents. index advances for skipped slots too, and Ids are position + 1,
        /// so the kept Ids have gaps: "04" is followed by "06".
        /// </summary>
        public EventCodesWrapper ReadSystemRestoreAmt8000(byte[] data, EventCodesWrapper eventCodesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_C_ID_EVENTOS_SISTEMA_RESTAURACAO))
            {
                int index = 9;

                var excludedEvents = new List<int>(new int[] { 4, 13, 14, 15, 16, 17, 18, 19, 20, 21 });

                for (int i = 0; i < 24; i++)
                {
                    if (!excludedEvents.Contains(i))
                    {
                        byte[] tmpValue = new byte[] { data[index], data[index + 1] };
                        Item item = new Item((ItemKeys)ItemKeysAmt8000.EventCodeSystemRestoration, string.Empty, (ItemType)ItemTypeAmt8000.Time);
                        item.Value = BitConverter.ToString(tmpValue).Replace("-", "").Replace("A", "0").PadLeft(4, '0').Remove(0, 1);
                        item.Id = (i + 1).ToString().PadLeft(2, '0');
                        eventCodesInfo.SystemRestoration.Add(item);
                    }
                    // Advancing outside the if keeps every slot two bytes wide, so later kept
                    // codes still read their own bytes.
                    index = index + 2;
                }

            }

            return eventCodesInfo;
        }

        public MessagesWrapper ReadPanelNameAmt8000(byte[] data)
        {
            // Creates the messages wrapper, or returns null when the packet does not match, with
            // the panel name from a 14-byte Latin-1 field at byte 9. The later message readers
            // append to this wrapper's lists.
            MessagesWrapper messagesInfo = null;

            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_NOME_CENTRAL_ALARME))
            {
                messagesInfo = new MessagesWrapper();
                int index = 9;

                Item panelName = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                    Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };

                index = index + 16;

                messagesInfo.GeneralNames.Add(panelName);
            }

            return messagesInfo;
        }

        /// <summary>
        /// Two 14-byte lines at bytes 9 and 23, appended to GeneralNames after the panel name.
        /// </summary>
        public MessagesWrapper ReadCustomMessageAmt8000(byte[] data, MessagesWrapper messagesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_PERSONALIZADA))
            {
                int index = 9;

                Item lineOne = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                    Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };
                index = index + 14;

                Item lineTwo = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                    Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                    TargetType = (ItemType)ItemTypeAmt8000.Time
                };
                index = index + 14;

                messagesInfo.GeneralNames.Add(lineOne);
                messagesInfo.GeneralNames.Add(lineTwo);
            }

            return messagesInfo;
        }

        /// <summary>
        /// Reads size names from byte 9. Each read takes 14 bytes but steps 15, so name n starts at
        /// byte 9 + 15(n - 1) and one byte between names is left unread.
        /// </summary>
        public MessagesWrapper ReadZonesNamesAmt8000(byte[] data, MessagesWrapper messagesInfo, int size)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_ZONAS))
            {
                int index = 9;

                for (int i = 0; i < size; i++)
                {
                    Item zoneName = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                        Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    index = index + 15;

                    messagesInfo.ZonesNames.Add(zoneName);

                }
            }
            return messagesInfo;
        }

        /// <summary>
        /// Same 14-byte read with a 15-byte step as the zone names, for size user names.
        /// </summary>
        public MessagesWrapper ReadUsersNamesAmt8000(byte[] data, MessagesWrapper messagesInfo, int size)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_USUARIOS))
            {
                int index = 9;

                for (int i = 0; i < size; i++)
                {
                    Item userName = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                        Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    index = index + 15;

                    messagesInfo.UsersNames.Add(userName);
                }

            }
            return messagesInfo;
        }

        /// <summary>
        /// Sixteen contiguous 14-byte names from byte 9, so name n starts at 9 + 14(n - 1), unlike
        /// the 15-byte step used for zone and user names.
        /// </summary>
        public MessagesWrapper ReadPartitionNamesAmt8000(byte[] data, MessagesWrapper messagesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_PARTICOES))
            {
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    Item partitionName = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                        Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    index = index + 14;

                    messagesInfo.PartitionsMessages.Add(partitionName);

                }
            }

            return messagesInfo;
        }

        /// <summary>
        /// Same sixteen contiguous 14-byte fields as the partition names, for the PGM names.
        /// </summary>
        public MessagesWrapper ReadPgmNamesAmt8000(byte[] data, MessagesWrapper messagesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_SAIDA_PGM))
            {
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    Item pgmName = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                        Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    index = index + 14;

                    messagesInfo.PgmsNames.Add(pgmName);

                }
            }
            return messagesInfo;
        }

        /// <summary>
        /// Same sixteen contiguous 14-byte fields as the partition names, for the keypad names.
        /// </summary>
        public MessagesWrapper ReadKeypadsNamesAmt8000(byte[] data, MessagesWrapper messagesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_TECLADOS))
            {
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    Item keypadName = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                        Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    index = index + 14;

                    messagesInfo.KeypadsMessages.Add(keypadName);

                }
            }
            return messagesInfo;
        }

        /// <summary>
        /// Same sixteen contiguous 14-byte fields as the partition names, for the siren names.
        /// </summary>
        public MessagesWrapper ReadSirenNamesAmt8000(byte[] data, MessagesWrapper messagesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_MENSAGENS_SIRENES))
            {
                int index = 9;

                for (int i = 0; i < 16; i++)
                {
                    Item sirenName = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.MessageNameOrLabel,
                        Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, index, 14).Replace("\0", ""),
                        TargetType = (ItemType)ItemTypeAmt8000.Time
                    };
                    index = index + 14;

                    messagesInfo.SirensMessages.Add(sirenName);

                }
            }
            return messagesInfo;
        }

        /// <summary>
        /// Decodes size event records from byte 8 and appends the valid ones to eventsInfo.Events.
        /// Each record is a 2-byte big-endian id, six date and time bytes, a 2-byte event code, a
        /// 3-byte field whose form depends on centralModel, a partition byte and a zone byte. That
        /// makes 15 bytes for either recognised model and 12 when centralModel matches neither.
        /// Records whose name is "N/A" or whose date or time is blank are skipped, but their bytes
        /// are still used up.
        /// </summary>
        public EventsWrapper ReadEventBuffer(byte[] data, EventsWrapper eventsInfo, int size, string centralModel)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS))
            {
                int index = 8;
                int badEventCount = 0;

                for (int i = 0; i < size; i++)
                {
                    // High byte first: bytes 0x01, 0x02 give id 258.
                    int eventId = ((data[index] << 8) | data[index + 1]);
                    index = index + 2;
                    Event evt = new Event();

                    // Six bytes AA to FF each become two hex digits. The date is built as CC/BB/AA
                    // and the time as DD:EE:FF, so the first byte ends up last in the date.
                    string tmpAA = BitConverter.ToString(new byte[] { data[index++] });
                    string tmpBB = BitConverter.ToString(new byte[] { data[index++] });
                    string tmpCC = BitConverter.ToString(new byte[] { data[index++] });
                    string tmpDD = BitConverter.ToString(new byte[] { data[index++] });
                    string tmpEE = BitConverter.ToString(new byte[] { data[index++] });
                    string tmpFF = BitConverter.ToString(new byte[] { data[index++] });

                    var hrs = new Item();
                    hrs.Key = (ItemKeys)ItemKeysAmt8000.EventHour;
                    hrs.Value = $"{Convert.ToString(tmpDD).PadLeft(2, '0')}:{Convert.ToString(tmpEE).PadLeft(2, '0')}:{tmpFF.PadLeft(2, '0')}";
                    hrs.TargetType = (ItemType)ItemTypeAmt8000.String;

                    var date = new Item();
                    date.Key = (ItemKeys)ItemKeysAmt8000.EventDate;
                    date.Value = $"{Convert.ToString(tmpCC).PadLeft(2, '0')}/{tmpBB.PadLeft(2, '0')}/{tmpAA.PadLeft(2, '0')}";
                    date.TargetType = (ItemType)ItemTypeAmt8000.String;

                    // The two code bytes are joined as four hex digits and parsed in base 16
                    // further down: 0x01, 0x02 give "0102" and 258.
                    string tmpCodEvt = BitConverter.ToString(new byte[] { data[index++], data[index++] }).Replace("-", "");
                    string tmpPna = "";
                    if (centralModel == "ANM 24 NET")
                    {
                        // For the code-2 model string, two bytes go to tmpPgm. The third byte
                        // gives tmpPna, printed with a leading "0" and with A mapped to zero, so
                        // 0x25 gives "025".
                        string tmpPgm = $"{BitConverter.ToString(new byte[] { data[index++] })}{BitConverter.ToString(new byte[] { data[index++] }).Remove(1, 1)}";
                        tmpPna = $"{"0" + BitConverter.ToString(new byte[] { data[index++] })}".Replace("A", "0");
                    }
                    else if (centralModel == "AMT 8000")
                    {
                        // For the first model, tmpPna takes the low hex digit of the second byte
                        // and both digits of the third, with A mapped to zero. Bytes x, 0x01, 0x2A
                        // give "1" + "2A", which is "12A" and then "120". The first byte and the
                        // second byte's high digit go only to tmpPnaRaw.
                        string tmpPnaRaw = $"{BitConverter.ToString(new byte[] { data[index++] })}{BitConverter.ToString(new byte[] { data[index] }).Remove(1, 1)}";
                        tmpPna = $"{BitConverter.ToString(new byte[] { data[index++] }).Remove(0, 1) + BitConverter.ToString(new byte[] { data[index++] })}".Replace("A", "0");
                    }

                    // The partition byte becomes two hex digits with A mapped to zero, so 0x0A
                    // gives "00". The zone byte that follows is kept in decimal.
                    string tmpPart = $"{BitConverter.ToString(new byte[] { data[index++] })}".Replace("A", "0");
                    int tmpZone = data[index++];

                    var zone = new Item();
                    zone.Key = (ItemKeys)ItemKeysAmt8000.Zone;
                    zone.Value = tmpZone.ToString();
                    zone.TargetType = (ItemType)ItemTypeAmt8000.String;

                    var pert = new Item();
                    pert.Key = (ItemKeys)ItemKeysAmt8000.Part;
                    pert.Value = tmpPart;
                    pert.TargetType = (ItemType)ItemTypeAmt8000.String;

                    // The code's numeric value selects the EventsKeysAmt8000 member whose
                    // GiveMeTheName result becomes the event name; the branches below may append
                    // suffixes to it.
                    var evento = (EventsKeysAmt8000)Convert.ToInt32(tmpCodEvt, 16);
                    var evtName = new Item();
                    evtName.Key = (ItemKeys)ItemKeysAmt8000.Event;
                    evtName.Value = evento.GiveMeTheName();
                    evtName.TargetType = (ItemType)ItemTypeAmt8000.String;
                    // The record id is kept on the name item, so each shown event can be traced
                    // back to its buffer position.
                    evtName.Id = eventId.ToString();

                    // A record is kept only when all of these hold: the name is not "N/A", the
                    // date is neither all zeros nor all 0xFF, and the time is not all 0xFF. A
                    // record of 0xFF bytes gives "FF/FF/FF" and is skipped.
                    if (evento.GiveMeTheName() != "N/A" && !(date.Value).Equals("00/00/00") && !(date.Value).Equals("FF/FF/FF") && !(hrs.Value).Equals("FF:FF:FF"))
                    {
                        if (centralModel == "ANM 24 NET")
                        {
                            if (IsZoneEvent(evento))
                            {
                                // Int32.Parse followed by PadLeft makes the value at least three
                                // digits long, so "025" stays "025".
                                tmpPna = Convert.ToString(Int32.Parse(tmpPna)).PadLeft(3, '0');
                            }
                        }
                        else if (centralModel == "AMT 8000")
                        {
                            // For zone events, the first of the three digits names the source and
                            // is then stripped: "120" appends " do teclado" and leaves "20", while
                            // "005" appends " do sensor" and leaves "05". A digit with no case,
                            // such as 2, adds no suffix but is still stripped.
                            if (IsZoneEvent8000(evento))
                            {
                                tmpPna = Convert.ToString(Int32.Parse(tmpPna)).PadLeft(3, '0');
                                var prefix = tmpPna.ToCharArray()[0];
                                switch (prefix)
                                {
                                    case '0':
                                        evtName.Value += " do sensor";
                                        break;
                                    case '1':
                                        evtName.Value += " do teclado";
                                        break;
                                    case '3':
                                        evtName.Value += " da sirene";
                                        break;
                                    case '4':
                                        evtName.Value += " do repetidor";
                                        break;
                                    case '5':
                                        evtName.Value += " da PGM";
                                        break;
                                }
                                tmpPna = tmpPna.Remove(0, 1);
                            }
                            // User events use a different prefix table, with digits 1, 2 and 3.
                            // Partition user events also append the remaining number, the
                            // partition without its first hex digit, and the number again.
                            if (IsUserEvent8000(evento) || IsUserPartitionEvent8000(evento))
                            {
                                tmpPna = Convert.ToString(Int32.Parse(tmpPna)).PadLeft(3, '0');
                                var prefix = tmpPna.ToCharArray()[0];
                                switch (prefix)
                                {
                                    case '1':
                                        evtName.Value += " usuário";
                                        break;
                                    case '2':
                                        evtName.Value += " do teclado";
                                        break;
                                    case '3':
                                        evtName.Value += " da sirene";
                                        break;
                                }
                                tmpPna = tmpPna.Remove(0, 1);
                                if (IsUserPartitionEvent8000(evento))
                                {
                                    // Example: tmpPna "105" appends " usuário" and leaves "05";
                                    // with tmpPart "03" the name then gains " 05 da partição 3
                                    // usuário05".
                                    evtName.Value += $" {tmpPna}" + $" da partição {tmpPart.Remove(0, 1)}" + $" usuário{tmpPna}";
                                }
                            }
                            // PGM events put the partition string into the name and blank the user
                            // field.
                            if (IsPgmEvent8000(evento))
                            {
                                evtName.Value += $" {tmpPart}";
                                tmpPna = "";
                            }
                        }

                        // user and pna carry the same text: user goes into Items and pna becomes
                        // evt.User, so both views show the same value.
                        Item user = new Item()
                        {
                            Key = (ItemKeys)ItemKeysAmt8000.User,
                            Value = tmpPna,
                            TargetType = (ItemType)ItemTypeAmt8000.String
                        };

                        Item pna = new Item()
                        {
                            Key = (ItemKeys)ItemKeysAmt8000.User,
                            Value = user.Value,
                            TargetType = (ItemType)ItemTypeAmt8000.String
                        };

                        // Items are added in the order partition, name, user, time, date, zone;
                        // readers that go by position see this order.
                        evt.Items.Add(pert);
                        evt.Items.Add(evtName);
                        evt.Name = evtName;
                        evt.Items.Add(user);
                        evt.Items.Add(hrs);
                        evt.Items.Add(date);
                        evt.Items.Add(zone);
                        evt.Date = date;
                        evt.Time = hrs;
                        evt.User = pna;
                        evt.PictureAssociated = zone;

                        eventsInfo.Events.Add(evt);
                    }
                    else
                    {
                        // Skipped records have already advanced index, so the next record still
                        // starts at the correct offset.
                        badEventCount++;
                    }
                }
            }
            return eventsInfo;
        }

        //OnlineCommands

        public  SensorsWrapper ReadSensorsConfiguration(byte[] data)
        {
            // Builds 64 sensors from three bytes each, starting at byte 9: range, partition and
            // bleeding values, all in decimal. Sensors get Ids 1 to 64 and names "Sensor 1"
            // onward. Returns null when the packet does not match. ReadSensorsNivelSinalRF and
            // ReadSensorsTroubleStatusRF find sensors by these Ids, so this call comes first.
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_CONFIGURACAO_SENSOR))
            {
                SensorsWrapper sensorsWrapper = new SensorsWrapper();
                int position = 9;
                // Sensor k (0-based) reads bytes 9 + 3k to 11 + 3k, so the last sensor ends at
                // byte 200.
                for (int index = 0; index < 64; ++index)
                {
                    Item rangeItem = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.RangeRf,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    Item partitionItem = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.PartitionRfDevice,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    Item bleedingItem = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.BleedingRfDevice,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    Sensors sensors = new Sensors();
                    sensors.Name = "Sensor " + (index + 1).ToString();
                    sensors.Id = index + 1;
                    sensors.Items.Add(rangeItem);
                    sensors.Items.Add(partitionItem);
                    sensors.Items.Add(bleedingItem);
                    sensorsWrapper.Sensors.Add(sensors);
                }
                return sensorsWrapper;
            }
            else
                return null;
        }

        /// <summary>
        /// Reads bytes 9–72 with no command check, one byte per sensor Id 1–64. The high nibble
        /// gives the link: 9–12 give "Repetidor 1" to "Repetidor 4", 0 gives "Central", and
        /// anything else gives "Indisponível". The low nibble 0–10 gives a battery percentage in
        /// steps of ten; other values give "Indisponível". Example: 0x95 gives "Repetidor 1" and
        /// "50%".
        /// </summary>
        public SensorsWrapper ReadSensorsNivelSinalRF(byte[] data, SensorsWrapper sensorsWrapper)
        {
            int indiceSensor = 1;
            string repeaterStatus = "";

            for(int i = 9; i < 73; ++i)
            {
                // Masks split the byte: 0x95 & 0x0F is 5 and (0x95 & 0xF0) >> 4 is 9.
                int battery = data[i] & 0b00001111;
                int repeater = (data[i] & 0b11110000) >> 4;

                // repeater - 8 from 1 to 4 means nibble values 9 to 12. Values 1–8 and 13–15 fall
                // through to the last branch.
                if(repeater - 8 > 0 && repeater - 8 < 5)
                {
                    repeaterStatus = "Repetidor " + Convert.ToString((byte)(repeater - 8));
                }
                else if(repeater == 0)
				{
                    repeaterStatus = "Central";
                }
				else
				{
                    repeaterStatus = "Indisponível";
                }

                Item repeaterStatusItem = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.RepeaterRF,
                    Value = repeaterStatus,
                    TargetType = (ItemType)ItemTypeAmt8000.String
                };

                // Find returns null when no sensor has this Id, so the wrapper must hold Ids 1–64
                // from ReadSensorsConfiguration.
                sensorsWrapper.Sensors.Find(x => x.Id == indiceSensor).Items.Add(repeaterStatusItem);

                // Integer arithmetic: low nibble 7 gives "70%" and 10 gives "100%"; 11 to 15 give
                // "Indisponível".
                Item batteryStatusItem = new Item()
                {
                    Key = (ItemKeys)ItemKeysAmt8000.BatteryRF,
                    Value = battery >= 0 && battery <= 10 ? Convert.ToString((byte)battery * 10) + "%" : "Indisponível",
                    TargetType = (ItemType)ItemTypeAmt8000.String
                };

                sensorsWrapper.Sensors.Find(x => x.Id == indiceSensor).Items.Add(batteryStatusItem);

                ++indiceSensor;
            }

            return sensorsWrapper;
        }

        /// <summary>
        /// Reads a 64-sensor bitmap from bytes 9–16 with no command check: sensor 8 * (i - 9) + j +
        /// 1 is bit j of byte i. A set bit gives "Baixa" and a clear bit "Completa". A sensor whose
        /// BatteryRF is "Indisponível" stays "Indisponível". It needs the BatteryRF items from
        /// ReadSensorsNivelSinalRF.
        /// </summary>
        public SensorsWrapper ReadSensorsTroubleStatusRF(byte[] data, SensorsWrapper sensorsWrapper)
        {
            int indiceSensor = 1;
            string troubleStatus = "";

            for (int i = 9; i < 17; ++i)
            {
                for (int j = 0; j < 8; ++j)
                {
                    // This lookup finds the first BatteryRF item on the sensor, so calling
                    // ReadSensorsNivelSinalRF twice would still check only the first value.
                    if(sensorsWrapper.Sensors.Find(x => x.Id == indiceSensor).Items.Find(x => x.Key == (ItemKeys)ItemKeysAmt8000.BatteryRF).Value.Equals("Indisponível"))
					{
                        troubleStatus = "Indisponível";
                    }
                    else
					{
                        // Shifting right by j and masking with 1 isolates bit j; byte 0x02 marks
                        // the second sensor of that group as "Baixa".
                        troubleStatus = ((data[i] >> j) & 0b00000001) != 0 ? "Baixa" : "Completa";
                    }

                    Item troubleStatusItem = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.TroubleStatusRF,
                        Value = troubleStatus,
                        TargetType = (ItemType)ItemTypeAmt8000.String
                    };

                    sensorsWrapper.Sensors.Find(x => x.Id == indiceSensor).Items.Add(troubleStatusItem);

                    ++indiceSensor;
                }
            }

            return sensorsWrapper;
        }

        public ControlsWrapper ReadControlsButton1Function(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_SF_C_REMOTO_FUNCAO_BOTAO_1))
            {
                // Creates 100 remote controls with the button 1 function bytes from byte 9, or
                // returns null when the packet does not match. Names count from "Controle 0" while
                // Ids count from 1, so control Id 1 is named "Controle 0".
                ControlsWrapper controlsWrapper = new ControlsWrapper();
                int position = 9;
                for (int index = 0; index < 100; ++index)
                {
                    Item item = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.FunctionControlButton1,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    Controls controls = new Controls();
                    controls.Name = "Controle " + index.ToString();
                    controls.Id = index + 1;
                    controls.Items.Add(item);
                    controlsWrapper.Controls.Add(controls);
                }
                return controlsWrapper;
            }
            else
                return null;
        }

        /// <summary>
        /// Appends the button 2 functions to the same 100 controls by list position. When the
        /// packet does not match it returns null instead of the wrapper passed in, so callers must
        /// keep their own reference.
        /// </summary>
        public ControlsWrapper ReadControlsButton2Function(byte[] data, ControlsWrapper controlsWrapper)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_SF_C_REMOTO_FUNCAO_BOTAO_2))
            {
                int position = 9;
                for (int index = 0; index < 100; ++index)
                {
                    Item item = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.FunctionControlButton2,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    controlsWrapper.Controls[index].Items.Add(item);
                }
                return controlsWrapper;
            }
            else
                return null;
        }

        /// <summary>
        /// Same as the button 2 reader, for button 3; it also returns null rather than the passed
        /// wrapper when the packet does not match.
        /// </summary>
        public ControlsWrapper ReadControlsButton3Function(byte[] data, ControlsWrapper controlsWrapper)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_SF_C_REMOTO_FUNCAO_BOTAO_3))
            {
                int position = 9;
                for (int index = 0; index < 100; ++index)
                {
                    Item item = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.FunctionControlButton3,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    controlsWrapper.Controls[index].Items.Add(item);
                }
                return controlsWrapper;
            }
            else
                return null;
        }

        public KeypadsWrapper ReadKeypadsPartition(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_TECLADO_PARTICAO))
            {
                // Creates 16 keypads with one decimal partition byte each from byte 9, named
                // "Teclado 1" onward with Ids 1 to 16; returns null when the packet does not
                // match.
                KeypadsWrapper keypadsWrapper = new KeypadsWrapper();
                int position = 9;
                for (int index = 0; index < 16; ++index)
                {
                    Item item = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.KeypadPartition,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    Keypads keypads = new Keypads();
                    keypads.Name = "Teclado " + (index + 1).ToString();
                    keypads.Id = index + 1;
                    keypads.Items.Add(item);
                    keypadsWrapper.Keypads.Add(keypads);
                }
                return keypadsWrapper;
            }
            else
                return null;
        }

        public SirensWrapper ReadSirensPartition(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_SIRENE_PARTICAO))
            {
                // Creates 16 sirens with one decimal partition byte each from byte 9, named
                // "Sirene 1" onward with Ids 1 to 16; returns null when the packet does not match.
                SirensWrapper sirensWrapper = new SirensWrapper();
                int position = 9;
                for (int index = 0; index < 16; ++index)
                {
                    Item item = new Item()
                    {
                        Key = (ItemKeys)ItemKeysAmt8000.SirenPartition,
                        Value = Convert.ToString(data[position++]),
                        TargetType = (ItemType)ItemTypeAmt8000.Integer
                    };
                    Sirens sirens = new Sirens();
                    sirens.Name = "Sirene " + (index + 1).ToString();
                    sirens.Id = index + 1;
                    sirens.Items.Add(item);
                    sirensWrapper.Sirens.Add(sirens);
                }
                return sirensWrapper;
            }
            else
                return null;
        }

        /// <summary>
        /// Sixteen partition flags from bytes 9 and 10, in the same bit order as
        /// ReadPartitionsAutoArmAmt8000, appended to Configurations. Returns null, not the passed
        /// wrapper, when the packet does not match.
        /// </summary>
        public SirensWrapper ReadPartitionsEnabledSirenBeep(byte[] data, SirensWrapper sirensInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypesAmt8000.CMD_READ_BIPE_SIRENE_PARTICAO))
            {
                int index = 9;
                ItemKeysAmt8000[] partitionKeys = new ItemKeysAmt8000[16]
                {
                    ItemKeysAmt8000.AlarmPart_1,
                    ItemKeysAmt8000.AlarmPart_2,
                    ItemKeysAmt8000.AlarmPart_3,
                    ItemKeysAmt8000.AlarmPart_4,
                    ItemKeysAmt8000.AlarmPart_5,
                    ItemKeysAmt8000.AlarmPart_6,
                    ItemKeysAmt8000.AlarmPart_7,
                    ItemKeysAmt8000.AlarmPart_8,
                    ItemKeysAmt8000.AlarmPart_9,
                    ItemKeysAmt8000.AlarmPart_10,
                    ItemKeysAmt8000.AlarmPart_11,
                    ItemKeysAmt8000.AlarmPart_12,
                    ItemKeysAmt8000.AlarmPart_13,
                    ItemKeysAmt8000.AlarmPart_14,
                    ItemKeysAmt8000.AlarmPart_15,
                    ItemKeysAmt8000.AlarmPart_16
                };
                int bit = 0;
                foreach (ItemKeysAmt8000 itemKey in partitionKeys)
                {
                    Item element = new Item((ItemKeys)itemKey, string.Empty, (ItemType)ItemTypeAmt8000.Boolean);
                    element.Value = ReadBitAsString(data, index, bit);
                    sirensInfo.Configurations.Add(element);
                    ++bit;
                    if (bit == 8)
                    {
                        ++index;
                        bit = 0;
                    }
                }
                return sirensInfo;
            }
            else
                return null;
        }


        /// <summary>
        /// Returns "True" or "False", as bool.ToString formats them, for bit bitToCheck of
        /// original[index], with bit 0 the least significant: 0x05 gives "True" for bits 0 and 2.
        /// This overload does no bounds check and no packet check.
        /// </summary>
        public string ReadBitAsString(byte[] original, int index, int bitToCheck)
        {
            return Convert.ToBoolean(original[index] & (1 << bitToCheck)).ToString();
        }

        /// <summary>
        /// The command is a 16-bit value sent big-endian in bytes 6 and 7, so a command of 0x1234
        /// matches only when data[6] is 0x12 and data[7] is 0x34. Null data returns false; a
        /// non-null array shorter than 8 bytes throws IndexOutOfRangeException.
        /// </summary>
        public bool VerifyExpectedPacket(byte[] data, CommandTypesAmt8000 command)
        {
            if (data == null)
            {
                return false;
            }

            // Only the low 16 bits of the command take part: the byte cast keeps bits 0–7 and the
            // shift by 8 supplies bits 8–15.
            if (data[6] == (byte)((int)command >> 8) && data[7] == (byte)command)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns data[index] in decimal when the packet matches, otherwise null.
        /// </summary>
        public string ReadByteToString(byte[] data, int index, CommandTypesAmt8000 command)
        {
            if (VerifyExpectedPacket(data, command))
            {
                return Convert.ToString(data[index]);
            }

            return null;
        }

        /// <summary>
        /// Returns "True" or "False" when the packet matches, but the lowercase "false" when it
        /// does not, so a case-sensitive comparison treats a mismatch differently from a clear bit.
        /// </summary>
        public string ReadBitAsString(byte[] data, int index, int bitToCheck, CommandTypesAmt8000 command)
        {
            var value = string.Empty;
            if (VerifyExpectedPacket(data, command))
            {
                return value = Convert.ToBoolean(data[index] & (1 << bitToCheck)).ToString();
            }
            value = "false";
            return value;
        }

        public string GetAddress(byte[] data, int offset)
        {
            return $"{Convert.ToString(data[offset])}." + $"{Convert.ToString(data[offset + 1])}." + $"{Convert.ToString(data[offset + 2])}." + $"{Convert.ToString(data[offset + 3])}";
        }

        /// <summary>
        /// Tests whether the event's integer value is in a fixed list. ReadEventBuffer uses it only
        /// for the code-2 model string, to decide whether tmpPna is rewritten to three digits.
        /// </summary>
        public bool IsZoneEvent(EventsKeysAmt8000 eventType)
        {
            List<int> eventType2 = new List<int>(new int[13]
            {
        4410,
        4403,
        4422,
        4401,
        4996,
        4423,
        4898,
        12602,
        12595,
        12614,
        12593,
        13188,
        12615
            });

            return eventType2.Contains((int)eventType);
        }

        /// <summary>
        /// Fixed list of first-model zone events. A match makes ReadEventBuffer add a source suffix
        /// chosen by tmpPna's first digit and then strip that digit.
        /// </summary>
        public bool IsZoneEvent8000(EventsKeysAmt8000 eventType)
        {
            List<int> eventType2 = new List<int>(new int[] { 4410, 4403, 4422, 4401, 4977, 4978, 4995, 5498, 5491, 4996, 4423, 12602, 12595, 12614, 12593, 13169, 13170, 13187, 13188, 12615, 4421, 12613, 4407, 12599, 13680, 4930, 13122 });

            return eventType2.Contains((int)eventType);
        }

        /// <summary>
        /// User event codes. Together with IsUserPartitionEvent8000, a match selects the user
        /// prefix table in ReadEventBuffer.
        /// </summary>
        public bool IsUserEvent8000(EventsKeysAmt8000 eventType)
        {
            List<int> eventType2 = new List<int>(new int[] { 4522, 4378, 4386, 4394, 12570, 5030, 5146 });

            return eventType2.Contains((int)eventType);
        }
        /// <summary>
        /// Partition user codes. These get the user prefix and also have the user number and
        /// partition appended to the name.
        /// </summary>
        public bool IsUserPartitionEvent8000(EventsKeysAmt8000 eventType)
        {
            List<int> eventType2 = new List<int>(new int[] { 5281, 5287, 13473, 13398, 13479, 13475, 13480, 5283 });

            return eventType2.Contains((int)eventType);
        }
        /// <summary>
        /// PGM event codes. These add the partition to the event name and clear the user field.
        /// </summary>
        public bool IsPgmEvent8000(EventsKeysAmt8000 eventType)
        {
            List<int> eventType2 = new List<int>(new int[] { 5154, 13346 });

            return eventType2.Contains((int)eventType);
        }

    }
}
