/*
 * Decodes answer packets from an alarm control panel into the display models: the Item, Zone, Pgm,
 * User and wrapper objects that hold flags, numbers and labels as strings. Most readers first pass
 * the array to VerifyExpectedPacket, which checks bytes 1 and 3. Only then do they read fields at
 * fixed offsets from 0x04, where the payload starts, most often as single bits turned into
 * "True"/"False" strings. A model string selects extra fields or another layout. ReadOnlineWrapper
 * derives that string from the status answer, while the other readers take it from the caller.
 * When the packet does not match, a method returns an empty container, null, zero or a default
 * item, and the choice differs from method to method. The readers near the end take a wrapper
 * filled by an earlier reader, add to it in place and return the same object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Holds no fields, so its methods share no state and can be called in any order. The only link
    /// between calls is data the caller carries over: the model label, the zone or user count, and
    /// the wrappers passed back into the readers that extend them.
    /// </summary>
    public class InterpreterInformation : IInterpreterInformation
    {
        /// <summary>
        /// Parses a local status answer: model code at byte 4, firmware version at byte 5,
        /// partition bits at byte 6 and zone bitmaps from byte 7. These are followed by voltages,
        /// clock and, for one model, PGM bits, whose offsets move by four bytes on the 64-zone
        /// layout. The 48-zone layout needs at least 29 bytes and the 64-zone layout at least 35.
        /// </summary>
        public OnlineWrapper ReadOnlineWrapper(byte[] data)
        {
            OnlineWrapper onlineWrapper = new OnlineWrapper();

            // On any other packet, the wrapper goes back as its constructor built it, without the
            // Firmware, Time, Partitions and Voltage objects assigned below.
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_STATUS_ANSWER))
            {
                onlineWrapper.Firmware = new Firmware();
                onlineWrapper.Time = new Time();
                onlineWrapper.Partitions = new Partitions();
                onlineWrapper.Voltage = new Voltage();

                #region Firmware

                // The label given to this item is also the key for every later branch in this
                // method. The code compares it by exact string, so changing a label here changes
                // the zone count, the voltage offsets and how PGMs are parsed.
                Item firmwareModel = new Item(ItemKeys.Modelo, string.Empty, ItemType.ReadOnlyString);
                
                // Byte 4 selects the model label. The 0x41 code is the only one that gets four
                // partitions, 64 zones, shifted voltage offsets and 19 PGMs further down.
                if (data[4] == 0x41)
                {
                    firmwareModel.Value = "AMT 4010 Smart";
                }
                else if (data[4] == 0x1E)
                {
                    firmwareModel.Value = "AMT 2018 E/EG";
                }
                else if (data[4] == 0x61)
                {
                    firmwareModel.Value = "AMT 1016 NET";
                }
                else if (data[4] == 0x2E)
                {
                    firmwareModel.Value = "AMT 2118 EG";
                }
                else if (data[4] == 0x31)
                {
                    firmwareModel.Value = "AMT 2016 E3G";
                }
                else if (data[4] == 0x32)
                {
                    firmwareModel.Value = "AMT 2018 E3G";
                }
                else
                {
                    // An unknown code falls through every later model test. It keeps 48 zones and
                    // the default offsets, gets two PGMs, and no all-partitions item is added.
                    firmwareModel.Value = "Não Suportado";
                }

                onlineWrapper.Firmware.FirmwareList.Add(firmwareModel);

                Item firmwareVersion = new Item(ItemKeys.Versao, string.Empty, ItemType.ReadOnlyString);
                // Packs the version into nibbles: high nibble, a dot, then low nibble, each
                // printed in decimal. For example, 0x25 gives "2.5" and 0x1A gives "1.10".
                firmwareVersion.Value = Convert.ToString((data[5] & 0xF0) >> 4) + "." + Convert.ToString(data[5] & 0x0F);
                onlineWrapper.Firmware.FirmwareList.Add(firmwareVersion);
                #endregion

                #region Partitions and status

                // Despite its name, this value is the number of zones built and read below: 0x30
                // (48) by default and 0x40 (64) for the four-partition model.
                int partitionLength = 0x30;
                byte partitionStatus = data[6];

                //Todos os modelos tem até a partição 2
                Item partOne = new Item(ItemKeys.PartOne, string.Empty, ItemType.ReadOnlyLogic), partTwo = new Item(ItemKeys.PartTwo, string.Empty, ItemType.ReadOnlyLogic);
                // Convert.ToBoolean on the masked int is true for any nonzero result, and
                // bool.ToString writes "True" or "False" with a capital letter.
                partOne.Value = Convert.ToBoolean(partitionStatus & 0x01).ToString();
                partTwo.Value = Convert.ToBoolean(partitionStatus & 0x02).ToString();
                // Starts as lowercase "false" and is set to lowercase "true" only when every
                // partition bit of the model is set. Its casing therefore differs from the
                // "True"/"False" that ToString gives the other items.
                Item partTriple = new Item(ItemKeys.AllPartitionsArmed, "false", ItemType.ReadOnlyLogic);
                onlineWrapper.Partitions.PartitionsList.Add(partOne);
                onlineWrapper.Partitions.PartitionsList.Add(partTwo);

                // Only the four-partition model reads bits 2 and 3 as partitions 3 and 4. Those
                // items are added after partitions 1 and 2, so list positions stay the same for
                // the first two.
                if (firmwareModel.Value == "AMT 4010 Smart")
                {
                    partitionLength = 0x40;
                    Item partThree = new Item(ItemKeys.PartThree, string.Empty, ItemType.ReadOnlyLogic);
                    Item partFour = new Item(ItemKeys.PartFour, string.Empty, ItemType.ReadOnlyLogic);
                    partThree.Value = Convert.ToBoolean(partitionStatus & 0x04).ToString();
                    partFour.Value = Convert.ToBoolean(partitionStatus & 0x08).ToString();
                    
                    onlineWrapper.Partitions.PartitionsList.Add(partThree);
                    onlineWrapper.Partitions.PartitionsList.Add(partFour);

                    //Se ambas as partições tiverem armado em 4.
                    if ((partitionStatus & 0x0F) ==0x0F)
                    {
                        partTriple.Value = "true";
                    }

                    onlineWrapper.Partitions.PartitionsList.Add(partTriple);
                }
                else if (firmwareModel.Value == "AMT 2018 E/EG" || firmwareModel.Value =="AMT 1016 NET" 
                    || firmwareModel.Value =="AMT 2118 EG" || firmwareModel.Value =="AMT 2016 E3G"
                    || firmwareModel.Value =="AMT 2018 E3G")
                {
                    // Sets the same value as the default. It only makes the 48-zone count explicit
                    // for the listed two-partition models.
                    partitionLength = 0x30;
                    
                    // Both partition bits must be set. For example, 0x03 gives "true" and 0x01
                    // leaves "false".
                    if ((partitionStatus & 0x03) ==0x03)
                    {
                        partTriple.Value = "true";
                    }

                    onlineWrapper.Partitions.PartitionsList.Add(partTriple);

                }

                #endregion

                #region Zones

                // A running zone offset into ZonesGroup, raised by eight per byte pair. The PGM
                // section reuses it later with a new starting value.
                int index = 0;

                // Creates every zone, numbered and named from 1, before any bitmap is read. The
                // fill loop below indexes ZonesGroup by position, so these entries must exist
                // first.
                for (int i = 0; i < partitionLength; i++)
                {
                    string itemTitle = string.Format("Zona {0}", i+1);
                    onlineWrapper.ZonesGroup.Add(new Zone(i + 1));
                    onlineWrapper.ZonesGroup[i].Name = itemTitle;
                }

                #region Zone OK

                // Each pass reads two bytes, an open byte and a triggered byte, covering eight
                // zones. The bound 7 + zones/4 gives 7..18 for 48 zones (six pairs) and 7..22 for
                // 64 zones (eight pairs).
                for (int i = 7; i < 7 + partitionLength / 4; i+=2)
                {
                    byte okZone = data[i];
                    byte triggeredZone = data[i+1];

                    // Bit j of each byte belongs to zone index + j, so bit 0 of the first pair is
                    // zone 1 and bit 3 of the second pair is zone 12.
                    for (int j = 0; j < 8; j++)
                    {
                        // Every zone gets a fresh "false" cancelled item here. The cancelled state
                        // itself comes from a different answer, read by ReadCancelledZones.
                        Item item = new Item(ItemKeys.CancelledZone, "false", ItemType.Logic);
                        Item item2 = new Item(ItemKeys.OkZone, string.Empty, ItemType.Logic);
                        Item item3 = new Item(ItemKeys.TriggeredZone, string.Empty, ItemType.Logic);
                        item2.Value = Convert.ToBoolean(okZone & (1 << j)).ToString();
                        item3.Value = Convert.ToBoolean(triggeredZone & (1 << j)).ToString();

                        // Assigns new items rather than changing existing ones, so each call
                        // produces a self-contained set of zone states.
                        onlineWrapper.ZonesGroup[index + j].OpenedZone = item2;
                        onlineWrapper.ZonesGroup[index + j].TriggeredZone = item3;
                        onlineWrapper.ZonesGroup[index + j].CancelledZone = item;
                    }

                    // Moves to the next block of eight zones, keeping step with the two-byte
                    // advance of i.
                    index += 8;
                }

                #endregion

                #endregion

                #region Voltage

                // These offsets fit the 48-zone layout, whose zone bytes end at 0x12. The
                // four-partition branch moves each one by four, which matches the four extra zone
                // bytes it reads.
                int batteryIndex = 0x14, dischargedIndex = 0x15, supplyIndex = 0x16, supplyIndex2 = 0x17, hourIndex = 0x18, minuteIndex = 0x19, dayIndex = 0x1A, monthIndex = 0x1B, yearIndex = 0x1C;
                // The raw 16-bit readings are divided by this value: 67 by default and 61 for the
                // four-partition model.
                float vCharge = 67.0f;

                if (firmwareModel.Value == "AMT 4010 Smart")
                {
                    batteryIndex = 0x18; dischargedIndex = 0x19; supplyIndex = 0x1A; supplyIndex2 = 0x1B; hourIndex = 0x1C; minuteIndex = 0x1D; dayIndex = 0x1E; monthIndex = 0x1F; yearIndex = 0x20;
                    vCharge = 61.0f;
                }

                // Both voltage items are read-only strings with a " V" suffix, so consumers get
                // text rather than a number.
                Item bVoltage = new Item(ItemKeys.BatteryVoltage, string.Empty, ItemType.ReadOnlyString);
                Item vSupply = new Item(ItemKeys.DischargedVoltage, string.Empty, ItemType.ReadOnlyString);
                

                // A big-endian 16-bit value divided by vCharge. For example, bytes 0x03 0x20 give
                // 800 / 67 ≈ 11.94, shown as "11.94 V". The "0.00" format uses the current
                // culture's decimal separator.
                float value1 = (data[batteryIndex] * 256 + data[dischargedIndex]);
                value1 /= vCharge;
                bVoltage.Value = value1.ToString("0.00") + " V";

                // The second voltage uses the same big-endian rule and divisor, read from the
                // supplyIndex pair. The item it fills carries the DischargedVoltage key.
                float value2 = (data[supplyIndex] * 256 + data[supplyIndex2]);
                value2 /= vCharge;
                vSupply.Value = value2.ToString("0.00") + " V";

                onlineWrapper.Voltage.VoltageList.Add(bVoltage);
                onlineWrapper.Voltage.VoltageList.Add(vSupply);

                #endregion

                #region Time

                Item hour = new Item(ItemKeys.Hour, string.Empty, ItemType.ReadOnlyString);
                // Hour and minute are plain decimal bytes padded to two digits, not BCD. For
                // example, 9 and 5 give "09:05".
                hour.Value = (Convert.ToString(data[hourIndex]).PadLeft(2, '0')) + ":" + (Convert.ToString(data[minuteIndex]).PadLeft(2, '0'));
                onlineWrapper.Time.Items.Add(hour);

                Item date = new Item(ItemKeys.Date, string.Empty, ItemType.ReadOnlyString);
                // Writes the date as day/month/year, with a literal "20" in front of the padded
                // two-digit year byte. A year byte of 5 becomes "2005".
                date.Value = Convert.ToString(data[dayIndex]).PadLeft(2, '0') + "/" + Convert.ToString(data[monthIndex]).PadLeft(2, '0') + "/20" + Convert.ToString(data[yearIndex]).PadLeft(2, '0');
                onlineWrapper.Time.Items.Add(date);

                #endregion

                #region PGM Status

                // Only the four-partition model gets PGM state from this packet. Nineteen PGMs are
                // created and bits from bytes 0x21 and 0x22 fill the sixteen from the fourth PGM
                // on.
                if (firmwareModel.Value == "AMT 4010 Smart")
                {
                    // The offset starts at 3, so bit 0 of byte 0x21 lands on PGMs[3] (PGM 4). The
                    // first three PGMs get no Active item from this answer.
                    index = 3;
                    for (int i = 1; i <= 19; i++)
                    {
                        onlineWrapper.PGMs.Add(new Pgm( i));
                    }

                    // Two bytes of eight bits fill PGMs[3] through PGMs[18], which exactly reaches
                    // the nineteenth PGM created above.
                    for (int i = 0x21; i < 0x23; i++)
                    {
                        byte pgmStatus = data[i];

                        for (int j = 0; j < 8; j++)
                        {
                            Item pgmItem = new Item(ItemKeys.PgmStatus, string.Empty, ItemType.ReadOnlyLogic);
                            pgmItem.Value = Convert.ToBoolean(pgmStatus & (1 << j)).ToString();

                            onlineWrapper.PGMs[index + j].Active = pgmItem;
                        }

                        index += 8;
                    }

                }
                else
                {
                    //Todos os outros modelos possuem dois PGM's
                    onlineWrapper.PGMs.Add(new Pgm(1));
                    // The other models get PGMs 1 and 2 with no Active item, because this answer
                    // holds no PGM bits for them.
                    onlineWrapper.PGMs.Add(new Pgm(2));
                }
                #endregion
            }

            return onlineWrapper;
        }

        /// <summary>
        /// Scans bytes 4 through 30, 27 bytes or 216 bits, of a problem status answer. Each set bit
        /// becomes one item whose text is looked up by its bit number in the Problems object's
        /// dictionary.
        /// </summary>
        public Problems ReadProblems(byte[] data)
        {
            Problems problems = new Problems();
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_PROBLEM_STATUS_ANSWER))
            {
                int index = 0;
                
                // Bit j of byte i has bit number (i - 4) * 8 + j. For example, bit 2 of byte 5 is
                // entry 10. Only set bits add items, so an all-clear payload leaves
                // CurrentProblems empty.
                for (int i = 4; i < 31; i++)
                {
                    byte problemStatus = data[i];

                    for (int j = 0; j < 8; j++)
                    {
                        if (Convert.ToBoolean(problemStatus & (1 << j)))
                        {
                            Item item = new Item(ItemKeys.Problem, string.Empty, ItemType.String);
                            item.Value = problems.ProblemsDictionary[index + j];
                            problems.CurrentProblems.Add(item);
                        }
                    }

                    index += 8;
                }
            }

            return problems;
        }

        /// <summary>
        /// Decodes a menu functions answer whose byte 4 holds the alarm flag and three PGM flags.
        /// The PGMs are created fresh here and numbered 1 to 3.
        /// </summary>
        public OnlineWrapper ReadSiren(byte[] data)
        {
            OnlineWrapper onlineWrapper = new OnlineWrapper();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_MENU_FUNTIONS_ANSWER))
            {
                byte dataStatus = data[4];
                onlineWrapper.AlarmStatus = new Item(ItemKeys.AlarmStatus, string.Empty, ItemType.Logic);
                // Mask 4 (bit 2) is the alarm status. For example, a status byte of 0x44 gives
                // "True" here.
                onlineWrapper.AlarmStatus.Value = Convert.ToBoolean(dataStatus & 4).ToString();


                for (int i = 1; i <= 3; i++)
                {
                    onlineWrapper.PGMs.Add(new Pgm(i));
                }

                Item pgmOneAtivo = new Item(ItemKeys.PgmStatus, string.Empty, ItemType.ReadOnlyLogic);
                // Bits 6, 5 and 4 (masks 0x40, 0x20, 0x10) map to PGMs 1, 2 and 3 in that order.
                // With 0x44, only PGM 1 is active.
                int sirenMask = dataStatus & 0x40;

                pgmOneAtivo.Value = Convert.ToBoolean(sirenMask).ToString();

                onlineWrapper.PGMs[0].Active = pgmOneAtivo;


                Item pgmTwoAtivo = new Item(ItemKeys.PgmStatus, string.Empty, ItemType.ReadOnlyLogic);
                sirenMask = dataStatus & 0x20;
                pgmTwoAtivo.Value = Convert.ToBoolean(sirenMask).ToString();
                onlineWrapper.PGMs[1].Active = pgmTwoAtivo;

                Item pgmThreeAtivo = new Item(ItemKeys.PgmStatus, string.Empty, ItemType.ReadOnlyLogic);
                sirenMask = dataStatus & 0x10;
                pgmThreeAtivo.Value = Convert.ToBoolean(sirenMask).ToString();
                onlineWrapper.PGMs[2].Active = pgmThreeAtivo;
            }

            return onlineWrapper;
        }

        /// <summary>
        /// Reads configuration flag bytes 0x04 to 0x0C of an EEPROM read answer into the groups of
        /// a new GeneralWrapper. The centralModel string adds items that only the four-partition
        /// model has. Because those are appended after the common ones, the list positions of the
        /// common items do not depend on the model.
        /// </summary>
        public GeneralWrapper ReadGeneral(byte[] data, string centralModel)
        {
            GeneralWrapper generalWrapper = new GeneralWrapper
            {
                GeneralConfig = new GeneralConfig(),
                Blockade = new Blockade(),
                AutoActivation = new AutoActivation(),
                KeyboardFunctions = new KeyboardFunctions(),
                Sensors = new Sensors(),
                Fails = new Fails(),
                DeviceBusAB = new DeviceBusAB()
            };

            // On any other packet, the wrapper comes back with its empty group objects, never
            // null.
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                #region General Config

                // ReadBitAsString checks the packet again on each call. Inside this branch the
                // packet is already valid, so each call simply reads the bit as "True" or "False".
                Item jumperConfig = new Item { Key = ItemKeys.JumperConfig, Value = ReadBitAsString(data, 0x04, 0), TargetType = ItemType.Logic };
                Item readZonesTypesConfig = new Item { Key = ItemKeys.ReadZonesTypesConfig, Value = ReadBitAsString(data, 0x04, 1), TargetType = ItemType.Logic };
                Item stayAcConfig = new Item { Key = ItemKeys.StayAcConfig, Value = ReadBitAsString(data, 0x04, 2), TargetType = ItemType.Logic };
                Item overHouseConfig = new Item { Key = ItemKeys.OverHouseConfig, Value = ReadBitAsString(data, 0x04, 3), TargetType = ItemType.Logic };
                Item unknownEventConfig = new Item { Key = ItemKeys.UnknownEventConfig, Value = ReadBitAsString(data, 0x04, 4), TargetType = ItemType.Logic };
                Item expanderConfig = new Item { Key = ItemKeys.ExpanderConfig, Value = ReadBitAsString(data, 0x05, 6), TargetType = ItemType.Logic };
                Item expanderUConfig = new Item { Key = ItemKeys.ExpanderUConfig, Value = ReadBitAsString(data, 0x04, 7), TargetType = ItemType.Logic };

                generalWrapper.GeneralConfig.Items.Add(jumperConfig);
                generalWrapper.GeneralConfig.Items.Add(readZonesTypesConfig);
                generalWrapper.GeneralConfig.Items.Add(stayAcConfig);
                generalWrapper.GeneralConfig.Items.Add(overHouseConfig);
                generalWrapper.GeneralConfig.Items.Add(unknownEventConfig);
                generalWrapper.GeneralConfig.Items.Add(expanderConfig);
                generalWrapper.GeneralConfig.Items.Add(expanderUConfig);

                #endregion

                #region  Auto Activation Config

                // Bits 5 and 6 of byte 0x04 go to the AutoActivation group, not to GeneralConfig,
                // even though they share a byte with the items above.
                Item autoActivationConfig = new Item { Key = ItemKeys.AutoActivationConfig, Value = ReadBitAsString(data, 0x04, 5), TargetType = ItemType.Logic };
                Item autoDeactivationConfig = new Item { Key = ItemKeys.AutoDeactivationConfig, Value = ReadBitAsString(data, 0x04, 6), TargetType = ItemType.Logic };

                generalWrapper.AutoActivation.Items.Add(autoActivationConfig);
                generalWrapper.AutoActivation.Items.Add(autoDeactivationConfig);

                #endregion

                #region  Keyboard Functions

                // Bits 0 through 5 of byte 0x05 fill the keyboard function flags in bit order.
                Item s1Config = new Item { Key = ItemKeys.S1Config, Value = ReadBitAsString(data, 0x05, 0), TargetType = ItemType.Logic };
                Item s2Config = new Item { Key = ItemKeys.S2Config, Value = ReadBitAsString(data, 0x05, 1), TargetType = ItemType.Logic };
                Item s4Config = new Item { Key = ItemKeys.S4Config, Value = ReadBitAsString(data, 0x05, 2), TargetType = ItemType.Logic };
                Item s7Config = new Item { Key = ItemKeys.S7Config, Value = ReadBitAsString(data, 0x05, 3), TargetType = ItemType.Logic };
                Item s9Config = new Item { Key = ItemKeys.S9Config, Value = ReadBitAsString(data, 0x05, 4), TargetType = ItemType.Logic };
                Item b1Config = new Item { Key = ItemKeys.B1Config, Value = ReadBitAsString(data, 0x05, 5), TargetType = ItemType.Logic };

                generalWrapper.KeyboardFunctions.Items.Add(s1Config);
                generalWrapper.KeyboardFunctions.Items.Add(s2Config);
                generalWrapper.KeyboardFunctions.Items.Add(s4Config);
                generalWrapper.KeyboardFunctions.Items.Add(s7Config);
                generalWrapper.KeyboardFunctions.Items.Add(s9Config);
                generalWrapper.KeyboardFunctions.Items.Add(b1Config);

                #endregion

                #region Blockade

                // All eight bits of byte 0x06 are used, and they are added to Blockade in bit
                // order 0 to 7.
                Item busyLineOn = new Item { Key = ItemKeys.BusyLineOn, Value = ReadBitAsString(data, 0x06, 0), TargetType = ItemType.Logic };
                Item busyLineAbNa = new Item { Key = ItemKeys.BusyLineAbNa, Value = ReadBitAsString(data, 0x06, 1), TargetType = ItemType.Logic };
                Item busyLineOff = new Item { Key = ItemKeys.BusyLineOff, Value = ReadBitAsString(data, 0x06, 2), TargetType = ItemType.Logic };
                Item postComAcEvents = new Item { Key = ItemKeys.PostComAcEvents, Value = ReadBitAsString(data, 0x06, 3), TargetType = ItemType.Logic };
                Item zoneStayEvents = new Item { Key = ItemKeys.ZoneStayEvents, Value = ReadBitAsString(data, 0x06, 4), TargetType = ItemType.Logic };
                Item bellOnArm = new Item { Key = ItemKeys.BellOnArm, Value = ReadBitAsString(data, 0x06, 5), TargetType = ItemType.Logic };
                Item bellBypassed = new Item { Key = ItemKeys.BellBypassed, Value = ReadBitAsString(data, 0x06, 6), TargetType = ItemType.Logic };
                Item bellOnTp = new Item { Key = ItemKeys.BellOnTp, Value = ReadBitAsString(data, 0x06, 7), TargetType = ItemType.Logic };

                generalWrapper.Blockade.Items.Add(busyLineOn);
                generalWrapper.Blockade.Items.Add(busyLineAbNa);
                generalWrapper.Blockade.Items.Add(busyLineOff);
                generalWrapper.Blockade.Items.Add(postComAcEvents);
                generalWrapper.Blockade.Items.Add(zoneStayEvents);
                generalWrapper.Blockade.Items.Add(bellOnArm);
                generalWrapper.Blockade.Items.Add(bellBypassed);
                generalWrapper.Blockade.Items.Add(bellOnTp);

                #endregion

                #region Sensors

                // Only bits 0 to 2 of byte 0x07 are read here. Bits 4 to 7 of the same byte are
                // read later for the four-partition model only.
                Item hazardHouse = new Item { Key = ItemKeys.HazardHouse, Value = ReadBitAsString(data, 0x07, 0), TargetType = ItemType.Logic };
                Item hazardEmergency = new Item { Key = ItemKeys.HazardEmergency, Value = ReadBitAsString(data, 0x07, 1), TargetType = ItemType.Logic };
                Item hazardAttack = new Item { Key = ItemKeys.HazardAttack, Value = ReadBitAsString(data, 0x07, 2), TargetType = ItemType.Logic };

                generalWrapper.Sensors.Items.Add(hazardHouse);
                generalWrapper.Sensors.Items.Add(hazardEmergency);
                generalWrapper.Sensors.Items.Add(hazardAttack);

                #endregion

                #region Fails
                // Compares the exact label produced by ReadOnlineWrapper. A caller that passes any
                // other spelling gets the common flags only.
                if (centralModel == "AMT 4010 Smart")
                {
                    Item pgmTestComFail = new Item { Key = ItemKeys.PgmTestComFail, Value = ReadBitAsString(data, 0x07, 5), TargetType = ItemType.Logic };
                    Item autoActivationDai = new Item { Key = ItemKeys.AutoActivationDai, Value = ReadBitAsString(data, 0x07, 6), TargetType = ItemType.Logic };

                    // These model-only flags go to the AutoActivation group after its two common
                    // items, which become its third and fourth entries.
                    generalWrapper.AutoActivation.Items.Add(pgmTestComFail);
                    generalWrapper.AutoActivation.Items.Add(autoActivationDai);
                }

                if (centralModel == "AMT 4010 Smart")
                {
                    Item blockadeDai = new Item { Key = ItemKeys.BlockadeDai, Value = ReadBitAsString(data, 0x07, 7), TargetType = ItemType.Logic };

                    // Appended last to Blockade, after all eight common blockade flags.
                    generalWrapper.Blockade.Items.Add(blockadeDai);
                }

                if (centralModel == "AMT 4010 Smart")
                {
                    // Bit 7 of byte 0x08 is the only bit of that byte read anywhere in this
                    // method.
                    Item s8Config = new Item { Key = ItemKeys.S8Config, Value = ReadBitAsString(data, 0x08, 7), TargetType = ItemType.Logic };

                    generalWrapper.KeyboardFunctions.Items.Add(s8Config);
                }

                // Bits 0 to 5 of byte 0x09 are read for every model. Bits 6 and 7 are read later
                // only for the four-partition model.
                Item alarmFailOne = new Item { Key = ItemKeys.AlarmFailOne, Value = ReadBitAsString(data, 0x09, 0), TargetType = ItemType.Logic };
                Item alarmFailTwo = new Item { Key = ItemKeys.AlarmFailTwo, Value = ReadBitAsString(data, 0x09, 1), TargetType = ItemType.Logic };
                Item alarmFailThree = new Item { Key = ItemKeys.AlarmFailThree, Value = ReadBitAsString(data, 0x09, 2), TargetType = ItemType.Logic };
                Item phoneFailOne = new Item { Key = ItemKeys.PhoneFailOne, Value = ReadBitAsString(data, 0x09, 3), TargetType = ItemType.Logic };
                Item phoneFailTwo = new Item { Key = ItemKeys.PhoneFailTwo, Value = ReadBitAsString(data, 0x09, 4), TargetType = ItemType.Logic };
                Item phoneFailThree = new Item { Key = ItemKeys.PhoneFailThree, Value = ReadBitAsString(data, 0x09, 5), TargetType = ItemType.Logic };

                generalWrapper.Fails.Items.Add(alarmFailOne);
                generalWrapper.Fails.Items.Add(alarmFailTwo);
                generalWrapper.Fails.Items.Add(alarmFailThree);
                generalWrapper.Fails.Items.Add(phoneFailOne);
                generalWrapper.Fails.Items.Add(phoneFailTwo);
                generalWrapper.Fails.Items.Add(phoneFailThree);

                if (centralModel == "AMT 4010 Smart")
                {
                    // These two items come from the same byte but go to different groups: one to
                    // GeneralConfig and one to Blockade.
                    Item dtmfMasterConfig = new Item { Key = ItemKeys.DtmfMasterConfig, Value = ReadBitAsString(data, 0x09, 6), TargetType = ItemType.Logic };
                    Item lockSetupIp = new Item { Key = ItemKeys.LockSetupIp, Value = ReadBitAsString(data, 0x09, 7), TargetType = ItemType.Logic };

                    generalWrapper.GeneralConfig.Items.Add(dtmfMasterConfig);
                    generalWrapper.Blockade.Items.Add(lockSetupIp);
                }

                if (centralModel == "AMT 4010 Smart")
                {
                    // Bits 0 to 3 of byte 0x0A are split: the first two go to Fails and the next
                    // two to GeneralConfig.
                    Item idenContactsIdFail = new Item { Key = ItemKeys.IdenContactsIdFail, Value = ReadBitAsString(data, 0x0A, 0), TargetType = ItemType.Logic };
                    Item idenCallsIdFail = new Item { Key = ItemKeys.IdenCallsIdFail, Value = ReadBitAsString(data, 0x0A, 1), TargetType = ItemType.Logic };
                    Item selectChannelForComplus = new Item { Key = ItemKeys.SelectChannelForComplus, Value = ReadBitAsString(data, 0x0A, 2), TargetType = ItemType.Logic };
                    Item phoneDisableForIdFail = new Item { Key = ItemKeys.PhoneDisableForIdFail, Value = ReadBitAsString(data, 0x0A, 3), TargetType = ItemType.Logic };

                    generalWrapper.Fails.Items.Add(idenContactsIdFail);
                    generalWrapper.Fails.Items.Add(idenCallsIdFail);
                    generalWrapper.GeneralConfig.Items.Add(selectChannelForComplus);
                    generalWrapper.GeneralConfig.Items.Add(phoneDisableForIdFail);

                    // All eight bits of byte 0x0B fill DeviceBusAB in bit order. This group stays
                    // empty for other models.
                    Item deviceActivation = new Item { Key = ItemKeys.DeviceActivation, Value = ReadBitAsString(data, 0x0B, 0), TargetType = ItemType.Logic };
                    Item deviceActivationSequential = new Item { Key = ItemKeys.DeviceActivationSequential, Value = ReadBitAsString(data, 0x0B, 1), TargetType = ItemType.Logic };
                    Item deviceActivationLeds = new Item { Key = ItemKeys.DeviceActivationLeds, Value = ReadBitAsString(data, 0x0B, 2), TargetType = ItemType.Logic };
                    Item deviceActivationBuzzer = new Item { Key = ItemKeys.DeviceActivationBuzzer, Value = ReadBitAsString(data, 0x0B, 3), TargetType = ItemType.Logic };
                    Item deviceAbNaAc = new Item { Key = ItemKeys.DeviceAbNaAc, Value = ReadBitAsString(data, 0x0B, 4), TargetType = ItemType.Logic };
                    Item deviceTeclChave = new Item { Key = ItemKeys.DeviceTeclChave, Value = ReadBitAsString(data, 0x0B, 5), TargetType = ItemType.Logic };
                    Item deviceTp = new Item { Key = ItemKeys.DeviceTp, Value = ReadBitAsString(data, 0x0B, 6), TargetType = ItemType.Logic };
                    Item deviceSituation = new Item { Key = ItemKeys.DeviceSituation, Value = ReadBitAsString(data, 0x0B, 7), TargetType = ItemType.Logic };

                    generalWrapper.DeviceBusAB.Items.Add(deviceActivation);
                    generalWrapper.DeviceBusAB.Items.Add(deviceActivationSequential);
                    generalWrapper.DeviceBusAB.Items.Add(deviceActivationLeds);
                    generalWrapper.DeviceBusAB.Items.Add(deviceActivationBuzzer);
                    generalWrapper.DeviceBusAB.Items.Add(deviceAbNaAc);
                    generalWrapper.DeviceBusAB.Items.Add(deviceTeclChave);
                    generalWrapper.DeviceBusAB.Items.Add(deviceTp);
                    generalWrapper.DeviceBusAB.Items.Add(deviceSituation);

                    // Bit 0 of byte 0x0C is the last flag this method reads. It is appended to
                    // Blockade.
                    Item strongPass = new Item { Key = ItemKeys.OnlyStrongPassword, Value = ReadBitAsString(data, 0x0C, 0), TargetType = ItemType.Logic };

                    generalWrapper.Blockade.Items.Add(strongPass);
                }

                if (centralModel == "AMT 4010 Smart")
                {
                    // ReadBit gives a bool, and Convert.ToInt16 turns it into 0 or 1, so this
                    // numeric item only ever holds "0" or "1".
                    short elSensitivity = Convert.ToInt16(ReadBit(data, 0x07, 4));
                    Item elSensitivityConfig = new Item { Key = ItemKeys.EletrificSensivity, Value = elSensitivity.ToString(), TargetType = ItemType.Numeric };
                    generalWrapper.GeneralConfig.Items.Add(elSensitivityConfig);
                }

                #endregion  
            }

            return generalWrapper;
        }

        /// <summary>
        /// Reads hour and minute from bytes 4 and 5 as unpadded decimal strings. For example, 7 and
        /// 30 give "7" and "30". A mismatched packet gives an empty AutoActivation.
        /// </summary>
        public AutoActivation ReadActivationTime(byte[] data)
        {
            AutoActivation autoActivation = new AutoActivation();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                Item autoActivationHour = new Item { Key = ItemKeys.AutoActivationTimeHour, Value = data[0x04].ToString(), TargetType = ItemType.String };
                Item autoActivationMin = new Item { Key = ItemKeys.AutoActivationTimeMin, Value = data[0x05].ToString(), TargetType = ItemType.String };

                autoActivation.Items.Add(autoActivationHour);
                autoActivation.Items.Add(autoActivationMin);
            }

            return autoActivation;
        }

        /// <summary>
        /// Returns null instead of an empty item when the packet does not match, so callers must
        /// check before using the result.
        /// </summary>
        public Item ReadInativityTime(byte[] data)
        {

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                Item autoActivationMin = new Item {Key = ItemKeys.InativityActivationTimeMin, Value = data[0x04].ToString(), TargetType = ItemType.String };
                return autoActivationMin;
            }

            return null;
        }

        /// <summary>
        /// Returns byte 4 as a numeric string, except that the raw value 10 is reported as "0". For
        /// example, 10 gives "0" and 2 gives "2". Null means the packet did not match.
        /// </summary>
        public Item ReadSensorsMode(byte[] data)
        {

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                string sensorMode = data[0x04].ToString();
                if (sensorMode == "10")
                {
                    sensorMode = "0";
                }
                Item eol = new Item { Key = ItemKeys.SensorMode, Value = sensorMode, TargetType = ItemType.Numeric };
                return eol;
            }
            return null;
        }

        /// <summary>
        /// Reads one entry time per byte from byte 4: two for most models and four for the
        /// four-partition model. Returns null on a mismatched packet.
        /// </summary>
        public Timing ReadEntryTime(byte[] data, string centralModel)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                Timing timing = new Timing();

                Item entryFirstPartitionsTime = new Item{ Key = ItemKeys.EntryFirstPartitionsTime, Value = data[0x04].ToString(), TargetType = ItemType.String };
                Item entrySecondPartitionsTime = new Item { Key = ItemKeys.EntrySecondPartitionsTime, Value = data[0x05].ToString(), TargetType = ItemType.String };

                timing.Items.Add(entryFirstPartitionsTime);
                timing.Items.Add(entrySecondPartitionsTime);
                
                if (centralModel == "AMT 4010 Smart")
                {
                    Item entryThirdPartitionsTime = new Item{ Key = ItemKeys.EntryThirdPartitionsTime, Value = data[0x06].ToString(), TargetType = ItemType.String } ;
                    Item entryFourthPartitionsTime = new Item{ Key = ItemKeys.EntryFourthPartitionsTime, Value = data[0x07].ToString(), TargetType = ItemType.String };

                    timing.Items.Add(entryThirdPartitionsTime);
                    timing.Items.Add(entryFourthPartitionsTime);
                }

                return timing;
            }

            return null;
        }

        /// <summary>
        /// Exit time comes from byte 4 and siren time from byte 7. Bytes 5 and 6 are not read.
        /// Returns null on a mismatched packet.
        /// </summary>
        public Timing ReadExitAndSirenTime(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                Timing timing = new Timing();

                Item exitTime = new Item{ Key = ItemKeys.ExitTime, Value = data[0x04].ToString(), TargetType = ItemType.String };
                Item sirenTime = new Item{ Key = ItemKeys.SirenTime, Value = data[0x07].ToString(), TargetType = ItemType.String };

                timing.Items.Add(exitTime);
                timing.Items.Add(sirenTime);

                return timing;
            }

            return null;
        }

        /// <summary>
        /// Returns byte 4 as is. A mismatched packet also gives 0, so callers cannot tell that
        /// apart from a stored zero.
        /// </summary>
        public Byte ReadSirenCurrent(byte[] data)
        {
            byte vol = 0;

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                vol = data[0x04];
            }
            return vol;
        }

        /// <summary>
        /// Expands closing-event bytes 4 to 7 into Logic items, then adds two bits of byte 9 for
        /// the four-partition model. Returns null on a mismatched packet.
        /// </summary>
        public ClosingEvents ReadClosingEvents(byte[] data, string model)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                ClosingEvents closingEvents = new ClosingEvents();

                byte closingEventsGroupOne = data[0x04];

                // Each bit of byte 4 becomes one item, bit 0 first. The add order below follows
                // the same bit order.
                Item activationKeyboard = new Item { Key = ItemKeys.ActivationKeyboard, Value = Convert.ToBoolean(closingEventsGroupOne & 0x01).ToString(), TargetType = ItemType.Logic };  
                Item activationPassword = new Item { Key = ItemKeys.ActivationPassword, Value = Convert.ToBoolean(closingEventsGroupOne & 0x02).ToString(), TargetType = ItemType.Logic };  
                Item activationTag = new Item { Key = ItemKeys.ActivationTag, Value = Convert.ToBoolean(closingEventsGroupOne & 0x04).ToString(), TargetType = ItemType.Logic};  
                Item activationAutomaticScheduled = new Item { Key = ItemKeys.ActivationAutomaticScheduled, Value = Convert.ToBoolean(closingEventsGroupOne & 0x08).ToString(), TargetType = ItemType.Logic };  
                Item activationFirstZone = new Item { Key = ItemKeys.ActivationFirstZone, Value = Convert.ToBoolean(closingEventsGroupOne & 0x10).ToString(), TargetType = ItemType.Logic };  
                Item activationQuickKeys = new Item { Key = ItemKeys.ActivationQuickKeys, Value = Convert.ToBoolean(closingEventsGroupOne & 0x20).ToString(), TargetType = ItemType.Logic };  
                Item activationSentence = new Item { Key = ItemKeys.ActivationSentence, Value = Convert.ToBoolean(closingEventsGroupOne & 0x40).ToString(), TargetType = ItemType.Logic };  
                Item activationWindowsDoors = new Item { Key = ItemKeys.ActivationWindowsDoors, Value = Convert.ToBoolean(closingEventsGroupOne & 0x80).ToString(), TargetType = ItemType.Logic };  
                
                closingEvents.Items.Add(activationKeyboard);
                closingEvents.Items.Add(activationPassword);
                closingEvents.Items.Add(activationTag);
                closingEvents.Items.Add(activationAutomaticScheduled);
                closingEvents.Items.Add(activationFirstZone);
                closingEvents.Items.Add(activationQuickKeys);
                closingEvents.Items.Add(activationSentence);
                closingEvents.Items.Add(activationWindowsDoors);

                byte closingEventsGroupTwo = data[0x05];

                // Byte 5 is expanded the same way, continuing the list after the eight items of
                // byte 4.
                Item activationSiren = new Item { Key = ItemKeys.ActivationSiren, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x01).ToString(), TargetType = ItemType.Logic };  
                Item deactivationByChange = new Item { Key = ItemKeys.DeactivationByChange, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x02).ToString(), TargetType = ItemType.Logic };  
                Item partialActivationByChange = new Item { Key = ItemKeys.PartialActivationByChange, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x04).ToString(), TargetType = ItemType.Logic}; 
                Item activationKeySwitchZone = new Item { Key = ItemKeys.ActivationKeySwitchZone, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x08).ToString(), TargetType = ItemType.Logic }; 
                Item activationWhenDoorOpen = new Item { Key = ItemKeys.ActivationWhenDoorOpen, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x10).ToString(), TargetType = ItemType.Logic }; 
                Item lowBatteryActivation = new Item { Key = ItemKeys.LowBatteryActivation, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x20).ToString(), TargetType = ItemType.Logic }; 
                Item deactivationByCoaction = new Item { Key = ItemKeys.DeactivationByCoaction, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x40).ToString(), TargetType = ItemType.Logic }; 
                Item closeByMasterPassword = new Item { Key = ItemKeys.CloseByMasterPassword, Value = Convert.ToBoolean(closingEventsGroupTwo & 0x80).ToString(), TargetType = ItemType.Logic }; 
                
                closingEvents.Items.Add(activationSiren);
                closingEvents.Items.Add(deactivationByChange);
                closingEvents.Items.Add(partialActivationByChange);
                closingEvents.Items.Add(activationKeySwitchZone);
                closingEvents.Items.Add(activationWhenDoorOpen);
                closingEvents.Items.Add(lowBatteryActivation);
                closingEvents.Items.Add(deactivationByCoaction);
                closingEvents.Items.Add(closeByMasterPassword);
                
                byte closingEventsGroupThree = data[0x06];

                Item closeByUserPassword = new Item { Key = ItemKeys.CloseByUserPassword, Value = Convert.ToBoolean(closingEventsGroupThree & 0x01).ToString(), TargetType = ItemType.Logic }; 
                Item closeByDuress = new Item { Key = ItemKeys.CloseByDuress, Value = Convert.ToBoolean(closingEventsGroupThree & 0x02).ToString(), TargetType = ItemType.Logic }; 
                Item closeByRemoteSoftware = new Item { Key = ItemKeys.CloseByRemoteSoftware, Value = Convert.ToBoolean(closingEventsGroupThree & 0x04).ToString(), TargetType = ItemType.Logic }; 
                Item closeByDownload = new Item { Key = ItemKeys.CloseByDownload, Value = Convert.ToBoolean(closingEventsGroupThree & 0x08).ToString(), TargetType = ItemType.Logic }; 
                Item forceActivation = new Item { Key = ItemKeys.ForceActivation, Value = Convert.ToBoolean(closingEventsGroupThree & 0x10).ToString(), TargetType = ItemType.Logic };
                Item activationByProgrammedZone = new Item { Key = ItemKeys.ActivationByProgrammedZone, Value = Convert.ToBoolean(closingEventsGroupThree & 0x20).ToString(), TargetType = ItemType.Logic }; 
                // This item is built before the 0x40 one, but the add calls below put the 0x40
                // item first. The list therefore stays in bit order.
                Item deactivatedByProgrammedZone = new Item { Key = ItemKeys.DeactivatedByProgrammedZone, Value = Convert.ToBoolean(closingEventsGroupThree & 0x80).ToString(), TargetType = ItemType.Logic }; 
                Item activationByPgm = new Item { Key = ItemKeys.ActivationByPgm, Value = Convert.ToBoolean(closingEventsGroupThree & 0x40).ToString(), TargetType = ItemType.Logic }; 

                closingEvents.Items.Add(closeByUserPassword);
                closingEvents.Items.Add(closeByDuress);
                closingEvents.Items.Add(closeByRemoteSoftware);
                closingEvents.Items.Add(closeByDownload);
                closingEvents.Items.Add(forceActivation);
                closingEvents.Items.Add(activationByProgrammedZone);
                closingEvents.Items.Add(activationByPgm);
                closingEvents.Items.Add(deactivatedByProgrammedZone);
              
                byte closingEventsGroupFour = data[0x07];

                // Only bit 0 of byte 7 is read, so the common list has 25 items.
                Item activationByRemote = new Item { Key = ItemKeys.ActivationByRemote, Value = Convert.ToBoolean(closingEventsGroupFour & 0x01).ToString(), TargetType = ItemType.Logic }; 

                closingEvents.Items.Add(activationByRemote);

                if (model == "AMT 4010 Smart")
                {
                    // Byte 8 is skipped. Bits 2 and 3 of byte 9 give the last two items, for a
                    // total of 27.
                    byte closingEventsGroupFive = data[0x09];

                    Item partitionChange = new Item { Key = ItemKeys.PartitionChange, Value = Convert.ToBoolean(closingEventsGroupFive & 0x04).ToString(), TargetType = ItemType.Logic }; 
                    Item partialPartitionChange = new Item { Key = ItemKeys.PartialPartitionChange, Value = Convert.ToBoolean(closingEventsGroupFive & 0x08).ToString(), TargetType = ItemType.Logic }; 

                    closingEvents.Items.Add(partitionChange);
                    closingEvents.Items.Add(partialPartitionChange);
                }

                return closingEvents;
            }

            return null;
        }

        /// <summary>
        /// Expands opening-event bytes 4 to 9 into Logic items in bit order. Byte 9 is read for
        /// every model, so the packet needs at least 10 bytes. Returns null on a mismatched packet.
        /// </summary>
        public OpeningEvents ReadOpeningEvents(byte[] data, string model)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                OpeningEvents openingEvents = new OpeningEvents();

                byte openingEventsGroupOne = data[0x04];

                // Bit 0 of byte 4 comes first. The eight items from this byte take list positions
                // 0 to 7.
                Item deactivationKeyboard = new Item{ Key = ItemKeys.DeactivationKeyboard, Value = Convert.ToBoolean(openingEventsGroupOne & 0x01).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationPassword = new Item { Key = ItemKeys.DeactivationPassword, Value = Convert.ToBoolean(openingEventsGroupOne & 0x02).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationProx = new Item { Key = ItemKeys.DeactivationProx, Value = Convert.ToBoolean(openingEventsGroupOne & 0x04).ToString(), TargetType = ItemType.Logic};  
                Item deactivationAutomaticScheduled = new Item{ Key = ItemKeys.DeactivationAutomaticScheduled, Value = Convert.ToBoolean(openingEventsGroupOne & 0x08).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationFirstZone = new Item{ Key = ItemKeys.DeactivationFirstZone, Value = Convert.ToBoolean(openingEventsGroupOne & 0x10).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationQuickKeys = new Item { Key = ItemKeys.DeactivationQuickKeys, Value = Convert.ToBoolean(openingEventsGroupOne & 0x20).ToString(), TargetType = ItemType.Logic } ;  
                Item sentenceDeactivation = new Item{ Key = ItemKeys.SentenceDeactivation, Value = Convert.ToBoolean(openingEventsGroupOne & 0x40).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationKeySwitchZone = new Item{ Key = ItemKeys.DeactivationKeySwitchZone, Value = Convert.ToBoolean(openingEventsGroupOne & 0x80).ToString(), TargetType = ItemType.Logic } ;  
                openingEvents.Items.Add(deactivationKeyboard);
                openingEvents.Items.Add(deactivationPassword);
                openingEvents.Items.Add(deactivationProx);
                openingEvents.Items.Add(deactivationAutomaticScheduled);
                openingEvents.Items.Add(deactivationFirstZone);
                openingEvents.Items.Add(deactivationQuickKeys);
                openingEvents.Items.Add(sentenceDeactivation);
                openingEvents.Items.Add(deactivationKeySwitchZone);

                byte openingEventsGroupTwo = data[0x05];

                // Byte 5 fills list positions 8 to 15, bit 0 first.
                Item alarmReset = new Item{ Key = ItemKeys.AlarmReset, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x01).ToString(), TargetType = ItemType.Logic } ;  
                Item sireneOffByChange = new Item { Key = ItemKeys.SireneOffByChange, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x02).ToString(), TargetType = ItemType.Logic } ;  
                Item sireneOffByPassword = new Item{ Key = ItemKeys.SireneOffByPassword, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x04).ToString(), TargetType = ItemType.Logic } ;  
                Item sireneOffByKeyboard = new Item{ Key = ItemKeys.SireneOffByKeyboard, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x08).ToString(), TargetType = ItemType.Logic } ;  
                Item sireneOff = new Item{ Key = ItemKeys.SireneOff, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x10).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByRemote = new Item{ Key = ItemKeys.DeactivationByRemote, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x20).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByOutOfSchedule = new Item { Key = ItemKeys.DeactivationByOutOfSchedule, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x40).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByTechnicalResources = new Item{ Key = ItemKeys.DeactivationByTechnicalResources, Value = Convert.ToBoolean(openingEventsGroupTwo & 0x80).ToString(), TargetType = ItemType.Logic } ;  
                openingEvents.Items.Add(alarmReset);
                openingEvents.Items.Add(sireneOffByChange);
                openingEvents.Items.Add(sireneOffByPassword);
                openingEvents.Items.Add(sireneOffByKeyboard);
                openingEvents.Items.Add(sireneOff);
                openingEvents.Items.Add(deactivationByRemote);
                openingEvents.Items.Add(deactivationByOutOfSchedule);
                openingEvents.Items.Add(deactivationByTechnicalResources);

                byte openingEventsGroupThree = data[0x06];

                // Byte 6 is read in full, including bits 6 and 7, which are kept only under
                // generic bit keys.
                Item deactivationByDuress = new Item { Key = ItemKeys.DeactivationByDuress, Value = Convert.ToBoolean(openingEventsGroupThree & 0x01).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByRemoteSoftware = new Item{ Key = ItemKeys.DeactivationByRemoteSoftware, Value = Convert.ToBoolean(openingEventsGroupThree & 0x02).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByDownload = new Item { Key = ItemKeys.DeactivationByDownload, Value = Convert.ToBoolean(openingEventsGroupThree & 0x04).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByExternalWatchdogReset = new Item{ Key = ItemKeys.DeactivationByExternalWatchdogReset, Value = Convert.ToBoolean(openingEventsGroupThree & 0x08).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByProgrammedZone = new Item { Key = ItemKeys.DeactivationByProgrammedZone, Value = Convert.ToBoolean(openingEventsGroupThree & 0x10).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByPgm = new Item { Key = ItemKeys.DeactivationByPgm, Value = Convert.ToBoolean(openingEventsGroupThree & 0x20).ToString(), TargetType = ItemType.Logic } ;  
                Item groupThreeBit6 = new Item { Key = ItemKeys.OpeningEventsGroupThreeBit6, Value = Convert.ToBoolean(openingEventsGroupThree & 0x40).ToString(), TargetType = ItemType.Logic };
                Item groupThreeBit7 = new Item { Key = ItemKeys.OpeningEventsGroupThreeBit7, Value = Convert.ToBoolean(openingEventsGroupThree & 0x80).ToString(), TargetType = ItemType.Logic };

                openingEvents.Items.Add(deactivationByDuress);
                openingEvents.Items.Add(deactivationByRemoteSoftware);
                openingEvents.Items.Add(deactivationByDownload);
                openingEvents.Items.Add(deactivationByExternalWatchdogReset);
                openingEvents.Items.Add(deactivationByProgrammedZone);
                openingEvents.Items.Add(deactivationByPgm);
                openingEvents.Items.Add(groupThreeBit6);
                openingEvents.Items.Add(groupThreeBit7);

                byte openingEventsGroupFour = data[0x07];

                // Byte 7 fills five named flags and three generic bit items.
                Item deactivationByMasterPassword = new Item{ Key = ItemKeys.DeactivationByMasterPassword, Value = Convert.ToBoolean(openingEventsGroupFour & 0x01).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByUserPassword = new Item{ Key = ItemKeys.DeactivationByUserPassword, Value = Convert.ToBoolean(openingEventsGroupFour & 0x02).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByRiddingOfSirene = new Item { Key = ItemKeys.DeactivationByRiddingOfSirene, Value = Convert.ToBoolean(openingEventsGroupFour & 0x04).ToString(), TargetType = ItemType.Logic } ;  
                Item deactivationByCoercion = new Item { Key = ItemKeys.DeactivationByCoercion, Value = Convert.ToBoolean(openingEventsGroupFour & 0x08).ToString(), TargetType = ItemType.Logic };  
                Item deactivationByAppRemote = new Item { Key = ItemKeys.DeactivationByAppRemote, Value = Convert.ToBoolean(openingEventsGroupFour & 0x10).ToString(), TargetType = ItemType.Logic };
                Item groupFourBit5 = new Item { Key = ItemKeys.OpeningEventsGroupFourBit5, Value = Convert.ToBoolean(openingEventsGroupFour & 0x20).ToString(), TargetType = ItemType.Logic };
                Item groupFourBit6 = new Item { Key = ItemKeys.OpeningEventsGroupFourBit6, Value = Convert.ToBoolean(openingEventsGroupFour & 0x40).ToString(), TargetType = ItemType.Logic };
                Item groupFourBit7 = new Item { Key = ItemKeys.OpeningEventsGroupFourBit7, Value = Convert.ToBoolean(openingEventsGroupFour & 0x80).ToString(), TargetType = ItemType.Logic };

                openingEvents.Items.Add(deactivationByMasterPassword);
                openingEvents.Items.Add(deactivationByUserPassword);
                openingEvents.Items.Add(deactivationByRiddingOfSirene);
                openingEvents.Items.Add(deactivationByCoercion);
                openingEvents.Items.Add(deactivationByAppRemote);
                openingEvents.Items.Add(groupFourBit5);
                openingEvents.Items.Add(groupFourBit6);
                openingEvents.Items.Add(groupFourBit7);

                byte openingEventsGroupFive = data[0x08];

                // Every bit of byte 8 is kept under a generic key, so the data round-trips even
                // without named meanings.
                Item groupFiveBit0 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit0, Value = Convert.ToBoolean(openingEventsGroupFive & 0x01).ToString(), TargetType = ItemType.Logic };
                Item groupFiveBit1 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit1, Value = Convert.ToBoolean(openingEventsGroupFive & 0x02).ToString(), TargetType = ItemType.Logic };
                Item groupFiveBit2 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit2, Value = Convert.ToBoolean(openingEventsGroupFive & 0x04).ToString(), TargetType = ItemType.Logic };
                Item groupFiveBit3 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit3, Value = Convert.ToBoolean(openingEventsGroupFive & 0x08).ToString(), TargetType = ItemType.Logic };
                Item groupFiveBit4 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit4, Value = Convert.ToBoolean(openingEventsGroupFive & 0x10).ToString(), TargetType = ItemType.Logic };
                Item groupFiveBit5 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit5, Value = Convert.ToBoolean(openingEventsGroupFive & 0x20).ToString(), TargetType = ItemType.Logic };
                Item groupFiveBit6 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit6, Value = Convert.ToBoolean(openingEventsGroupFive & 0x40).ToString(), TargetType = ItemType.Logic };
                Item groupFiveBit7 = new Item { Key = ItemKeys.OpeningEventsGroupFiveBit7, Value = Convert.ToBoolean(openingEventsGroupFive & 0x80).ToString(), TargetType = ItemType.Logic };

                openingEvents.Items.Add(groupFiveBit0);
                openingEvents.Items.Add(groupFiveBit1);
                openingEvents.Items.Add(groupFiveBit2);
                openingEvents.Items.Add(groupFiveBit3);
                openingEvents.Items.Add(groupFiveBit4);
                openingEvents.Items.Add(groupFiveBit5);
                openingEvents.Items.Add(groupFiveBit6);
                openingEvents.Items.Add(groupFiveBit7);

                byte openingEventsGroupSix = data[0x09];

                // Bits 2 and 3 of byte 9 are added only for the four-partition model. This moves
                // the position of the partition item that follows.
                if (model == "AMT 4010 Smart")
                {
                    Item groupSixBit2 = new Item { Key = ItemKeys.OpeningEventsGroupSixBit2, Value = Convert.ToBoolean(openingEventsGroupSix & 0x04).ToString(), TargetType = ItemType.Logic };
                    Item groupSixBit3 = new Item { Key = ItemKeys.OpeningEventsGroupSixBit3, Value = Convert.ToBoolean(openingEventsGroupSix & 0x08).ToString(), TargetType = ItemType.Logic };

                    openingEvents.Items.Add(groupSixBit2);
                    openingEvents.Items.Add(groupSixBit3);
                }

                // Bit 4 of byte 9 is always the last item. Its index is 40 for most models and 42
                // for the four-partition model.
                Item partitionDeactivation = new Item { Key = ItemKeys.PartitionDeactivation, Value = Convert.ToBoolean(openingEventsGroupSix & 0x10).ToString(), TargetType = ItemType.Logic } ;

                openingEvents.Items.Add(partitionDeactivation);
                
                return openingEvents;
            }

            return null;
        }

        /// <summary>
        /// Never returns null. A mismatched packet gives the item with an empty Value instead of
        /// the decimal byte 4.
        /// </summary>
        public Item ReadSmartSupervisionTime(byte[] data)
        {
            Item time = new Item { Key = ItemKeys.SmartSupervisionTime, Value = string.Empty, TargetType = ItemType.Numeric };
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                time.Value = Convert.ToString(data[0x04]);
            }

            return time;
        }

        #region Zones

        /// <summary>
        /// Builds numberOfZones zones from data1, which is laid out as fixed 8-byte bitmap slots
        /// from 0x04. These are partitions 1 to 4, then fast, smart, silent, NA and status, then
        /// types 1 to 6, with chime taken from data2. Only numberOfZones/8 bytes of each slot are
        /// read. A 64-zone packet therefore needs at least 0x7C bytes.
        /// </summary>
        public List<Zone> ReadZonesWrapper(byte[] data1, byte[] data2, int numberOfZones)
        {
            ZonesWrapper zonesWrapper = new ZonesWrapper();

            if (VerifyExpectedPacket(data1, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                #region Partions 1 and 2/3/4

                // The zones must exist before any slot is read, because every bitmap step indexes
                // Zones by position.
                for (int i = 0; i < numberOfZones; i++)
                {
                    string title = string.Format("Zona {0}", i + 1);
                    zonesWrapper.Zones.Add(new Zone(i + 1));
                    zonesWrapper.Zones[i].Name = title;
                }

                // Every zone starts in partition "0". It keeps that value when no partition slot
                // has its bit set.
                for (int i = 0; i < numberOfZones; i++)
                {
                    Item partition = new Item(ItemKeys.ZonePartition, string.Empty, ItemType.Radio);
                    partition.Value = "0";
                    zonesWrapper.Zones[i].Partition = partition;
                }

                int j = 0, start = 0x04;
                byte items = 0;

                // The loop bound truncates, so for a count that is not a multiple of eight the
                // leftover zones are never read. For example, 50 zones read 6 bytes and zones 49
                // and 50 keep "0".
                for (int i = start; i < start + numberOfZones / 8; i++)
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            // Later slots overwrite earlier ones. A zone with bits set in both
                            // partition 1 and partition 2 ends up with "2".
                            zonesWrapper.Zones[j + k].Partition.Value = "1";
                        }
                    }

                    j += 8;
                }

                j = 0;
                // Each slot is 8 bytes, whatever the zone count, so the next slot always starts 8
                // bytes further: 0x04, 0x0C, 0x14 and so on.
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++)
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            zonesWrapper.Zones[j + k].Partition.Value = "2";
                        }
                    }

                    j += 8;
                }

                j = 0;
                start += 8;

                // Partition 3 at 0x14 is read only for 64 zones, but start still moves past it.
                // The later slots are therefore at the same offsets for 48 and 64 zones.
                if (numberOfZones == 64)
                {
                    for (int i = start; i < start + 8; i++)
                    {
                        items = data1[i];

                        for (int k = 0; k < 8; k++)
                        {
                            if (Convert.ToBoolean(items & (1 << k)))
                            {
                                zonesWrapper.Zones[j + k].Partition.Value = "3";
                            }
                        }
                        j += 8;
                    }
                }

                j = 0;
                // Partition 4 occupies 0x1C to 0x23 and, like partition 3, is read only when
                // numberOfZones is exactly 64.
                start += 8;

                if (numberOfZones == 64)
                {
                    for (int i = start; i < start + 8; i++)
                    {
                        items = data1[i];

                        for (int k = 0; k < 8; k++)
                        {
                            if (Convert.ToBoolean(items & (1 << k)))
                            {
                                zonesWrapper.Zones[j + k].Partition.Value = "4";
                            }
                        }
                        j += 8;
                    }
                }
                
                #endregion

                #region Fast, Smart, Silent, NA and Zone Status

                j = 0;
                // The fast-zone slot starts at 0x24, after the four partition slots.
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++)
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        // && binds tighter than ||. This condition therefore passes for the first
                        // 24 zones when the count is 48, for every zone when it is 64, and never
                        // for other counts. Zones it skips keep whatever FastZone their
                        // constructor gave them.
                        if (j + k < 24 && numberOfZones == 48 || numberOfZones == 64)
                        {
                            Item zoneProperty = new Item(ItemKeys.FastZone, string.Empty, ItemType.Logic);
                            zoneProperty.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            zonesWrapper.Zones[j + k].FastZone = zoneProperty;
                        }
                    }

                    j += 8;
                }

                j = 0;
                // The smart-zone slot at 0x2C uses the same 24-of-48 rule as the fast-zone slot.
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++)
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (j + k < 24 && numberOfZones == 48 || numberOfZones == 64)
                        {
                            Item zoneProperty = new Item(ItemKeys.SmartZone, string.Empty, ItemType.Logic);
                            zoneProperty.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            zonesWrapper.Zones[j + k].SmartZone = zoneProperty;
                        }
                    }

                    j += 8;
                }

                j = 0;
                // The silent-zone slot at 0x34 has no count condition, so every zone read gets an
                // item.
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++)
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        Item zoneProperty = new Item(ItemKeys.SilentZone, string.Empty, ItemType.Logic);
                        zoneProperty.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                        zonesWrapper.Zones[j + k].SilentZone = zoneProperty;
                    }

                    j += 8;
                }

                j = 0;
                start += 8;


                // The NA slot at 0x3C uses the same 24-of-48 rule as the fast and smart slots.
                for (int i = start; i < start + numberOfZones / 8; i++)
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (j + k < 24 && numberOfZones==48 || numberOfZones==64)
                        {
                            Item zoneProperty = new Item(ItemKeys.NaZone, string.Empty, ItemType.Logic);
                            zoneProperty.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            zonesWrapper.Zones[j + k].NAZone = zoneProperty;
                        }
                    }

                    j += 8;
                }

                j = 0;
                // The status slot at 0x44 fills every zone read, with no count condition.
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++)
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        Item zoneProperty = new Item(ItemKeys.Status, string.Empty, ItemType.Logic);
                        zoneProperty.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                        zonesWrapper.Zones[j + k].ZoneStatus = zoneProperty;
                    }

                    j += 8;
                }
                #endregion

                #region Tipos 1-6

                j = 0;
                start += 8;

                // Every zone's type starts as "0". It stays that way when none of the six type
                // slots has its bit set.
                for (int i = 0; i < numberOfZones; i++)
                {
                    Item zoneProperty = new Item(ItemKeys.ZoneType, string.Empty, ItemType.Radio);
                    zoneProperty.Value = "0";
                    zonesWrapper.Zones[i].ZoneType = zoneProperty;
                }


                // The type 1 slot starts at 0x4C. Types 2 to 6 follow every 8 bytes, ending with
                // type 6 at 0x74.
                for (int i = start; i < start + numberOfZones / 8; i++)  //Tipo 1
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            // Later type slots overwrite earlier ones, so a zone with bits set in
                            // several type slots keeps the highest type number.
                            zonesWrapper.Zones[j + k].ZoneType.Value = "1";
                        }
                    }

                    j += 8;
                }

                j = 0;
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++)  //Tipo 2
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            zonesWrapper.Zones[j + k].ZoneType.Value = "2";
                        }
                    }

                    j += 8;
                }

                j = 0;
                start += 8;


                for (int i = start; i < start + numberOfZones / 8; i++)  //Tipo 3
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            zonesWrapper.Zones[j + k].ZoneType.Value = "3";
                        }
                    }

                    j += 8;
                }

                j = 0;
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++) //Tipo 4
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            zonesWrapper.Zones[j + k].ZoneType.Value = "4";
                        }
                    }

                    j += 8;
                }

                j = 0;
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++) //Tipo 5
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            zonesWrapper.Zones[j + k].ZoneType.Value = "5";
                        }
                    }

                    j += 8;
                }

                j = 0;
                start += 8;

                for (int i = start; i < start + numberOfZones / 8; i++) //Tipo 6
                {
                    items = data1[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (Convert.ToBoolean(items & (1 << k)))
                        {
                            // Type 6 is the last slot read from data1. ReadZonesTypes2 can later
                            // overwrite these values with "7" or "8".
                            zonesWrapper.Zones[j + k].ZoneType.Value = "6";
                        }
                    }

                    j += 8;
                }

                #endregion
                
                #region Chime

                // The chime bits come from a separate answer. If data2 is not a read answer, the
                // zones go back without ChimeZone being set.
                if (VerifyExpectedPacket(data2, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    j = 0;

                    // With 64 zones the chime bits start at byte 4, and with other counts at byte
                    // 6. For 48 zones both start points end at byte 11: 4..11 for 64 zones and
                    // 6..11 for 48.
                    if (numberOfZones == 64)
                    {
                        start = 4;
                    }
                    else
                    {
                        start = 6;
                    }

                    for (int i = start; i <start + numberOfZones / 8; i++) //Chime
                    {
                        items = data2[i];

                        for (int k = 0; k < 8; k++)
                        {
                            Item zoneProperty = new Item(ItemKeys.Chime, string.Empty, ItemType.Logic);
                            zoneProperty.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            zonesWrapper.Zones[j + k].ChimeZone = zoneProperty;
                        }

                        j += 8;
                    }
                }
                #endregion
            }

            // Returns the zone list itself, not the wrapper. A mismatched data1 gives an empty
            // list.
            return zonesWrapper.Zones;
        }

        /// <summary>
        /// Builds 60 users, then reads per-user bitmaps from 8-byte slots starting at 0x04. These
        /// are partitions 1 to 4, arm only and password. Each slot holds 64 bits, of which only the
        /// first 60 are used. Returns null on a mismatched packet.
        /// </summary>
        public List<User> ReadUsersAccess(byte[] data, string model)
        {
            PasswordWrapper passwordWrapper = new PasswordWrapper();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                int j = 0;
                int start = 0x04;
                byte items = 0;

                for (int i = 1; i <= 60; i++)
                {
                    string title = string.Empty;
                    // For models other than the four-partition one, users 59 and 60 are titled as
                    // PGM 1 and PGM 2 (i - 58) followed by their user number.
                    if (model != "AMT 4010 Smart")
                    {
                        if (i==59 || i == 60)
                        {
                            title = string.Format("PGM {0} / Usuário {1}", i-58, i);
                        }
                        else
                        {
                            title = string.Format("Usuário {0}", i);
                        }
                    }
                    else
                    {
                        title = string.Format("Usuário {0}", i);
                    }
                    passwordWrapper.UsersPasswords.Add(new User(title));
                }

                //Partition 1
                for (int i = start; i < start + 8; i++)
                {
                    items = data[i];

                    for (int k = 0; k < 8; k++)
                    {

                        // Each slot has 64 bits for 60 users. In the last byte (j = 56), only bits
                        // 0 to 3 map to users and bits 4 to 7 are skipped.
                        if (j + k < 60)
                        {
                            Item partition = new Item(ItemKeys.UserPartitionOne, string.Empty, ItemType.Logic);
                            partition.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            // UserInfo is filled by appending, so an item's position depends on
                            // the order of the slots read and on the model.
                            passwordWrapper.UsersPasswords[j + k].UserInfo.Add(partition);
                        }
                    }

                    j += 8;
                }

                j = 0;
                // The partition 2 slot starts at 0x0C.
                start += 8;

                //Partition 2
                for (int i = start; i < start + 8; i++)
                {
                    items = data[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (j + k < 60)
                        {
                            Item partition = new Item(ItemKeys.UserPartitionTwo, string.Empty, ItemType.Logic);
                            partition.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            passwordWrapper.UsersPasswords[j + k].UserInfo.Add(partition);
                        }
                    }

                    j += 8;
                }

                j = 0;
                start += 8;

                // Partition 3 at 0x14 and partition 4 at 0x1C are read only for the four-partition
                // model. For other models, UserInfo holds arm-only at position 2 instead of 4.
                if (model == "AMT 4010 Smart")
                {
                    //Partition 3
                    for (int i = start; i < start + 8; i++)
                    {
                        items = data[i];

                        for (int k = 0; k < 8; k++)
                        {
                            if (j + k < 60)
                            {
                                Item partition = new Item(ItemKeys.UserPartitionThree, string.Empty, ItemType.Logic);
                                partition.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                                passwordWrapper.UsersPasswords[j + k].UserInfo.Add(partition);
                            }
                        }

                        j += 8;
                    }
                }

                j = 0;
                // start still advances past the partition 4 slot for every model. The arm-only
                // slot is therefore always at 0x24 and the password slot at 0x2C.
                start += 8;

                if (model == "AMT 4010 Smart")
                {
                    //Partition 4
                    for (int i = start; i < start + 8; i++)
                    {
                        items = data[i];

                        for (int k = 0; k < 8; k++)
                        {
                            if (j + k < 60)
                            {

                                Item partition = new Item(ItemKeys.UserPartitionFour, string.Empty, ItemType.Logic);
                                partition.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                                passwordWrapper.UsersPasswords[j + k].UserInfo.Add(partition);
                            }
                        }

                        j += 8;
                    }
                }

                j = 0;
                start += 8;

                //Arm only
                for (int i = start; i < start + 8; i++)
                {
                    items = data[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (j + k < 60)
                        {
                            Item partition = new Item(ItemKeys.UserArmOnly, string.Empty, ItemType.Logic);
                            partition.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            passwordWrapper.UsersPasswords[j + k].UserInfo.Add(partition);
                        }
                    }

                    j += 8;
                }

                j = 0;
                // The slot at 0x2C fills the UserNecessaryPassword item for each user.
                start += 8;

                //Unnecessary password
                for (int i = start; i < start + 8; i++)
                {
                    items = data[i];

                    for (int k = 0; k < 8; k++)
                    {
                        if (j + k < 60)
                        {
                            Item partition = new Item(ItemKeys.UserNecessaryPassword, string.Empty, ItemType.Logic);
                            partition.Value = Convert.ToBoolean(items & (1 << k)).ToString();
                            passwordWrapper.UsersPasswords[j + k].UserInfo.Add(partition);
                        }
                    }

                    j += 8;
                }

                return passwordWrapper.UsersPasswords;
            }

            return null;
        }

        #endregion

        #region Passwords

        /// <summary>
        /// Reads numberOfElements passwords stored in 3-byte records from byte 4. Each nibble is
        /// one digit: nibble 0 is dropped as padding and nibble A stands for the digit 0. Returns
        /// null on a mismatched packet.
        /// </summary>
        public List<string> ReadPasswords(byte[] data, int numberOfElements, int numberOfDigits)
        {
           
            int length = numberOfElements;
            List<string> passwords = new List<string>(length);

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                int index = 0x04;
                string aux = string.Empty;

                for (int i = 0; i < length; i++)
                {

                    //Se numberOfDigits for igual a 6, significa que o usuário está retornando senhas com 6 digitos, caso contrario, é com 4 digitos.
                    if (numberOfDigits==6)
                    {
                        byte[] password = new byte[] { data[index], data[index + 1], data[index + 2] };
                        // Converts three bytes to text. For example, 0x12 0x3A 0x45 gives
                        // "12-3A-45", then "123A45", then "123045", and 0x12 0x34 0x00 gives
                        // "1234". The order matters: zeros made from A must be created after the
                        // "0" removal.
                        aux = BitConverter.ToString(password).Replace("0", "").Replace("-", "").Replace("A", "0");
                    }
                    else
                    {
                        // Four-digit passwords use only the first two bytes of each 3-byte record.
                        byte[] password = new byte[] { data[index], data[index + 1] };
                        aux = BitConverter.ToString(password).Replace("0", "").Replace("-", "").Replace("A", "0");
                    }

                    passwords.Add(aux);
                    // The stride is 3 bytes for both digit counts, so the record layout does not
                    // depend on numberOfDigits.
                    index += 3;
                }
                return passwords;
            }

            return null;
        }

        /// <summary>
        /// Reads numberOfElements big-endian 16-bit values from byte 4 as decimal strings, turning
        /// 0 into an empty string. Returns null on a mismatched packet.
        /// </summary>
        public List<string> ReadExpireTime(byte[] data, int numberOfElements)
        {
            int length = numberOfElements;
            List<string> expireTimes = new List<string>(length);

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                int index = 0x04;

                for (int i = 0; i < length; i++)
                {
                    //Password expire time
                    string aux = int.Parse(BitConverter.ToString(new byte[] { data[index], data[index + 1] }, 0).Replace("-", ""), System.Globalization.NumberStyles.HexNumber).ToString();
                    // The two bytes are turned into hex text and parsed as hex. For example, 0x01
                    // 0x2C gives "012C", which is 300 ("300"), while 0x00 0x00 gives "".
                    if (aux == "0")
                    {
                        aux = "";
                    }

                    expireTimes.Add(aux);
                    index += 2;
                }
                return expireTimes;
            }

            return null;

        }

        /// <summary>
        /// Decodes one password from byte 4 with the same nibble rules as ReadPasswords: three
        /// bytes for six digits, otherwise two. Null means the packet did not match.
        /// </summary>
        public string ReadOnePassword(byte[] data, int numberOfDigits)
        {
            string result = null;

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                string aux = string.Empty;

                if (numberOfDigits == 6)
                {
                    aux = BitConverter.ToString(new byte[] { data[0x04], data[0x05], data[0x06] });

                }
                else
                {
                    aux = BitConverter.ToString(new byte[] { data[0x04], data[0x05] });

                }

                aux = aux.Replace("0", "").Replace("-", "").Replace("A", "0");
                result = aux;
            }
            return result;
        }

        /// <summary>
        /// Unlike ReadOnePassword, this keeps 0 nibbles. Both 0 and A become "0", so 0x12 0x3A 0x00
        /// gives "123000", always six characters.
        /// </summary>
        public string ReadSixDigitsPassword(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                return BitConverter.ToString(new byte[] { data[0x04], data[0x05], data[0x06] }).Replace("-", "").Replace("A", "0");
            }

            return null;
        }

        #endregion

        #region Phone Numbers

        /// <summary>
        /// Reads eight 10-byte phone-number fields from byte 4 (bytes 4..0x53) and decodes each
        /// nibble as one dial character. A mismatched packet gives an empty list rather than null.
        /// </summary>
        public List<Item> ReadPhoneNumbers(byte[] data)
        {
            List<Item> phoneNumbers = new List<Item>();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                List<byte[]> value = new List<byte[]>(8);
                List<string> aux = new List<string>(8);

                int start = 0x04;
                for (int i = 0; i < 8; i++)
                {
                    value.Add(new byte[0x0A]);
                    aux.Add("");

                    // Copies the 10 bytes of field i, one byte at a time, into its own array.
                    for (int j = start; j < start + 0x0A; j++)
                    {
                        Array.Copy(new byte[] { data[j] }, 0, value[i], j - start, 1);
                    }

                    aux[i] = BitConverter.ToString(value[i]);
                    start += 0x0A;
                }

                for (int i = 0; i < 8; i++)
                {
                    aux[i] = aux[i].Replace("0", "");
                    // After 0 nibbles are dropped as padding, A becomes '0', D a space, F '#' and
                    // E '*'. For example, 0x1A 0x2E 0x00 gives "102*". B and C nibbles pass
                    // through unchanged.
                    aux[i] = aux[i].Replace("-", "").Replace("A", "0").Replace("D", " ").Replace("F", "#").Replace("E", "*");
                }

                // The eight numbers always produce eight items in field order, and empty fields
                // give empty strings.
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberOne, aux[0], ItemType.String));
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberTwo, aux[1], ItemType.String));
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberThree, aux[2], ItemType.String));
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberFour, aux[3], ItemType.String));
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberFive, aux[4], ItemType.String));
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberSix, aux[5], ItemType.String));
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberSeven, aux[6], ItemType.String));
                phoneNumbers.Add(new Item(ItemKeys.PhoneNumberEight, aux[7], ItemType.String));
            }

            return phoneNumbers;
        }
        #endregion

        #region Accounts

        /// <summary>
        /// Reads 2-byte account codes from byte 4: two for most models and four for the
        /// four-partition model. They are decoded with the same nibble rules as passwords. A
        /// mismatched packet gives an empty list.
        /// </summary>
        public List<Item> ReadAccounts(byte[] data, string model)
        {
            List<Item> accountNumberOtput = new List<Item>();
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                int numberOfAccountsResult = 0x02;

                if (model == "AMT 4010 Smart")
                {
                    numberOfAccountsResult = 0x04;
                }


                List<byte[]> value = new List<byte[]>(4);
                List<string> aux = new List<string>(4);

                int start = 0x04;
                for (int i = 0; i < numberOfAccountsResult; i++)
                {
                    value.Add(new byte[0x02]);
                    aux.Add("");

                    for (int j = start; j < start + 0x02; j++)
                    {
                        Array.Copy(new byte[] { data[j] }, 0, value[i], j - start, 1);
                    }

                    aux[i] = BitConverter.ToString(value[i]);
                    start += 0x02;
                }

                for (int i = 0; i < aux.Count; i++)

                {
                    aux[i] = aux[i].Replace("0", "");
                    // For example, 0x1A 0x23 gives "1A-23", then "1A23", then "1023". A field of
                    // 0x00 0x00 gives "".
                    aux[i] = aux[i].Replace("-", "").Replace("A", "0");
                }

                accountNumberOtput.Add(new Item(ItemKeys.AccountOne, aux[0], ItemType.String));
                accountNumberOtput.Add(new Item(ItemKeys.AccountTwo, aux[1], ItemType.String));

                if (model == "AMT 4010 Smart")
                {
                    accountNumberOtput.Add(new Item(ItemKeys.AccountThree, aux[2], ItemType.String));
                    accountNumberOtput.Add(new Item(ItemKeys.AccountFour, aux[3], ItemType.String));
                }
            }

            return accountNumberOtput;
        }
        #endregion

        #region Pgms

        /// <summary>
        /// Splits each PGM configuration byte from data1 byte 4 into two nibbles: two PGMs, or
        /// three for the four-partition model. For that model it then adds 16 expander entries from
        /// data2.
        /// </summary>
        public PgmWrapper ReadPgmWrapper(byte[] data1, byte[] data2, string model)
        {
            PgmWrapper pgmWrapper = new PgmWrapper();

            if (VerifyExpectedPacket(data1, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                int pgmQuantity = 0x02;

                if (model == "AMT 4010 Smart")
                {
                    pgmQuantity = 0x03;
                }

                for (int i = 0; i < pgmQuantity; i++)
                {
                    Item operationMode = new Item(ItemKeys.OperationMode, string.Empty, ItemType.Numeric);
                    Item activationEvent = new Item(ItemKeys.ActivationEvent, string.Empty, ItemType.Numeric);

                    // The Id is 0-based ("0", "1", "2") while the Pgm number is 1-based.
                    activationEvent.Id = i.ToString();
                    operationMode.Id = activationEvent.Id;

                    // The low nibble is the activation event and the high nibble the operation
                    // mode. For example, 0x35 gives mode "3" and event "5".
                    activationEvent.Value = Convert.ToString(0x0F & data1[i + 0x04]);
                    operationMode.Value = Convert.ToString((0xF0 & data1[i + 0x04]) >> 4);

                    Pgm pgm = new Pgm(i+1);
                    pgm.OperationMode = operationMode;
                    pgm.ActivationEvent = activationEvent;

                    pgmWrapper.PGMs.Add(pgm);
                }

                // Expanders are added only when data2 is also a read answer and the model matches.
                // Otherwise the wrapper holds just the base PGMs.
                if (VerifyExpectedPacket(data2, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER) && model == "AMT 4010 Smart")
                {
                    // The loop index is the byte offset, 4 to 19, and serves as both the Pgm
                    // number and the Id. The expander entries therefore continue the numbering
                    // after PGM 3.
                    for (int i = 0x04; i < 0x14; i++)
                    {
                        Item expander = new Item(ItemKeys.OperationMode, string.Empty, ItemType.String);
                        expander.Id = i.ToString();
                        expander.Value = Convert.ToString(data2[i]);
                        Pgm pgm = new Pgm(i);
                        pgm.OperationMode = expander;

                        pgmWrapper.PGMs.Add(pgm);
                    }
                }
            }
            return pgmWrapper;
        }
        #endregion

        #region Expanders

        /// <summary>
        /// Unlike most readers here, this one takes the array without a packet check. It turns
        /// bytes 0x04 to 0x13 into 16 items whose Id is the byte offset ("4".."19"), so the array
        /// needs at least 0x14 bytes.
        /// </summary>
        public List<Item> ReadExpanderEvents(byte[] data)
        {
            List<Item> items = new List<Item>();

            for (int i = 0x04; i < 0x14; i++)
            {
                Item expander = new Item(ItemKeys.ActivationEvent, string.Empty, ItemType.Numeric);
                expander.Id = i.ToString();
                expander.Value = data[i].ToString();
                items.Add(expander);
            }

            return items;
        }

        #endregion
        
        /// <summary>
        /// Reads one-byte event codes in fixed groups from byte 4, showing each byte as two
        /// uppercase hex digits. The groups run back to back up to byte 190, so the packet needs at
        /// least 191 bytes. A mismatched packet gives the empty wrapper.
        /// </summary>
        public EventCodesWrapper ReadEventCodesWrapper(byte[] data)
        {
            EventCodesWrapper eventCodesWrapper = new EventCodesWrapper();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var start = 0x04;
                
                // UserActivation
                for (var i = 0; i < 32; i++)
                {
                    // BitConverter.ToString on a single byte gives two hex digits, such as 0x3C
                    // giving "3C" and 0x05 giving "05".
                    var value = new byte[] { data[i + start] };
                    var userActivationItem = new Item(ItemKeys.UserActivation, string.Empty, ItemType.String);
                    userActivationItem.Value = System.BitConverter.ToString(value);
                    // Ids are 1-based and padded to two digits: "01" to "32".
                    userActivationItem.Id =  (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.UserActivation.Add(userActivationItem);
                }

                start += 32;

                // UserDeactivation
                
                for (var i = 0; i < 32; i++)
                {
                    var value = new byte[] { data[i + start] };
                    var userDeactivationItem = new Item(ItemKeys.UserDeactivation, string.Empty, ItemType.String);
                    userDeactivationItem.Value = System.BitConverter.ToString(value);
                    userDeactivationItem.Id =  (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.UserDeactivation.Add(userDeactivationItem);
                }

                // User groups take 0x04..0x23 and 0x24..0x43, and zone restore starts at 0x44.
                start += 32;

                // ZoneRestore
                for (var i = 0; i < 18; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var zoneRestoreItem = new Item(ItemKeys.ZoneRestore, string.Empty, ItemType.String);
                    zoneRestoreItem.Value = System.BitConverter.ToString(value);
                    zoneRestoreItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.ZoneRestore.Add(zoneRestoreItem);
                }

                start += 18;

                // ZoneWarning
                for (var i = 0; i < 18; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var zoneWarningItem = new Item(ItemKeys.ZoneWarning, string.Empty, ItemType.String);
                    zoneWarningItem.Value = System.BitConverter.ToString(value);
                    zoneWarningItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.ZoneWarning.Add(zoneWarningItem);
                }

                // Zone warning took 0x56..0x67, and the tamper groups begin at 0x68.
                start += 18;

                // TamperOrShortCircuitClosing
                for (var i = 0; i < 8; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var tamperItem = new Item(ItemKeys.TamperOrShortCircuitClosing, string.Empty, ItemType.String);
                    tamperItem.Value = System.BitConverter.ToString(value);
                    tamperItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.TamperOrShortCircuitClosing.Add(tamperItem);
                }

                start += 8;

                // TamperOrShortCircuitOpening
                for (var i = 0; i < 8; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var tamperItem = new Item(ItemKeys.TamperOrShortCircuitOpening, string.Empty, ItemType.String);
                    tamperItem.Value = System.BitConverter.ToString(value);
                    tamperItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.TamperOrShortCircuitOpening.Add(tamperItem);
                }

                start += 8;

                // ProblemOrKeyboardTamperClosing
                for (var i = 0; i < 4; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var problemItem = new Item(ItemKeys.ProblemOrKeyboardTamperClosing, string.Empty, ItemType.String);
                    problemItem.Value = System.BitConverter.ToString(value);
                    problemItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.ProblemOrKeyboardTamperClosing.Add(problemItem);
                }

                start += 4;

                // ReceiverProblemClosing
                for (var i = 0; i < 4; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var problemItem = new Item(ItemKeys.ReceiverProblemClosing, string.Empty, ItemType.String);
                    problemItem.Value = System.BitConverter.ToString(value);
                    problemItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.ReceiverProblemClosing.Add(problemItem);
                }

                // The problem and receiver closing groups took 0x78..0x7F. The fence closing code
                // is the single byte at 0x80.
                start += 4;

                // ElectricFence
                var electricFenceValue = new byte[] { data[start] };
                var electricFenceItem = new Item(ItemKeys.ElectricFenceClosing, string.Empty, ItemType.String);
                electricFenceItem.Value = System.BitConverter.ToString(electricFenceValue);
                // The fence item has no Id. ElectricFence collects both fence codes, closing first
                // and opening second.
                eventCodesWrapper.ElectricFence.Add(electricFenceItem);

                start += 1;

                // ProblemOrKeyboardTamperOpening
                for (var i = 0; i < 4; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var problemItem = new Item(ItemKeys.ProblemOrKeyboardTamperOpening, string.Empty, ItemType.String);
                    problemItem.Value = System.BitConverter.ToString(value);
                    problemItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.ProblemOrKeyboardTamperOpening.Add(problemItem);
                }

                start += 4;

                // ReceiverProblemOpening
                for (var i = 0; i < 4; i++)
                {
                    var value = new byte[] { data[i+start] };
                    var problemItem = new Item(ItemKeys.ReceiverProblemOpening, string.Empty, ItemType.String);
                    problemItem.Value = System.BitConverter.ToString(value);
                    problemItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.ReceiverProblemOpening.Add(problemItem);
                }

                // The opening groups took 0x81..0x88. The fence opening code is the single byte at
                // 0x89.
                start += 4;

                // ElectricFence
                var electricFenceValue2 = new byte[] { data[start] };
                var electricFenceItem2 = new Item(ItemKeys.ElectricFenceOpening, string.Empty, ItemType.String);
                electricFenceItem2.Value = System.BitConverter.ToString(electricFenceValue2);
                eventCodesWrapper.ElectricFence.Add(electricFenceItem2);

                start += 1;

                // Bypass
                for (var i = 0; i < 18; i++)
                {
                    var value = new byte[] { data[i + start] };
                    var bypassItem = new Item(ItemKeys.Bypass, string.Empty, ItemType.String);
                    bypassItem.Value = System.BitConverter.ToString(value);
                    bypassItem.Id = (i+1).ToString().PadLeft(2, '0');
                    eventCodesWrapper.Bypass.Add(bypassItem);
                }

                // Bypass took 0x8A..0x9B, and the general codes start at 0x9C.
                start += 18;

                // GeneralCodes
                for (var i = 0; i < 35; i++)
                {
                    var value = new byte[] { data[i + start] };
                    var generalCodeItem = new Item(ItemKeys.GeneralCodes, string.Empty, ItemType.String);
                    generalCodeItem.Value = System.BitConverter.ToString(value);
                    // Unlike the other groups, these Ids are not padded: "1" to "35".
                    generalCodeItem.Id = (i+1).ToString();
                    eventCodesWrapper.GeneralCodes.Add(generalCodeItem);
                }
            }

            return eventCodesWrapper;
        }
        
        /// <summary>
        /// Gives the test time from bytes 4 and 5 as "HH:MM", the literal "FFFF" when either byte
        /// is 0xFF, or null on a mismatched packet.
        /// </summary>
        public string ReadPeriodicalTestTime(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                string time = "";
                // Both bytes must differ from 0xFF. For example, 8 and 30 give "08:30", while 8
                // and 0xFF give "FFFF".
                if (data[0x04] != 0xFF && data[0x05] != 0xFF)
                {
                    var hour = Convert.ToString(data[0x04]);
                    var min = Convert.ToString(data[0x05]);
                    time = string.Format("{0}:{1}", hour.PadLeft(2, '0'), min.PadLeft(2, '0'));
                }
                else
                {
                    return "FFFF";
                }
                return time;
            }

            return null;
        }
        
        /// <summary>
        /// Reads two server blocks of 46 bytes each (4 address, 2 port, 40 host name) from byte 4:
        /// server 1 at 0x04..0x31 and server 2 at 0x32..0x5F. A mismatched packet gives the empty
        /// wrapper.
        /// </summary>
        public IpMonitoringWrapper ReadIpMonitoringWrapper(byte[] data)
        {
            IpMonitoringWrapper ipMonitoringWrapper = new IpMonitoringWrapper();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                int start = 0x04;

                #region Server 1

                var ipAddressOne = new Item(ItemKeys.Ip1Address, string.Empty, ItemType.String);
                ipAddressOne.Value = Convert.ToString(data[start]) + "." + Convert.ToString(data[start + 0x01]) + "." + Convert.ToString(data[start + 0x02]) + "." + Convert.ToString(data[start + 0x03]);
                ipMonitoringWrapper.Server1.Add(ipAddressOne);

                start += 0x04;

                var tcpPortOne = new Item(ItemKeys.Ip1Port, string.Empty, ItemType.String);
                // The port is big-endian. For example, 0x23 0x28 gives 35 * 256 + 40 = 9000.
                tcpPortOne.Value = Convert.ToString(data[start] * 256 + data[start + 0x01]);
                ipMonitoringWrapper.Server1.Add(tcpPortOne);

                start += 0x02;

                var hostnameOne = new Item(ItemKeys.Host1Name, string.Empty, ItemType.String);
                // Decodes all 40 bytes as UTF-8 and removes every NUL character, not just trailing
                // padding.
                hostnameOne.Value = Encoding.UTF8.GetString(data, start, 40).Replace("\0", "");
                ipMonitoringWrapper.Server1.Add(hostnameOne);

                
                start += 40;

                #endregion


                #region Server 2

                // Server 2 items use the same keys as server 1, so they are told apart only by
                // which list holds them.
                var ipAddressTwo = new Item(ItemKeys.Ip1Address, string.Empty, ItemType.String);
                ipAddressTwo.Value = Convert.ToString(data[start]) + "." + Convert.ToString(data[start + 0x01]) + "." + Convert.ToString(data[start + 0x02]) + "." + Convert.ToString(data[start + 0x03]);
                ipMonitoringWrapper.Server2.Add(ipAddressTwo);

                start += 0x04;

                var tcpPortTwo = new Item(ItemKeys.Ip1Port, string.Empty, ItemType.String);
                tcpPortTwo.Value = Convert.ToString(data[start] * 256 + data[start + 0x01]);
                ipMonitoringWrapper.Server2.Add(tcpPortTwo);

                start += 0x02;

                var hostnameTwo = new Item(ItemKeys.Host1Name, string.Empty, ItemType.String);
                hostnameTwo.Value = Encoding.UTF8.GetString(data, start, 40).Replace("\0", "");
                ipMonitoringWrapper.Server2.Add(hostnameTwo);

                #endregion
            }

            return ipMonitoringWrapper;
        }
       
        /// <summary>
        /// Reads five 4-byte dotted fields from byte 4 (address, mask, gateway, DNS, HTTP), then
        /// the link test period at 0x19 and the DHCP flag at bit 0 of 0x22. The packet needs at
        /// least 0x23 bytes, and a mismatched packet gives null.
        /// </summary>
        public EthernetWrapper ReadEthernetWrapper(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                EthernetWrapper ethernetWrapper = new EthernetWrapper();
                var start = 0x04;

                var ip = new Item(ItemKeys.IpAddress, string.Empty, ItemType.String);
                ip.Value = Convert.ToString(data[start]) + "." + Convert.ToString(data[start + 0x01]) + "." + Convert.ToString(data[start + 0x02]) + "." + Convert.ToString(data[start + 0x03]);
                ethernetWrapper.IpConfigurations.Add(ip);

                start += 0x04;

                var mask = new Item(ItemKeys.SubMask, string.Empty, ItemType.String);
                mask.Value = Convert.ToString(data[start]) + "." + Convert.ToString(data[start + 0x01]) + "." + Convert.ToString(data[start + 0x02]) + "." + Convert.ToString(data[start + 0x03]);
                ethernetWrapper.IpConfigurations.Add(mask);

                start += 0x04;

                var gateway = new Item(ItemKeys.Gateway, string.Empty, ItemType.String);
                gateway.Value = Convert.ToString(data[start]) + "." + Convert.ToString(data[start + 0x01]) + "." + Convert.ToString(data[start + 0x02]) + "." + Convert.ToString(data[start + 0x03]);
                ethernetWrapper.IpConfigurations.Add(gateway);

                start += 0x04;

                var dns = new Item(ItemKeys.Dns, string.Empty, ItemType.String);
                dns.Value = Convert.ToString(data[start]) + "." + Convert.ToString(data[start + 0x01]) + "." + Convert.ToString(data[start + 0x02]) + "." + Convert.ToString(data[start + 0x03]);
                ethernetWrapper.IpConfigurations.Add(dns);

                start += 0x04;

                var http = new Item(ItemKeys.HttpPort, string.Empty, ItemType.String);
                // The HTTP field at 0x14..0x17 is formatted the same way as the addresses, four
                // decimal bytes joined by dots.
                http.Value = Convert.ToString(data[start]) + "." + Convert.ToString(data[start + 0x01]) + "." + Convert.ToString(data[start + 0x02]) + "." + Convert.ToString(data[start + 0x03]);
                ethernetWrapper.IpConfigurations.Add(http);

                // Skipping 5 bytes here moves past byte 0x18, so the link test period is read from
                // 0x19.
                start += 0x05;

                ethernetWrapper.LinkTestPeriod.Value = Convert.ToString(data[start]);

                // Skipping 9 bytes moves over 0x1A to 0x21. The DHCP flag byte is 0x22.
                start += 0x09;

                var dhcp = new Item(ItemKeys.Dhcp, string.Empty, ItemType.Logic);
                dhcp.Value =  Convert.ToBoolean(data[start] & 0x01).ToString();
                ethernetWrapper.IpConfigurations.Add(dhcp);

                return ethernetWrapper;
            }

            return null;
        }

        #region Gprs

        /// <summary>
        /// Reads four fixed-width UTF-8 text fields from byte 4: APN name (16 bytes), user (16),
        /// password (34) and PIN (4), ending at 0x49. NUL characters are removed from each. A
        /// mismatched packet gives an empty list.
        /// </summary>
        public List<Item> ReadSimCardInfo(byte[] data)
        {
            List<Item> simCardInfo = new List<Item>();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var start = 0x04;

                Item apnName = new Item(ItemKeys.ApnName, string.Empty, ItemType.String);
                apnName.Value = Encoding.UTF8.GetString(data, start, 16).Replace("\0", "");
                simCardInfo.Add(apnName);

                start += 16;

                Item username = new Item(ItemKeys.ApnUser, string.Empty, ItemType.String);
                username.Value = Encoding.UTF8.GetString(data, start, 16).Replace("\0", "");
                simCardInfo.Add(username);

                start += 16;

                Item password = new Item(ItemKeys.ApnPassword, string.Empty, ItemType.String);
                password.Value = Encoding.UTF8.GetString(data, start, 34).Replace("\0", "");
                simCardInfo.Add(password);

                start += 34;

                Item pin = new Item(ItemKeys.SimPin, string.Empty, ItemType.String);
                pin.Value = Encoding.UTF8.GetString(data, start, 4).Replace("\0", "");
                simCardInfo.Add(pin);

                start += 4;
            }

            return simCardInfo;
        }

        /// <summary>
        /// Reads the GPRS settings from fixed offsets: link test 0x04, DNS 0x55 and 0x59,
        /// reconnection time 0x5D, flag bytes 0x65 and 0x66, and five phone numbers at 0x71..0xA2.
        /// The packet needs at least 163 bytes, and a mismatched packet gives the empty wrapper.
        /// </summary>
        public GprsWrapper ReadGprsWrapper(byte[] data)
        {
            GprsWrapper gprsWrapper = new GprsWrapper();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var start = 0x04;

                gprsWrapper.GprsLinkTestPeriod.Value = data[start].ToString();

                // Moves 0x51 bytes forward, skipping 0x05..0x54, so the first DNS address is read
                // at 0x55.
                start += 0x51;

                var dnsOne = new Item(ItemKeys.DnsOne, string.Empty, ItemType.String);
                // GetAddress formats four decimal bytes joined by dots. It does no packet check of
                // its own.
                dnsOne.Value = GetAddress(data, start);
                gprsWrapper.DnsServer.Add(dnsOne);

                start += 0x04;

                var dnsTwo = new Item(ItemKeys.DnsTwo, string.Empty, ItemType.String);
                dnsTwo.Value = GetAddress(data, start);
                gprsWrapper.DnsServer.Add(dnsTwo);

                start += 0x04;

                gprsWrapper.TimeBetweenReconnections.Value = data[start].ToString();

                // Skips 0x5E..0x64. The byte at 0x65 holds both SIM flags in bits 0 and 1 and both
                // SMS flags in bits 2 and 3.
                start += 0x08;

                var simCardOne = new Item(ItemKeys.SimCard1, string.Empty, ItemType.Logic);
                simCardOne.Value = Convert.ToBoolean(data[start] & 0x01).ToString();
                gprsWrapper.SimCard1.Add(simCardOne);

                // Both SIM items carry the SimCard1 key and are told apart by the list they are
                // added to.
                var simCardTwo = new Item(ItemKeys.SimCard1, string.Empty, ItemType.Logic);
                simCardTwo.Value = Convert.ToBoolean(data[start] & 0x02).ToString();
                gprsWrapper.SimCard2.Add(simCardTwo);

                var sms1 = new Item(ItemKeys.Sms1, string.Empty, ItemType.Logic);
                sms1.Value = Convert.ToBoolean(data[start] & 0x04).ToString();
                gprsWrapper.SMS.Add(sms1);

                var sms2 = new Item(ItemKeys.Sms2, string.Empty, ItemType.Logic);
                sms2.Value = Convert.ToBoolean(data[start] & 0x08).ToString();
                gprsWrapper.SMS.Add(sms2);

                start += 0x01;

                // Byte 0x66 bits 0 to 3 fill the four SMS event flags in bit order.
                var smsAlarm = new Item(ItemKeys.SmsAlarm, string.Empty, ItemType.Logic);
                smsAlarm.Value = Convert.ToBoolean(data[start] & 0x01).ToString();
                gprsWrapper.SmsEvents.Add(smsAlarm);

                var smsProblem = new Item(ItemKeys.SmsProblem, string.Empty, ItemType.Logic);
                smsProblem.Value = Convert.ToBoolean(data[start] & 0x02).ToString();
                gprsWrapper.SmsEvents.Add(smsProblem);

                var smsActivation = new Item(ItemKeys.SmsActivation, string.Empty, ItemType.Logic);
                smsActivation.Value = Convert.ToBoolean(data[start] & 0x04).ToString();
                gprsWrapper.SmsEvents.Add(smsActivation);

                var smsDeactivation = new Item(ItemKeys.SmsDeactivation, string.Empty, ItemType.Logic);
                smsDeactivation.Value = Convert.ToBoolean(data[start] & 0x08).ToString();
                gprsWrapper.SmsEvents.Add(smsDeactivation);

                // Skips 0x67..0x70, so the five 10-byte phone fields start at 0x71.
                start += 0x0B;

                var startOfPhoneBlock = start;
                for (int i = 0; i < 5; i++)
                {
                    Item number = new Item(ItemKeys.SmsPhoneNumbers, string.Empty, ItemType.String);
                    byte[] value = new byte[0x0A];
                    
                    for (int k = startOfPhoneBlock; k < startOfPhoneBlock + 0x0A; k++)
                    {
                        Array.Copy(new byte[] { data[k] }, 0, value, k - startOfPhoneBlock, 1);
                    }

                    // Uses the same nibble rules as ReadPhoneNumbers but maps only A to '0' and D
                    // to a space, so E and F nibbles stay as letters.
                    string aux = BitConverter.ToString(value).Replace("0", "");
                    aux = aux.Replace("-", "").Replace("A", "0").Replace("D", " ");
                    number.Value = aux;
                    gprsWrapper.SmsPhoneNumbers.Add(number);
                    startOfPhoneBlock += 0x0A;
                }
            }

            return gprsWrapper;
        }

        /// <summary>
        /// Reads weekly activation and deactivation schedules for eight day slots (seven weekdays
        /// plus holidays), a sync interval and ten holiday dates, covering bytes 0x04 to 0x3A. A
        /// mismatched packet gives null.
        /// </summary>
        public ProgrammedActvDctvWrapper ReadPrgmdActvDctvWrapper(byte[] data)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                ProgrammedActvDctvWrapper programmedInfo = new ProgrammedActvDctvWrapper();
                var start = 0x04;

                // List order matters: the bit i status and the i-th time pair below go to Days[i],
                // starting with Sunday and ending with the holiday slot.
                programmedInfo.Days.Add(new Day("Domingo"));
                programmedInfo.Days.Add(new Day("Segunda-Feira"));
                programmedInfo.Days.Add(new Day("Terça-Feira"));
                programmedInfo.Days.Add(new Day("Quarta-Feira"));
                programmedInfo.Days.Add(new Day("Quinta-Feira"));
                programmedInfo.Days.Add(new Day("Sexta-Feira"));
                programmedInfo.Days.Add(new Day("Sábado"));
                programmedInfo.Days.Add(new Day("Feriados"));
                
                //Activation Status
                for (int i = 0; i < 8; i++)
                {
                    // Byte 0x04 holds one activation-enabled bit per day slot. For example, 0x41
                    // enables Sunday (bit 0) and Saturday (bit 6).
                    var activationDay = new Item { Key = ItemKeys.ActivationStatus, Value = Convert.ToString(Convert.ToBoolean(data[start] & (1 << i))), TargetType = ItemType.Logic };
                    programmedInfo.Days[i].Items.Add(activationDay);
                }

                start ++;

                //Activation Time
                for (int i = 0; i < 8; i++)
                {
                    var activationTime = new Item { Key = ItemKeys.ActivationTime };
                    // Times are decimal hour/minute byte pairs at 0x05..0x14. For example, 7 and
                    // 30 give "07:30".
                    activationTime.Value = string.Format("{0}:{1}", Convert.ToString(data[start]).PadLeft(2, '0'), Convert.ToString(data[start + 0x01]).PadLeft(2, '0'));
                    activationTime.TargetType = ItemType.String;
                    programmedInfo.Days[i].Items.Add(activationTime);
                    start += 0x02;
                }

                //Deactivation Status
                for (int i = 0; i < 8; i++)
                {
                    // Byte 0x15 holds the deactivation bits, in the same order as the activation
                    // bits.
                    var deactivationDay = new Item { Key = ItemKeys.DeactivationStatus, Value = Convert.ToString(Convert.ToBoolean(data[start] & (1 << i))), TargetType = ItemType.Logic };
                    programmedInfo.Days[i].Items.Add(deactivationDay);
                }

                start++;

                //Deactivation Time
                for (int i = 0; i < 8; i++)
                {
                    var deactivationTime = new Item { Key = ItemKeys.DeactivationTime };
                    // Deactivation times are the pairs at 0x16..0x25.
                    deactivationTime.Value = string.Format("{0}:{1}", Convert.ToString(data[start]).PadLeft(2, '0'), Convert.ToString(data[start + 0x01]).PadLeft(2, '0'));
                    deactivationTime.TargetType = ItemType.String;
                    programmedInfo.Days[i].Items.Add(deactivationTime);
                    start += 0x02;
                }

                //Atualização Programada
                var schedUpdateHours = new Item { Key = ItemKeys.SchedUpdateHours, Value = Convert.ToString(data[start]), TargetType = ItemType.String };
                programmedInfo.SyncInterval = schedUpdateHours;
                start++;

                //Holidays
                for (int i = 0; i < 10; i++)
                {
                    // Holiday titles are numbered from 0: "Feriado 0" to "Feriado 9".
                    var title = string.Format("Feriado {0}", i);
                    programmedInfo.Holidays.Add(new Holiday(title));
                }

                for (int i = 0; i < 10; i++)
                {
                    // Unlike the times, holiday bytes are shown as hex text, so 0x25 0x12 gives
                    // "25/12". PadLeft has no effect because single-byte hex is always two
                    // characters.
                    var holiday = String.Format("{0}/{1}", BitConverter.ToString(new byte[] { data[start] }).PadLeft(2, '0'), BitConverter.ToString(new byte[] { data[start + 1] }).PadLeft(2, '0'));

                    Item holidayDay = new Item { Key = ItemKeys.HolidayDay, Value = holiday.ToString(), TargetType = ItemType.String };
                    programmedInfo.Holidays[i].Items.Add(holidayDay);
                    Item holidayStatus = new Item { Key = ItemKeys.HolidayStatus, Value = "false", TargetType = ItemType.Logic };
                    // A holiday counts as set unless both bytes are zero, which gives exactly
                    // "00/00".
                    if (holidayDay.Value != "00/00")
                    {
                        holidayStatus.Value = "true";
                    }
                    programmedInfo.Holidays[i].Items.Add(holidayStatus);
                    start += 2;
                }

                return programmedInfo;
            }

            return null;
        }

        #endregion

        #region Wireless Devices
        /// <summary>
        /// Reads 127 wireless device records of 4 bytes each: 47 from data1, 47 from data2 and 33
        /// from data3, each starting at byte 4. All three packets must be read answers, or the list
        /// comes back empty. The first two packets need at least 192 bytes and the third at least
        /// 136.
        /// </summary>
        public List<Item> ReadWirelessDevicesWrapper(byte[] data1, byte[] data2, byte[] data3)
        {
            var wirelessResult = new List<Item>();

            if (VerifyExpectedPacket(data1, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER) && VerifyExpectedPacket(data2, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER) && VerifyExpectedPacket(data3, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var dataToRead = data1;
                var start = 0x04;

                for (var i = 0; i < 47; i++)
                {
                    // The first three bytes are joined as hex with no separators. For example,
                    // 0x12 0xAB 0x03 gives "12AB03".
                    var value = (BitConverter.ToString(new byte[] { dataToRead[start] }) + BitConverter.ToString(new byte[] { dataToRead[start + 0x01] }) + BitConverter.ToString(new byte[] { dataToRead[start + 0x02] }));

                    // The fourth byte becomes the Id in padded decimal. For example, 7 gives "07".
                    var aux = new Item
                    {
                        Id = Convert.ToString(dataToRead[start + 3]).PadLeft(2, '0'),
                        Key = ItemKeys.WirelessDevice,
                        Value = value,
                        TargetType = ItemType.ReadOnlyString
                    };


                    wirelessResult.Add(aux);
                    start += 0x04;
                }

                dataToRead = data2;
                start = 0x04;

                // The loop variable only counts records. start restarts at 4 for each packet, so
                // device 48 comes from data2 byte 4.
                for (var i = 47; i < 94; i++)
                {
                    var value = (BitConverter.ToString(new byte[] { dataToRead[start] }) + BitConverter.ToString(new byte[] { dataToRead[start + 0x01] }) + BitConverter.ToString(new byte[] { dataToRead[start + 0x02] }));

                    var aux = new Item
                    {
                        Id = Convert.ToString(dataToRead[start + 3]).PadLeft(2, '0'),
                        Key = ItemKeys.WirelessDevice,
                        Value = value,
                        TargetType = ItemType.ReadOnlyString
                    };


                    wirelessResult.Add(aux);
                    start += 0x04;
                }

                dataToRead = data3;
                start = 0x04;

                for (var i = 94; i < 127; i++)
                {
                    var value = (BitConverter.ToString(new byte[] { dataToRead[start] }) + BitConverter.ToString(new byte[] { dataToRead[start + 0x01] }) + BitConverter.ToString(new byte[] { dataToRead[start + 0x02] }));

                    var aux = new Item
                    {
                        Id = Convert.ToString(dataToRead[start + 3]).PadLeft(2, '0'),
                        Key = ItemKeys.WirelessDevice,
                        Value = value,
                        TargetType = ItemType.ReadOnlyString
                    };


                    wirelessResult.Add(aux);
                    start += 0x04;
                }
            }

            return wirelessResult;
        }
        #endregion

        #region Events

        /// <summary>
        /// Concatenates the payloads of all read answers into a 2048-byte buffer, then decodes 256
        /// records of 8 bytes each. A null entry anywhere in the list makes the whole call return
        /// null.
        /// </summary>
        public EventsWrapper ReadEventsBufferWrapper(List<byte[]> dataList)
        {
            if (dataList.Exists(x => x == null))
            {
                return null;
            }

            var eventWrapper = new EventsWrapper();
            var index = 0;
            // The buffer is exactly 256 × 8 bytes. Any part the packets do not fill stays zero and
            // is still decoded as records.
            var data = new byte[0x800];

            for (var i = 0; i < dataList.Count; i++)
            {
                if (VerifyExpectedPacket(dataList[i], CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    // Byte 0 is taken as the packet length, and the payload copied from offset 4
                    // is length - 5 bytes long.
                    var packetLength = dataList[i][0];

                    // Skips a packet whose length byte is below 7, whose length - 7 exceeds the
                    // bytes after offset 4, or whose payload would not fit in the space left in
                    // the buffer. The other packets are still appended.
                    if (packetLength < 0x07
                        || packetLength - 0x07 > dataList[i].Length - 0x04
                        || packetLength - 0x05 > data.Length - index)
                    {
                        continue;
                    }

                    // For example, a length byte of 0x45 copies 64 bytes from offset 4 and moves
                    // index forward by 64.
                    var rawData = new byte[dataList[i][0] - 0x05];
                    Array.Copy(dataList[i], 0x4, rawData, 0, dataList[i][0] - 0x05);
                    Array.Copy(rawData, 0, data, index, rawData.Length);
                    index += rawData.Length;
                }
            }

            //1 Event = 8 Bytes
            var eventCounter = 0;
            for (var i = 0; i < 256; i++)
            {
                var evento = new Event();
                // The user is the low nibble of record byte 0, in decimal. For example, 0x2B gives
                // "11".
                var user = new Item { Key = ItemKeys.EventUserId, Value = Convert.ToString(data[eventCounter] & 0xF), TargetType = ItemType.ReadOnlyString };
                // Record byte 1 is cast straight to EventKeys, and a value with no named member
                // still casts. The displayed name comes from EventKeyExtensions.GiveMeTheName.
                var eventKey = (EventKeys)data[eventCounter + 1];
                var eventCode = new Item { Key = ItemKeys.EventCode , Value = EventKeyExtensions.GiveMeTheName(eventKey), TargetType = ItemType.ReadOnlyString };
                // Record byte 2 is the sensor number, in padded decimal. For example, 5 gives
                // "05".
                var sensor = new Item { Key = ItemKeys.SensorId, Value = Convert.ToString(data[eventCounter + 2]).PadLeft(2, '0'), TargetType = ItemType.ReadOnlyString };
                // Starts as a copy of the padded sensor text. The branches below rewrite it into
                // the User label that the event displays.
                var secUser = new Item { Key = ItemKeys.SensorId, Value = sensor.Value, TargetType = ItemType.ReadOnlyString };
                // Only for these keys does byte 2 name the user who acted. The values 00, 61, 62
                // and 63 get fixed labels, and others get a leading space.
                var listOne = new List<EventKeys>
                    {
                        EventKeys.DESATIVACAO_COACAO,
                        EventKeys.ATIVACAO_VIA_CONTROLE_REMOTO_PASS,
                        EventKeys.DESARME_CONTROLE_RESETADO,
                        EventKeys.ARME_CONTROLE_DELETADO,
                        EventKeys.ARME_CONTROLE_AP_RESETADO,
                        EventKeys.USUARIO_MASTER_EXCLUIDO
                    };

                // For these keys the sensor number is shown with a leading space and no label
                // lookup.
                var listTwo = new List<EventKeys>
                {
                    EventKeys.FALHA_COMUNICACAO_CENTRAL,
                    EventKeys.ATIVACAO_ENTRADA_DESATIVACAO_TEMPORIZADA,
                    EventKeys.RECEPTOR_RESTAURADO
                };

                if (listOne.Contains(eventKey))
                {
                    if (secUser.Value == "00")
                    {
                        secUser.Value = "- Master";
                    }
                    else if (secUser.Value == "63")
                    {
                        secUser.Value = "- Remoto";
                    }
                    else if (secUser.Value == "62")
                    {
                        secUser.Value = "- Instalador";
                    }
                    else if (secUser.Value == "61")
                    {
                        secUser.Value = "- Coação";
                    }
                    else
                    {
                        secUser.Value = " " + secUser.Value;
                    }
                }
                else if (listTwo.Contains(eventKey))
                {
                    secUser.Value = " " + secUser.Value;
                }
                else
                {
                    // Every other key leaves the event's User label empty.
                    secUser.Value = "";
                }

                // These two keys use the low nibble of byte 0 instead of byte 2, overriding
                // whatever the branches above set.
                if (eventKey == EventKeys.ACIONAMENTO_REMOTO || eventKey == EventKeys.PROBLEMA)
                {
                    secUser.Value = " " + user.Value;
                }

                // Hours are the low 6 bits of byte 4.
                var timeHours = Convert.ToString(data[eventCounter + 4] & 0x3F);
                // Combines the high nibble of byte 5 with bit 0 of byte 6 as bit 4. For example,
                // 0x3C and 0x01 give 3 + 16 = 19.
                var timeMinutes = (byte)(((data[eventCounter + 5] & 0xF0) >> 4) + ((data[eventCounter + 6] & 0x01) << 4));
                // Combines the top 2 bits of byte 4 with the low nibble of byte 5 shifted up by 2.
                // For example, 0x4A and 0x3C give 1 + 48 = 49.
                var timeSeconds = (byte)(((data[eventCounter + 4] & 0xC0) >> 6) + ((data[eventCounter + 5] & 0x0F) << 2));
                // The string puts timeMinutes first, then timeSeconds, then timeHours. With bytes
                // 4..6 = 0x4A 0x3C 0x01 it reads "19:49:10".
                var timeString = new Item { Key = ItemKeys.EventTime, Value = string.Format("{0}:{1}:{2}", Convert.ToString(timeMinutes).PadLeft(2, '0'), Convert.ToString(timeSeconds).PadLeft(2, '0'), timeHours.PadLeft(2, '0')), TargetType = ItemType.ReadOnlyString };
                // The day is only the high nibble of byte 3 (0..15). The month is bits 1 to 5 of
                // byte 6, and the year the low 7 bits of byte 7.
                var day = Convert.ToString((data[eventCounter + 3] & 0xF0) >> 4);
                var month = (byte)((data[eventCounter + 6] & 0x3E) >> 1);
                var year = (byte)(data[eventCounter + 7] & 0x7F);

                // A zero day or month is shown as 1, so empty records still give a date in range.
                if (day=="0")
                {
                    day = "1";
                }

                if (month==0)
                {
                    month++;
                }
                
                // The date is written month/day/year, each part padded to two digits. For example,
                // month 12, day 9 and year 5 give "12/09/05".
                var dateString = new Item { Key = ItemKeys.EventDate, Value = string.Format("{0}/{1}/{2}", Convert.ToString(month).PadLeft(2, '0'), day.PadLeft(2, '0'), Convert.ToString(year).PadLeft(2, '0')), TargetType = ItemType.ReadOnlyString };
                evento.Items.Add(user);
                evento.Items.Add(eventCode);
                evento.Name = eventCode;
                evento.Items.Add(sensor);
                evento.Items.Add(timeString);
                evento.Items.Add(dateString);
                evento.Date = dateString;
                evento.Time = timeString;
                evento.User = secUser;
                eventWrapper.Events.Add(evento);
                // Each record is 8 bytes, so record n starts at n × 8.
                eventCounter += 0x08;
            }
            return eventWrapper;
        }
        #endregion

        #region CancelledZones

        /// <summary>
        /// Reads numberOfZones/8 bytes of cancel bits from byte 4 and produces one Zone per bit,
        /// with lowercase "true" or "false". A mismatched packet gives an empty list.
        /// </summary>
        public List<Zone> ReadCancelledZones(byte[] cancelledZonesData, int numberOfZones)
        {
            List<Zone> cancelledZones = new List<Zone>();

            if (VerifyExpectedPacket(cancelledZonesData, CommandTypes.CMD_LOCAL_CANCELLED_ZONES_ANSWER))
            {
                int index = 0x04;

                for (int j = 0; j < numberOfZones / 8; j++)
                {
                    byte cancelledZone = cancelledZonesData[index + j];

                    for (int k = 0; k < 8; k++)
                    {
                        // List entry n holds bit n % 8 of byte n / 8, so callers should match
                        // entries to zones by list position.
                        Zone zone = new Zone(j + k);
                        Item status = new Item { Key = ItemKeys.CancelledZone, Value = "false", TargetType = ItemType.Logic };

                        if (Convert.ToBoolean(cancelledZone & (1 << k)))
                        {
                            status.Value = "true";
                        }

                        zone.CancelledZone = status;
                        cancelledZones.Add(zone);
                    }
                }
            }

            return cancelledZones;
        }

        #endregion

        #region Text messages

        /// <summary>
        /// Joins every array in the list, copied whole from index 0, and cuts the result into
        /// 16-byte records. The first 14 bytes of each record are decoded as ISO-8859-1. No packet
        /// check is made.
        /// </summary>
        public List<Item> ReadMessagesNew(List<byte[]> data)
        {
            List<Item> result = new List<Item>();

            // The size assumes each array except the last is 0xBD (189) bytes long. An empty list
            // fails here, because index -1 throws ArgumentOutOfRangeException.
            var dataToRead = new byte[(data.Count - 0x01) * 0xBD + data[data.Count - 0x01].Length];
            var start = 0x00;

            foreach (var dataSet in data)
            {
                Array.Copy(dataSet, 0, dataToRead, start, dataSet.Length);
                start += dataSet.Length;
            }

            start = 0x00;
            for (int i = 0; i < dataToRead.Length; i += 0x10)
            {
                // NUL characters are removed anywhere in the 14 bytes. The last 2 bytes of each
                // 16-byte record are not decoded.
                var message = new Item {Key = ItemKeys.Message, Value = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(dataToRead, start, 14).Replace("\0", ""), TargetType = ItemType.String };
                start += 0x10;
                result.Add(message);
            }

            return result;
        }
        
        //New EEPROM: The clients has eight messages
        public List<Item> ReadMessages(byte[] data)
        {
            List<Item> result = new List<Item>();

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var start = 0x04;
                new CultureInfo("pt-BR");

                for (int i = 0; i < 8; i++)
                {
                    var msg = new Item { Key = ItemKeys.Message, Value = Encoding.GetEncoding("ISO-8859-1").GetString(data, start, 14).Replace("\0", ""), TargetType = ItemType.String };
                    start += 0x10;
                    result.Add(msg);
                    
                }
            }
            return result;
        }
        #endregion

        #region Personal message
        /// <summary>
        /// Reads 12 ISO-8859-1 bytes from offset 4 of each packet as the two personal message
        /// lines. If either packet does not match, the result is null, not a partial list.
        /// </summary>
        public List<Item> ReadPersonalMessage(byte[] data1, byte[] data2)
        {
            Item firstMsg = new Item { Key = ItemKeys.PersonalMessage, Value = string.Empty, TargetType = ItemType.String };
            Item secMsg = new Item { Key = ItemKeys.PersonalMessage, Value = string.Empty, TargetType = ItemType.String };
            List<Item> output = new List<Item>();

            if (VerifyExpectedPacket(data1, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER) && VerifyExpectedPacket(data2, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                string first = Encoding.GetEncoding("ISO-8859-1").GetString(data1, 4, 12).Replace("\0", "");
                string second = Encoding.GetEncoding("ISO-8859-1").GetString(data2, 4, 12).Replace("\0", "");

                firstMsg.Value = first;
                secMsg.Value = second;
            }
            else
            {
                return null;
            }
            output.Add(firstMsg);
            output.Add(secMsg);
            return output;
        }

        #endregion

        #region Generic data reading

        /// <summary>
        /// Returns the byte at the given index in decimal, or null on a mismatched packet. The
        /// index is absolute, so the payload starts at 4.
        /// </summary>
        public string ReadByteToString(byte[] data, int index)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                return Convert.ToString(data[index]);
            }

            return null;
        }

        public string ReadHexToString(byte[] data, int index)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                // Uses the nibble rule of the passwords: a 0 nibble is dropped and an A becomes
                // '0'. For example, 0x0A gives "0", 0x30 gives "3" and 0x00 gives "".
                return BitConverter.ToString(new byte[] { data[index] }).Replace("0", "").Replace("A", "0");
            }

            return null;
        }

        /// <summary>
        /// Gives false both for a clear bit and for a packet that is not a read answer, so a false
        /// result alone does not show which happened.
        /// </summary>
        public bool ReadBit(byte[] data, int index, int bitToCheck)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER) && Convert.ToBoolean(data[index] & (1 << bitToCheck)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns "True" or "False" from bool.ToString on a read answer, but lowercase "false" on
        /// any other packet. Case-sensitive comparisons must allow for both spellings.
        /// </summary>
        public string ReadBitAsString(byte[] data, int index, int bitToCheck)
        {
            string value = string.Empty;

            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                return value = Convert.ToBoolean(data[index] & (1 << bitToCheck)).ToString();
            }

            value = "false";
            return value;
        }

        /// <summary>
        /// Formats four bytes from offset as decimal joined by dots, with no packet check.
        /// </summary>
        public string GetAddress(byte[] data, int offset)
        {
            string address = Convert.ToString(data[offset]) + "." + Convert.ToString(data[offset + 1]) + "." + Convert.ToString(data[offset + 2]) + "." + Convert.ToString(data[offset + 3]);
            return address;
        }

        #endregion

        /// <summary>
        /// Only byte 1 (the command class) and byte 3 (the answer code) are compared, and bytes 0
        /// and 2 are ignored. A null array throws NullReferenceException and an array shorter than
        /// 4 bytes throws IndexOutOfRangeException.
        /// </summary>
        public bool VerifyExpectedPacket(byte[] data, CommandTypes command)
        {
            if (data[1] == (byte)CommandTypes.CMD_IP_COMMUNICATION && data[3] == (byte)command)
            {
                return true;
            }

            return false;
        }

        #region Obsolete

        /// <summary>
        /// Reads clock and date with the same offsets and formats as the time section of
        /// ReadOnlineWrapper, but takes the model from the caller and types the items as String.
        /// </summary>
        public List<Item> ReadClockAndDate(byte[] data, string model)
        {
            List<Item> result = new List<Item>();
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_STATUS_ANSWER))
            {
                Item hour = new Item { Key = ItemKeys.Hour, Value = string.Empty, TargetType = ItemType.String };
                var hourIndex = 0x18;
                var minuteIndex = 0x19;
                var dayIndex = 0x1A;
                var monthIndex = 0x1B;
                var yearIndex = 0x1C;

                if (model == "AMT 4010 Smart")
                {
                    hourIndex = 0x1C;
                    minuteIndex = 0x1D;
                    dayIndex = 0x1E;
                    monthIndex = 0x1F;
                    yearIndex = 0x20;
                }

                hour.Value = Convert.ToString(data[hourIndex]).PadLeft(2, '0') + ":" + Convert.ToString(data[minuteIndex]).PadLeft(2, '0');
                result.Add(hour);

                Item date = new Item { Key = ItemKeys.Date, Value = string.Empty, TargetType = ItemType.String };
                date.Value = Convert.ToString(data[dayIndex]).PadLeft(2, '0') + "/" + Convert.ToString(data[monthIndex]).PadLeft(2, '0') + "/20" + Convert.ToString(data[yearIndex]).PadLeft(2, '0');
                result.Add(date);
            }

            return result;
        }

        /// <summary>
        /// Adds four partition flags to each of the first three PGMs from bytes 0x04, 0x05 and
        /// 0x06, one byte per PGM. pgmInfo must already hold at least three PGMs, and it is changed
        /// in place and returned.
        /// </summary>
        public PgmWrapper ReadPgmPartitionsAmt4010(byte[] data, PgmWrapper pgmInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                int index = 0x04;

                for (int j = 0; j < 3; j++)
                {
                    // Bits 0 to 3 of the PGM's byte map to partitions 1 to 4. For example, 0x05
                    // gives partitions 1 and 3.
                    Item pgmPartitionOne = new Item(ItemKeys.PartOne, ReadBitAsString(data, index, 0), ItemType.Logic);
                    Item pgmPartitionTwo = new Item(ItemKeys.PartTwo, ReadBitAsString(data, index, 1), ItemType.Logic);
                    Item pgmPartitionThree = new Item(ItemKeys.PartThree, ReadBitAsString(data, index, 2), ItemType.Logic);
                    Item pgmPartitionFour = new Item(ItemKeys.PartFour, ReadBitAsString(data, index, 3), ItemType.Logic);
                    pgmInfo.PGMs[j].Partitions.Add(pgmPartitionOne);
                    pgmInfo.PGMs[j].Partitions.Add(pgmPartitionTwo);
                    pgmInfo.PGMs[j].Partitions.Add(pgmPartitionThree);
                    pgmInfo.PGMs[j].Partitions.Add(pgmPartitionFour);
                    index++;
                }
            }

            return pgmInfo;
        }

        /// <summary>
        /// Adds eight PGM block flags to each of 64 zones. The bits run on without a break from
        /// byte 0x04, 64 per block (8 bytes each), so the data covers 0x04..0x43. zonesInfo must
        /// hold at least 64 zones.
        /// </summary>
        public ZonesWrapper ReadZonesPgmBlock(byte[] data, ZonesWrapper zonesInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var base1Addr = 0x04;
                var bitNumber = 0;

                for (int j = 0; j < 8; j++)
                {
                    ItemKeys pgmEventBlock;

                    // j selects the key of the block. Every value from 7 up falls to the eighth
                    // key, and the loop never goes past 7.
                    switch (j)
                    {
                        case 0:
                            pgmEventBlock = ItemKeys.PgmEventBlockOne;
                            break;
                        case 1:
                            pgmEventBlock = ItemKeys.PgmEventBlockTwo;
                            break;
                        case 2:
                            pgmEventBlock = ItemKeys.PgmEventBlockThree;
                            break;
                        case 3:
                            pgmEventBlock = ItemKeys.PgmEventBlockFour;
                            break;
                        case 4:
                            pgmEventBlock = ItemKeys.PgmEventBlockFive;
                            break;
                        case 5:
                            pgmEventBlock = ItemKeys.PgmEventBlockSix;
                            break;
                        case 6:
                            pgmEventBlock = ItemKeys.PgmEventBlockSeven;
                            break;
                        default:
                            pgmEventBlock = ItemKeys.PgmEventBlockEigth;
                            break;
                    }

                    for (int i = 0; i < 64; i++)
                    {
                        // Zone i of block j is bit (j × 64 + i) counted from byte 0x04. For
                        // example, block 2, zone 10 is bit 138, which is byte 0x15, bit 2.
                        Item zonePgmBlock = new Item(pgmEventBlock, ReadBitAsString(data, base1Addr, bitNumber), ItemType.Logic);
                        zonesInfo.Zones[i].PgmBlocks.Add(zonePgmBlock);
                        bitNumber++;

                        if (bitNumber == 8)
                        {
                            base1Addr++;
                            bitNumber = 0;
                        }
                    }
                }
            }

            return zonesInfo;
        }

        /// <summary>
        /// Adds 19 per-PGM flags to each of 60 users. PGM k reads 8 bytes from 4 + 8k, using 60 of
        /// the 64 bits, so the packet needs at least 156 bytes. passwordInfo must hold at least 60
        /// users, as ReadUsersAccess builds.
        /// </summary>
        public PasswordWrapper ReadUsersPgm(byte[] data, PasswordWrapper passwordInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var j = 0x03;
                var byteValue = 0;

                for (int k = 0; k < 19; k++)
                {
                    ItemKeys pgm;

                    // k selects the key of the PGM. Every value from 18 up falls to the nineteenth
                    // key, and the loop never goes past 18.
                    switch (k)
                    {
                        case 0:
                            pgm = ItemKeys.PgmByUserOne;
                            break;
                        case 1:
                            pgm = ItemKeys.PgmByUserTwo;
                            break;
                        case 2:
                            pgm = ItemKeys.PgmByUserThree;
                            break;
                        case 3:
                            pgm = ItemKeys.PgmByUserFour;
                            break;
                        case 4:
                            pgm = ItemKeys.PgmByUserFive;
                            break;
                        case 5:
                            pgm = ItemKeys.PgmByUserSix;
                            break;
                        case 6:
                            pgm = ItemKeys.PgmByUserSeven;
                            break;
                        case 7:
                            pgm = ItemKeys.PgmByUserEight;
                            break;
                        case 8:
                            pgm = ItemKeys.PgmByUserNine;
                            break;
                        case 9:
                            pgm = ItemKeys.PgmByUserTen;
                            break;
                        case 10:
                            pgm = ItemKeys.PgmByUserEleven;
                            break;
                        case 11:
                            pgm = ItemKeys.PgmByUserTwelve;
                            break;
                        case 12:
                            pgm = ItemKeys.PgmByUserThirteen;
                            break;
                        case 13:
                            pgm = ItemKeys.PgmByUserFourteen;
                            break;
                        case 14:
                            pgm = ItemKeys.PgmByUserFifteen;
                            break;
                        case 15:
                            pgm = ItemKeys.PgmByUserSixteen;
                            break;
                        case 16:
                            pgm = ItemKeys.PgmByUserSeventeen;
                            break;
                        case 17:
                            pgm = ItemKeys.PgmByUserEighteen;
                            break;
                        default:
                            pgm = ItemKeys.PgmByUserNineteen;
                            break;
                    }

                    byteValue = 0;
                    // Moves to a new byte for each PGM. For k = 0, j goes from 3 to 4, and bits 0
                    // to 3 of byte 11 serve users 57 to 60.
                    j = j + 1;

                    for (int i = 0; i < 60; i++)
                    {
                        Item zonePgmBlock = new Item(pgm, ReadBitAsString(data, j, byteValue), ItemType.Logic);
                        passwordInfo.UsersPasswords[i].UserInfo.Add(zonePgmBlock);
                        byteValue++;
                        
                        if (byteValue==8)
                        {
                            // After each full byte of eight users, reading moves to the next byte.
                            // The jump at the next PGM skips the unused upper half of its last
                            // byte.
                            j = j + 1;
                            byteValue = 0;
                        }
                    }
                }
            }

            return passwordInfo;
        }

        /// <summary>
        /// Marks zones as type "7" from bytes 0x04..0x0B, then as type "8" from 0x0C..0x13, with
        /// index carrying on between the two loops. zonesInfo must hold 64 zones whose ZoneType is
        /// already set, as ReadZonesWrapper does.
        /// </summary>
        public ZonesWrapper ReadZonesTypes2(byte[] data, ZonesWrapper zonesInfo)
        {
            if (VerifyExpectedPacket(data,CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var index = 0x04;
                var byteCounter = 0;

                for (int i = 0; i < 64; i++)
                {
                    if (Convert.ToBoolean(data[index] & (1 << byteCounter)))
                    {
                        // Overwrites any type from 1 to 6. A zone whose bits are set in both
                        // bitmaps ends up with "8", because the second loop runs later.
                        zonesInfo.Zones[i].ZoneType.Value = "7";
                    }

                    byteCounter++;

                    if (byteCounter==8)
                    {
                        index++;
                        byteCounter = 0;
                    }
                }

                // index and byteCounter are not reset. After 64 bits the first loop leaves index
                // at 0x0C with the counter at 0, which is where the type 8 bitmap starts.
                for (int i = 0; i < 64; i++)
                {
                    if (Convert.ToBoolean(data[index] & (1 << byteCounter)))
                    {
                        zonesInfo.Zones[i].ZoneType.Value = "8";
                    }

                    byteCounter++;

                    if (byteCounter == 8)
                    {
                        index++;
                        byteCounter = 0;
                    }
                }
            }
            return zonesInfo;
        }

       
        /// <summary>
        /// Formats bytes 0x04..0x09 as uppercase hex pairs joined by colons. For example, 00 1A 2B
        /// 3C 4D 5E gives "00:1A:2B:3C:4D:5E". A mismatched packet gives an empty string.
        /// </summary>
        public string ReadMac(byte[] data)
        {

            var result = "";
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var start = 0x04;
                for (int i = 0; i < 6; i++)
                {
                    result += data[start++].ToString("x2").ToUpper();
                    if (i < 5)
                    {
                        result += ":";
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends byte 4, in decimal, as a RadioChoice item to the TimezoneConfiguration list of
        /// the given wrapper and returns that same wrapper.
        /// </summary>
        public GeneralWrapper ReadTimezone(byte[] data, GeneralWrapper generalInfo)
        {
            if (VerifyExpectedPacket(data, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
            {
                var timezone = data[0x04];
                var timezoneItem = new Item { Key = ItemKeys.TimezoneConfig, Value = timezone.ToString(), TargetType = ItemType.RadioChoice };
                generalInfo.TimezoneConfiguration.Add(timezoneItem);
            }

            return generalInfo;
        }
        #endregion
    }
}
