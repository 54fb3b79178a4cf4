/*
 * Turns the program's configuration models (wrappers, item lists, users, zones, PGMs and message
 * lists) into the byte arrays written to the central, with one public method per block or field.
 * The class keeps no state of its own. Most methods allocate a fresh array, read values by list
 * position or by an ItemKeys lookup, parse them and place them at fixed offsets, leaving every
 * unset position zero. Flag fields are packed with InsertBitIntoByte, digit strings are packed two
 * digits per byte by parsing pairs as hex, and the helpers WriteOnePassword,
 * WriteBinaryCodedDecimal and ConvertStringHex are reused by the larger builders. Several methods
 * branch on a model name string and return arrays of different lengths; a few start from bytes
 * already read from the central, some event-code writers rewrite the items passed in, and the
 * scheduled-time writers can return null.
 */
namespace Amt2k.Protocol
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Models;

    /// <summary>
    /// This class is used by the protocol to build the objects that are sent to the central. This is a try to abstract
    /// what bytes are sent by each operation and make it more obvious.
    /// </summary>
    public class WriteInformationBuilder : IWriteInformationBuilder
    {
        /// <summary>
        /// This method build the bytes to write bits configuration.
        /// </summary>
        /// <returns>The general bit config1.</returns>
        /// <param name="generalWrapper">General wrapper.</param>
        /// <param name="data">Data.</param>
        /// <param name="centralModel">Central model title.</param>
        public byte[] WriteGeneralBitConfig1(GeneralWrapper generalWrapper, byte[] data, string centralModel)
        {
            // Each output byte starts from a byte of the block previously read from the central
            // (data[4] to data[8]) rather than from zero, so any bit not assigned below keeps the
            // value the central already holds. data must therefore have at least nine bytes. The
            // five returned bytes map one to one onto data[4..8].
            byte byte0 = data[4];
            // Each Value must be text that Convert.ToBoolean accepts, such as "True" or "False" in
            // any case; a null string gives false, and other text such as "1" throws
            // FormatException. InsertBitIntoByte returns a new byte, which is why every call
            // assigns back into byte0.
            byte0 = this.InsertBitIntoByte(byte0, 0, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[0].Value));
            byte0 = this.InsertBitIntoByte(byte0, 1, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[1].Value));
            byte0 = this.InsertBitIntoByte(byte0, 2, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[2].Value));
            byte0 = this.InsertBitIntoByte(byte0, 3, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[3].Value));
            byte0 = this.InsertBitIntoByte(byte0, 4, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[4].Value));
            byte0 = this.InsertBitIntoByte(byte0, 5, Convert.ToBoolean(generalWrapper.AutoActivation.Items[0].Value));
            byte0 = this.InsertBitIntoByte(byte0, 6, Convert.ToBoolean(generalWrapper.AutoActivation.Items[1].Value));
            // Bit 7 takes GeneralConfig item 6 while item 5 goes to bit 6 of the next byte, and
            // bits 5 and 6 come from AutoActivation, so the bit order does not follow any single
            // list's order.
            byte0 = this.InsertBitIntoByte(byte0, 7, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[6].Value));

            // Only bits 0 to 6 of this byte are assigned, so bit 7 is sent exactly as it arrived
            // in data[5].
            byte byte1 = data[5];
            byte1 = this.InsertBitIntoByte(byte1, 0, Convert.ToBoolean(generalWrapper.KeyboardFunctions.Items[0].Value));
            byte1 = this.InsertBitIntoByte(byte1, 1, Convert.ToBoolean(generalWrapper.KeyboardFunctions.Items[1].Value));
            byte1 = this.InsertBitIntoByte(byte1, 2, Convert.ToBoolean(generalWrapper.KeyboardFunctions.Items[2].Value));
            byte1 = this.InsertBitIntoByte(byte1, 3, Convert.ToBoolean(generalWrapper.KeyboardFunctions.Items[3].Value));
            byte1 = this.InsertBitIntoByte(byte1, 4, Convert.ToBoolean(generalWrapper.KeyboardFunctions.Items[4].Value));
            byte1 = this.InsertBitIntoByte(byte1, 5, Convert.ToBoolean(generalWrapper.KeyboardFunctions.Items[5].Value));
            // GeneralConfig item 5 lands here in byte1, not in byte0 next to items 0 to 4.
            byte1 = this.InsertBitIntoByte(byte1, 6, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[5].Value));

            byte byte2 = data[6];
            byte2 = this.InsertBitIntoByte(byte2, 0, Convert.ToBoolean(generalWrapper.Blockade.Items[0].Value));
            byte2 = this.InsertBitIntoByte(byte2, 1, Convert.ToBoolean(generalWrapper.Blockade.Items[1].Value));
            byte2 = this.InsertBitIntoByte(byte2, 2, Convert.ToBoolean(generalWrapper.Blockade.Items[2].Value));
            byte2 = this.InsertBitIntoByte(byte2, 3, Convert.ToBoolean(generalWrapper.Blockade.Items[3].Value));
            byte2 = this.InsertBitIntoByte(byte2, 4, Convert.ToBoolean(generalWrapper.Blockade.Items[4].Value));
            byte2 = this.InsertBitIntoByte(byte2, 5, Convert.ToBoolean(generalWrapper.Blockade.Items[5].Value));
            byte2 = this.InsertBitIntoByte(byte2, 6, Convert.ToBoolean(generalWrapper.Blockade.Items[6].Value));
            byte2 = this.InsertBitIntoByte(byte2, 7, Convert.ToBoolean(generalWrapper.Blockade.Items[7].Value));

            // Bits 0 to 2 come from Sensors for every model. Bit 3 is never assigned, and bits 4
            // to 7 are only rewritten for the one model name tested below; for any other model
            // they keep data[7]'s values.
            byte byte3 = data[7];
            byte3 = this.InsertBitIntoByte(byte3, 0, Convert.ToBoolean(generalWrapper.Sensors.Items[0].Value));
            byte3 = this.InsertBitIntoByte(byte3, 1, Convert.ToBoolean(generalWrapper.Sensors.Items[1].Value));
            byte3 = this.InsertBitIntoByte(byte3, 2, Convert.ToBoolean(generalWrapper.Sensors.Items[2].Value));

            // The model test is an exact, case-sensitive string comparison, so a name with
            // different spacing or case takes the shorter path.
            if (centralModel == "AMT 4010 Smart")
            {
                // This option is stored as a number rather than as "True"/"False", so it is parsed
                // to Int16 first and Convert.ToBoolean then yields true for any non-zero value;
                // "2" gives true, "0" false. Find returns null for a missing key, and reading
                // .Value then throws NullReferenceException.
                byte3 = this.InsertBitIntoByte(byte3, 4, Convert.ToBoolean(Convert.ToInt16(generalWrapper.GeneralConfig.Items.Find(x => x.Key == ItemKeys.GENERAL_CONFIG_SMART_OPTION).Value)));
                byte3 = this.InsertBitIntoByte(byte3, 5, Convert.ToBoolean(generalWrapper.AutoActivation.Items[2].Value));
                byte3 = this.InsertBitIntoByte(byte3, 6, Convert.ToBoolean(generalWrapper.AutoActivation.Items[3].Value));
                byte3 = this.InsertBitIntoByte(byte3, 7, Convert.ToBoolean(generalWrapper.Blockade.Items[8].Value));
            }

            // For models other than the one tested, byte4 is data[8] unchanged; for that model
            // only its bit 7 is rewritten.
            byte byte4 = data[8];

            if (centralModel == "AMT 4010 Smart")
            {
                byte4 = this.InsertBitIntoByte(byte4, 7, Convert.ToBoolean(generalWrapper.KeyboardFunctions.Items[6].Value));
            }

            return new byte[] { byte0, byte1, byte2, byte3, byte4 };
        }

        /// <summary>
        /// This method build the bytes to write general bit configuration 6.
        /// </summary>
        /// <returns>The general bit config6.</returns>
        /// <param name="generalWrapper">General wrapper.</param>
        /// <param name="centralModel">Central model title.</param>
        public byte[] WriteGeneralBitConfig6(GeneralWrapper generalWrapper, string centralModel)
        {
            // Starts from zero, unlike WriteGeneralBitConfig1, so nothing read earlier is kept:
            // for models other than the one tested below, bits 6 and 7 are always sent as 0.
            byte byte0 = 0;
            byte0 = this.InsertBitIntoByte(byte0, 0, Convert.ToBoolean(generalWrapper.Fails.Items[0].Value));
            byte0 = this.InsertBitIntoByte(byte0, 1, Convert.ToBoolean(generalWrapper.Fails.Items[1].Value));
            byte0 = this.InsertBitIntoByte(byte0, 2, Convert.ToBoolean(generalWrapper.Fails.Items[2].Value));
            byte0 = this.InsertBitIntoByte(byte0, 3, Convert.ToBoolean(generalWrapper.Fails.Items[3].Value));
            byte0 = this.InsertBitIntoByte(byte0, 4, Convert.ToBoolean(generalWrapper.Fails.Items[4].Value));
            byte0 = this.InsertBitIntoByte(byte0, 5, Convert.ToBoolean(generalWrapper.Fails.Items[5].Value));

            // Only for this model do GeneralConfig item 7 and Blockade item 9 get a bit; the lists
            // must then hold at least 8 and 10 entries.
            if (centralModel == "AMT 4010 Smart")
            {
                byte0 = this.InsertBitIntoByte(byte0, 6, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[7].Value));
                byte0 = this.InsertBitIntoByte(byte0, 7, Convert.ToBoolean(generalWrapper.Blockade.Items[9].Value));
            }

            return new byte[] { byte0 };
        }

        /// <summary>
        /// This method build de bytes to write general bit configuration 7.
        /// </summary>
        /// <returns>The general bit config7.</returns>
        /// <param name="generalWrapper">General wrapper.</param>
        public byte[] WriteGeneralBitConfig7(GeneralWrapper generalWrapper)
        {
            // Starts from zero and only bits 0 to 3 are assigned, so the upper four bits are
            // always 0. Fails items 6 and 7 continue from WriteGeneralBitConfig6, which used Fails
            // items 0 to 5.
            byte byte0 = 0;
            byte0 = this.InsertBitIntoByte(byte0, 0, Convert.ToBoolean(generalWrapper.Fails.Items[6].Value));
            byte0 = this.InsertBitIntoByte(byte0, 1, Convert.ToBoolean(generalWrapper.Fails.Items[7].Value));
            byte0 = this.InsertBitIntoByte(byte0, 2, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[8].Value));
            byte0 = this.InsertBitIntoByte(byte0, 3, Convert.ToBoolean(generalWrapper.GeneralConfig.Items[9].Value));

            return new byte[] { byte0 };
        }

        /// <summary>
        /// This method Builds a byte array with data to write of autoactivation time config.
        /// </summary>
        /// <param name="autoActivation">AutoActivation object.</param>
        public byte[] WriteActivationTime(AutoActivation autoActivation)
        {
            // Find returns the first item whose Key matches. Each value is parsed as a decimal
            // byte, not as BCD, so hour "23" is sent as 0x17; text outside 0 to 255 throws
            // OverflowException and non-numeric text throws FormatException.
            string hourString = autoActivation.Items.Find(x => x.Key == ItemKeys.AUTO_ACTIVATIOM_CONFIG_ACTIVATION_TIME_HOUR).Value;
            string minuteString = autoActivation.Items.Find(x => x.Key == ItemKeys.AUTO_ACTIVATIOM_CONFIG_ACTIVATION_TIME_MINUTE).Value;

            byte hour = Convert.ToByte(hourString);
            byte minute = Convert.ToByte(minuteString);
            return new byte[] { hour, minute };
        }

        /// <summary>
        /// This method is used to convert string to binary coded decimal values.
        /// </summary>
        /// <returns>The binary coded decimal.</returns>
        /// <param name="value">Value.</param>
        public byte WriteBinaryCodedDecimal(string value)
        {
            // Reading the decimal digits as hexadecimal puts one digit in each nibble, which is
            // binary coded decimal for inputs of up to two digits: "45" gives 0x45 (69) and "9"
            // gives 0x09. Letters A to F are accepted too, and any value above "FF" throws
            // OverflowException.
            return Convert.ToByte(value, 16);
        }

        /// <summary>
        /// This method builds the inactivity time byte array.
        /// </summary>
        /// <returns>The inativity time.</returns>
        /// <param name="autoActivation">Auto activation.</param>
        public byte[] WriteInativityTime(AutoActivation autoActivation)
        {
            // One decimal byte taken from the item with the inactivity key; a missing key makes
            // Find return null and .Value throw.
            byte byte0 = Convert.ToByte(autoActivation.Items.Find(x => x.Key == ItemKeys.AUTO_ACTIVATION_CONFIG_INICIALIZATION_WITHOUT_MOVEMENT_DETECTION).Value);

            return new byte[] { byte0 };
        }

        /// <summary>
        /// This method builds a the bytes that are sent to change the sensors connection mode.
        /// </summary>
        /// <returns>The sensors mode.</returns>
        /// <param name="sensorConn">Sensor conn.</param>
        public byte[] WriteSensorsMode(Item sensorConn)
        {
            // temp defaults to the stored value and is only overridden for the single case below.
            string temp = sensorConn.Value;

            // A stored "0" is replaced by "10" before parsing, so it is sent as 0x0A; every other
            // value is parsed as is, so "3" gives 0x03. The comparison is on the exact text, so
            // "00" is not replaced and is sent as 0x00.
            if (sensorConn.Value == "0")
            {
                temp = "10";
            }

            // Convert.ToByte parses decimal here; values above 255 throw OverflowException.
            byte byte0 = Convert.ToByte(temp);
            return new byte[] { byte0 };
        }

        /// <summary>
        /// This method builds de bytes to write a timing config.
        /// </summary>
        /// <returns>The entry time.</returns>
        /// <param name="timing">Timing.</param>
        /// <param name="centralModel">Central model.</param>
        public byte[] WriteEntryTime(Timing timing, string centralModel)
        {
            // Entry times 1 and 2 are always sent; their values are decimal bytes, so "30" is
            // 0x1E.
            string stay1 = timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_TIME_1).Value;
            string stay2 = timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_TIME_2).Value;
            byte byte0 = Convert.ToByte(stay1);
            byte byte1 = Convert.ToByte(stay2);
            // byte2 and byte3 start at zero and are only filled and sent on the longer branch.
            byte byte2 = 0;
            byte byte3 = 0;

            // For the tested model the result is four bytes, adding entry times 3 and 4; every
            // other model gets two. Callers must expect either length.
            if (centralModel == "AMT 4010 Smart")
            {
                string delay1 = timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_TIME_3).Value;
                string delay2 = timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_TIME_4).Value;
                byte2 = Convert.ToByte(delay1);
                byte3 = Convert.ToByte(delay2);

                return new byte[] { byte0, byte1, byte2, byte3 };
            }

            // Two-byte result for all other models; TIMING_ENTRY_TIME_3 and _4 need not exist on
            // this path.
            return new byte[] { byte0, byte1 };
        }

        /// <summary>
        /// This method builds de bytes to write a timing config.
        /// </summary>
        /// <returns>The siren time.</returns>
        /// <param name="timing">Timing.</param>
        public byte[] WriteSirenTime(Timing timing)
        {
            // One decimal byte from the siren-time key, so "3" is sent as 0x03.
            byte byte0 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_SIREN_TIME).Value);
            return new byte[] { byte0 };
        }

        /// <summary>
        /// Builds the one-byte exit time from the item with TIMING_EXIT_TIME, parsed as a decimal
        /// byte; "45" is sent as 0x2D.
        /// </summary>
        public byte[] WriteExitTime(Timing timing)
        {
            // A missing key makes Find return null, and reading .Value then throws
            // NullReferenceException.
            byte byte0 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_TIME).Value);
            return new byte[] { byte0 };
        }

        /// <summary>
        /// Sends the item's value as one decimal byte with no key lookup, so the caller decides
        /// which item is passed.
        /// </summary>
        public byte[] WriteSirenCurrent(Item item)
        {
            byte byte0 = Convert.ToByte(item.Value);
            return new byte[] { byte0 };
        }

        /// <summary>
        /// Packs the closing-event flags into six bytes. Each flag is looked up by key, so the
        /// order of items in the list does not matter, but every key used must be present. Bytes 0
        /// to 2 are full eight-bit masks, byte 3 has only bit 0, byte 4 is always zero, and byte 5
        /// gets bits 2 and 3 only for the tested model name.
        /// </summary>
        public byte[] WriteClosingEvents(ClosingEvents closingEvents, string model)
        {
            // Starts from zero: unlike WriteGeneralBitConfig1, nothing previously read from the
            // central is carried over.
            byte byte0 = 0;
            byte0 = this.InsertBitIntoByte(byte0, 0, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_QUICK_ARMOUR).Value));
            byte0 = this.InsertBitIntoByte(byte0, 1, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_PANIC_KEY).Value));
            byte0 = this.InsertBitIntoByte(byte0, 2, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_FIRE_KEY).Value));
            byte0 = this.InsertBitIntoByte(byte0, 3, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_EMERGENCY_KEY).Value));
            byte0 = this.InsertBitIntoByte(byte0, 4, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_AUTO_TEST).Value));
            byte0 = this.InsertBitIntoByte(byte0, 5, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_DISARMING_AFTER_ALARM).Value));
            byte0 = this.InsertBitIntoByte(byte0, 6, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_ARMING_STAY_SELECTIVE).Value));
            byte0 = this.InsertBitIntoByte(byte0, 7, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_EXCLUDING_START_END_TEST).Value));

            // byte1 holds eight tamper and trouble flags at bits 0 to 7, one key per bit.
            byte byte1 = 0;
            byte1 = this.InsertBitIntoByte(byte1, 0, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_TAMPER_AC_KEYBOARD).Value));
            byte1 = this.InsertBitIntoByte(byte1, 1, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_TAMPER_DEVICE_KEYBOARD).Value));
            byte1 = this.InsertBitIntoByte(byte1, 2, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_TAMPER_SIREN_KEYBOARD).Value));
            byte1 = this.InsertBitIntoByte(byte1, 3, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_SIREN_PROBLEMS).Value));
            byte1 = this.InsertBitIntoByte(byte1, 4, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_BATTERY_PROBLEM).Value));
            byte1 = this.InsertBitIntoByte(byte1, 5, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_AC_PROBLEM).Value));
            byte1 = this.InsertBitIntoByte(byte1, 6, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_PHONE_LINE_PROBLEM).Value));
            byte1 = this.InsertBitIntoByte(byte1, 7, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_OVERLOAD_OUTPUT).Value));

            // byte2 holds the next eight flags at bits 0 to 7; all eight keys must exist.
            byte byte2 = 0;
            byte2 = this.InsertBitIntoByte(byte2, 0, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_COMMINICATION_PROBLEMS).Value));
            byte2 = this.InsertBitIntoByte(byte2, 1, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_CONFIRMATION_OF_ACTIVATION_REMOTO_ACCESS).Value));
            byte2 = this.InsertBitIntoByte(byte2, 2, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_WIRELESS_DEVICE_TAMPER).Value));
            byte2 = this.InsertBitIntoByte(byte2, 3, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_WIRELESS_DEVICE_SUPERVISION).Value));
            byte2 = this.InsertBitIntoByte(byte2, 4, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSIN_EVENTS_WIRELESS_DEVICE_LOW_BATTERY).Value));
            byte2 = this.InsertBitIntoByte(byte2, 5, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_JAMMING).Value));
            byte2 = this.InsertBitIntoByte(byte2, 6, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_PARTITIONING_BY_ZONE).Value));
            byte2 = this.InsertBitIntoByte(byte2, 7, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_GROUP_BYPASS).Value));

            // Only bit 0 of byte3 is defined; bits 1 to 7 stay 0.
            byte byte3 = 0;
            byte3 = this.InsertBitIntoByte(byte3, 0, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_FOR_USER_CODE).Value));

            // byte4 is never assigned and is always sent as 0; byte5 only receives bits when the
            // model matches.
            byte byte4 = 0;
            byte byte5 = 0;

            // Only bits 2 and 3 of byte5 are set, and only for this model; for others the whole
            // byte is 0 and the two keys need not exist.
            if (model == "AMT 4010 Smart")
            {
                byte5 = this.InsertBitIntoByte(byte5, 2, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_DISARMING_UNDER_COERCION).Value));
                byte5 = this.InsertBitIntoByte(byte5, 3, Convert.ToBoolean(closingEvents.Items.Find(x => x.Key == ItemKeys.CLOSSING_EVENTS_AUTO_ARMING).Value));
            }

            // The result is always six bytes long, whatever the model.
            return new byte[] { byte0, byte1, byte2, byte3, byte4, byte5 };
        }

        /// <summary>
        /// This method builds the opening events bytes to write
        /// </summary>
        /// <returns>The opening events.</returns>
        /// <param name="openingEvents">Opening events.</param>
        /// <param name="model">Model.</param>
        public byte[] WriteOpeningEvents(OpeningEvents openingEvents, string model)
        {
            // Same six-byte idea as WriteClosingEvents, but bytes 0 to 4 are all full eight-bit
            // masks and byte 5 has bits 2 to 4. Every flag is found by key, so list order does not
            // matter, but every key used must exist.
            byte byte0 = 0;
            byte0 = this.InsertBitIntoByte(byte0, 0, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_QUICK_ARMOUR).Value));
            byte0 = this.InsertBitIntoByte(byte0, 1, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_PANIC_KEY).Value));
            byte0 = this.InsertBitIntoByte(byte0, 2, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_FIRE_KEY).Value));
            byte0 = this.InsertBitIntoByte(byte0, 3, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_EMERGENCY_KEY).Value));
            byte0 = this.InsertBitIntoByte(byte0, 4, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_AUTO_TEST).Value));
            byte0 = this.InsertBitIntoByte(byte0, 5, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_DISARMING_AFTER_ALARM).Value));
            byte0 = this.InsertBitIntoByte(byte0, 6, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ARMING_STAY_SELECTIVE).Value));
            byte0 = this.InsertBitIntoByte(byte0, 7, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_EXCLUDING_START_END_TEST).Value));

            byte byte1 = 0;
            byte1 = this.InsertBitIntoByte(byte1, 0, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_TAMPER_CENTRAL_KEYBOARD).Value));
            byte1 = this.InsertBitIntoByte(byte1, 1, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_TAMPER_DEVICES_KEYBOARD).Value));
            byte1 = this.InsertBitIntoByte(byte1, 2, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_TAMPER_SIRENS_KEYBOARD).Value));
            byte1 = this.InsertBitIntoByte(byte1, 3, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_SIREN_PROBLEMS).Value));
            byte1 = this.InsertBitIntoByte(byte1, 4, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_BATTERY_PROBLEM).Value));
            byte1 = this.InsertBitIntoByte(byte1, 5, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_AC_PROBLEM).Value));
            byte1 = this.InsertBitIntoByte(byte1, 6, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_PHONE_LINE_PROBLEM).Value));
            byte1 = this.InsertBitIntoByte(byte1, 7, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_OVERLOAD_OUTPUT).Value));

            byte byte2 = 0;
            byte2 = this.InsertBitIntoByte(byte2, 0, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_COMMINICATION_PROBLEMS).Value));
            byte2 = this.InsertBitIntoByte(byte2, 1, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_CONFIRMATION_OF_ACTIVATION_REMOTO_ACCESS).Value));
            byte2 = this.InsertBitIntoByte(byte2, 2, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_WIRELESS_DEVICE_TAMPER).Value));
            byte2 = this.InsertBitIntoByte(byte2, 3, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_WIRELESS_DEVICE_SUPERVISION).Value));
            byte2 = this.InsertBitIntoByte(byte2, 4, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_WIRELESS_DEVICE_LOW_BATTERY).Value));
            byte2 = this.InsertBitIntoByte(byte2, 5, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_JAMMING).Value));
            byte2 = this.InsertBitIntoByte(byte2, 6, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_PARTITIONING_BY_ZONE).Value));
            byte2 = this.InsertBitIntoByte(byte2, 7, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_GROUP_BYPASS).Value));

            byte byte3 = 0;
            // byte3 is fully used here, unlike WriteClosingEvents, where only bit 0 of this
            // position is set.
            byte3 = this.InsertBitIntoByte(byte3, 0, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_COMMUNICATION_TEST).Value));
            byte3 = this.InsertBitIntoByte(byte3, 1, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ACCESS_TO_THE_PROGRAMMING_MODE).Value));
            byte3 = this.InsertBitIntoByte(byte3, 2, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_EXIT_OF_THE_PROGRAMMING_MODE).Value));
            byte3 = this.InsertBitIntoByte(byte3, 3, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_FIRST_USER_CODE_CHANGE).Value));
            byte3 = this.InsertBitIntoByte(byte3, 4, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_INDEPENDENT_DOES_NOT_RETURN).Value));
            byte3 = this.InsertBitIntoByte(byte3, 5, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_REMOTE_AUTO_TEST).Value));
            byte3 = this.InsertBitIntoByte(byte3, 6, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_REMOTE_ACTIVATION).Value));
            byte3 = this.InsertBitIntoByte(byte3, 7, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_REMOTE_DEACTIVATION).Value));

            // byte4 is a full mask of eight flags; all eight keys must be present.
            byte byte4 = 0;
            byte4 = this.InsertBitIntoByte(byte4, 0, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ZONE_WITH_FAST_RETURN).Value));
            byte4 = this.InsertBitIntoByte(byte4, 1, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ZONE_NOT_TO_FORCE_ARMOR).Value));
            byte4 = this.InsertBitIntoByte(byte4, 2, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ZONE_WIRELESS_TAMPER).Value));
            byte4 = this.InsertBitIntoByte(byte4, 3, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ZONE_WIRELESS_SUPERVISION).Value));
            byte4 = this.InsertBitIntoByte(byte4, 4, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ZONE_WIRELESS_LOW_BATTERY).Value));
            byte4 = this.InsertBitIntoByte(byte4, 5, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_ACTIVATION_WITH_ZONES_OPENED).Value));
            byte4 = this.InsertBitIntoByte(byte4, 6, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_LOCAL_DOWNLOAD).Value));
            byte4 = this.InsertBitIntoByte(byte4, 7, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_REMOTE_DOWNLOAD).Value));

            // byte5 starts at zero; bits 0, 1 and 5 to 7 are never set.
            byte byte5 = 0;

            if (model == "AMT 4010 Smart")
            {
                byte5 = this.InsertBitIntoByte(byte5, 2, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_BYPASS_ZONE_BY_PASSWORD).Value));
                byte5 = this.InsertBitIntoByte(byte5, 3, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_UNBYPASS_ZONE_BY_PASSWORD).Value));
            }

            // Bit 4 is written for every model, outside the model check, so the
            // OPENING_EVENTS_VIBRA key must exist even when bits 2 and 3 are skipped.
            byte5 = this.InsertBitIntoByte(byte5, 4, Convert.ToBoolean(openingEvents.Items.Find(x => x.Key == ItemKeys.OPENING_EVENTS_VIBRA).Value));

            // Always six bytes, for every model.
            return new byte[] { byte0, byte1, byte2, byte3, byte4, byte5 };
        }

        /// <summary>
        /// This method builds the bytes to write the smart supervision time.
        /// </summary>
        /// <returns>The smart supervision time.</returns>
        /// <param name="smartSupervisionTime">Smart supervision time.</param>
        public byte[] WriteSmartSupervisionTime(Item smartSupervisionTime)
        {
            // One decimal byte; "60" is sent as 0x3C.
            byte byte0 = Convert.ToByte(smartSupervisionTime.Value);
            return new byte[] { byte0 };
        }

        /// <summary>
        /// This method builds the bytes to write a user password.
        /// </summary>
        /// <returns>The one password.</returns>
        /// <param name="item">Item.</param>
        /// <param name="numberOfDigits">Number of digits.</param>
        public byte[] WriteOnePassword(Item item, int numberOfDigits)
        {
            // Always returns exactly three bytes, so WritePasswords and WritePgmPasswords can
            // place each result at a fixed 3-byte offset.
            string temp = item.Value;
            var temp1 = new byte[3];
            // Empty is tested before null; a null value makes the first test true and the second
            // false, so both null and empty end up in the else branch and yield three zero bytes.
            if (temp != string.Empty && temp != null)
            {
                // Exactly 6 selects the six-digit layout; any other count, including 0 or 8, takes
                // the four-digit layout below.
                if (numberOfDigits == 6)
                {
                    // Each '0' digit becomes 'A' before the hex parse, so zero is sent as nibble
                    // 0xA: "120456" becomes "12A456" and then 0x12, 0xA4, 0x56. The value needs at
                    // least six characters, and only digits or A to F parse.
                    temp = temp.Replace("0", "A");
                    int k = 0;
                    for (int j = 0; j < 6; j += 2)
                    {
                        char[] temp2 = { temp[j], temp[j + 1] };
                        temp1[k] = Convert.ToByte(new string(temp2), 16);
                        k++;
                    }
                }
                else
                {
                    // Four-digit layout: two bytes from the digit pairs and a fixed 0xAA third
                    // byte, so "1203" gives 0x12, 0xA3, 0xAA. The value needs at least four
                    // characters; anything past the fourth is ignored.
                    temp = temp.Replace("0", "A");
                    int k = 0;
                    for (int j = 0; j < 4; j += 2)
                    {
                        char[] temp2 = { temp[j], temp[j + 1] };
                        temp1[k] = Convert.ToByte(new string(temp2), 16);
                        k++;
                    }

                    // k is 2 after the loop, so 0xAA always fills the third byte.
                    temp1[k] = 0xAA;
                }
            }
            else
            {
                // A fresh zeroed array, the same content as the initial temp1, so an empty
                // password is sent as 0x00, 0x00, 0x00.
                temp1 = new byte[3];
            }

            return temp1;
        }

        /// <summary>
        /// Builds six 8-byte bitmask blocks (48 bytes) over users 0 to 59: UserPartitionOne at
        /// bytes 0 to 7, UserPartitionTwo at 8 to 15, UserPartitionThree at 16 to 23,
        /// UserPartitionFour at 24 to 31, UserArmOnly at 32 to 39 and UserNecessaryPassword at 40
        /// to 47. Within a block, user 8*i+j is bit j of the block's byte i, so user 10 is bit 2 of
        /// the block's second byte. users must hold at least 60 entries.
        /// </summary>
        public byte[] WriteUsersAccess(List<User> users, string model)
        {
            // Allocated zeroed, so any block or bit skipped below is sent as 0.
            var temp = new byte[48];
            int userNumber = 0;
            int counter = 0;
            // i walks the block's eight bytes while userNumber advances by 8, so byte 7 would
            // cover users 56 to 63.
            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // The < 60 guard skips users 60 to 63, leaving the top four bits of each
                    // block's last byte at 0 and never indexing past user 59.
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.UserPartitionOne).Value));
                    }
                }

                userNumber += 8;
            }

            // userNumber restarts at user 0 and counter moves to the next 8-byte block, so every
            // block describes the same 60 users.
            userNumber = 0;
            counter += 8;
            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.UserPartitionTwo).Value));
                    }
                }

                userNumber += 8;
            }

            // counter advances even when the model check below fails, so the blocks keep fixed
            // offsets: bytes 16 to 31 stay zero for other models but UserArmOnly still starts at
            // byte 32.
            userNumber = 0;
            counter += 8;
            // Partitions three and four are filled only for the tested model.
            if (model == "AMT 4010 Smart")
            {
                for (int i = counter; i < counter + 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        if (userNumber + j < 60)
                        {
                            temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.UserPartitionThree).Value));
                        }
                    }

                    userNumber += 8;
                }
            }

            userNumber = 0;
            counter += 8;
            if (model == "AMT 4010 Smart")
            {
                for (int i = counter; i < counter + 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        if (userNumber + j < 60)
                        {
                            temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.UserPartitionFour).Value));
                        }
                    }

                    userNumber += 8;
                }
            }

            userNumber = 0;
            counter += 8;
            // UserArmOnly block, bytes 32 to 39, written for every model.
            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.UserArmOnly).Value));
                    }
                }

                userNumber += 8;
            }

            userNumber = 0;
            counter += 8;
            // UserNecessaryPassword block, bytes 40 to 47, written for every model.
            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.UserNecessaryPassword).Value));
                    }
                }

                userNumber += 8;
            }

            // Always 48 bytes, whatever the model.
            return temp;
        }

        /// <summary>
        /// Two 8-byte bitmasks over users 0 to 59: the armed-permission key in bytes 0 to 7 and the
        /// disarmed-permission key in bytes 8 to 15, with user 8*i+j at bit j of byte i. users
        /// needs at least 60 entries; bits for positions 60 to 63 stay 0.
        /// </summary>
        public byte[] WriteUsersAccessPartitions1016(List<User> users)
        {
            // Sixteen zeroed bytes, two blocks of eight.
            var temp = new byte[16];
            int userNumber = 0;
            int counter = 0;
            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.USER_CONFIGURATION_ARMED_ARMOUR_PERMISSION).Value));
                    }
                }

                userNumber += 8;
            }

            userNumber = 0;
            counter += 8;
            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.USER_CONFIGURATION_DISARMED_ARMOUR_PERMISSION).Value));
                    }
                }

                userNumber += 8;
            }

            return temp;
        }

        /// <summary>
        /// Same layout as WriteUsersAccessPartitions1016, with the remote-access notification key
        /// in bytes 0 to 7 and the remote arming/disarming permission key in bytes 8 to 15.
        /// </summary>
        public byte[] WriteUsersAccess1016(List<User> users)
        {
            var temp = new byte[16];
            int userNumber = 0;
            int counter = 0;
            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.USER_CONFIGURATION_NOTIFICATION_REMOTE_ACCESS).Value));
                    }
                }

                userNumber += 8;
            }

            userNumber = 0;
            counter += 8;

            for (int i = counter; i < counter + 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (userNumber + j < 60)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j, Convert.ToBoolean(users[userNumber + j].UserInfo.Find(x => x.Key == ItemKeys.USER_CONFIGURATION_ARMING_DISARMING_PERMISSION_REMOTE).Value));
                    }
                }

                userNumber += 8;
            }

            return temp;
        }

        /// <summary>
        /// This method builds the bytes to write the passwords of the users, master password and the passwords that can access some pgms.
        /// </summary>
        /// <returns>The passwords.</returns>
        /// <param name="users">Users.</param>
        /// <param name="numberOfElements">Number of elements.</param>
        /// <param name="numberOfDigits">Number of digits.</param>
        /// <param name="key">Key.</param>
        public byte[] WritePasswords(List<User> users, int numberOfElements, int numberOfDigits, ItemKeys key)
        {
            // One 3-byte slot per user, filled by WriteOnePassword at offset 3*i. numberOfElements
            // must not exceed users.Count. Example: two users with "1234" and "" and
            // numberOfDigits 4 give 0x12, 0x34, 0xAA, 0x00, 0x00, 0x00.
            byte[] temp = new byte[numberOfElements * 3];
            int k = 0;
            for (int i = 0; i < numberOfElements; i++)
            {
                // key chooses which password field is written, so one method serves every user
                // password type. A user without that key makes Find return null, and
                // WriteOnePassword then throws on item.Value.
                var item = users[i].UserInfo.Find(x => x.Key == key);
                byte[] tempArray = this.WriteOnePassword(item, numberOfDigits);
                // WriteOnePassword always returns three bytes, so this copy fills exactly one
                // slot.
                Array.Copy(tempArray, 0, temp, k, tempArray.Length);
                k += 3;
            }

            return temp;
        }

        /// <summary>
        /// Same 3-bytes-per-entry layout as WritePasswords, but each entry is an item taken by
        /// position rather than a user field looked up by key.
        /// </summary>
        public byte[] WritePgmPasswords(List<Item> pgmPasswords, int numberOfElements, int numberOfDigits)
        {
            byte[] temp = new byte[numberOfElements * 3];
            int k = 0;
            for (int i = 0; i < numberOfElements; i++)
            {
                // pgmPasswords must hold at least numberOfElements items.
                var item = pgmPasswords[i];
                byte[] tempArray = this.WriteOnePassword(item, numberOfDigits);
                Array.Copy(tempArray, 0, temp, k, tempArray.Length);
                k += 3;
            }

            return temp;
        }

        /// <summary>
        /// This method builds the bytes to write the expire time of the users
        /// </summary>
        /// <returns>The expire time.</returns>
        /// <param name="users">Users.</param>
        /// <param name="numberOfElements">Number of elements.</param>
        public byte[] WriteExpireTime(List<User> users, int numberOfElements)
        {
            // Two bytes per user, high byte first. The value is parsed as Int16, so the range is
            // -32768 to 32767; "300" (0x012C) is sent as 0x01, 0x2C and "-1" as 0xFF, 0xFF. Larger
            // values throw OverflowException.
            byte[] temp = new byte[numberOfElements * 2];
            int index = 0;
            for (int i = 0; i < numberOfElements; i++)
            {
                string days = users[i].UserInfo.Find(x => x.Key == ItemKeys.USER_INFO_DAYS_EXPIRE_TIME).Value;
                // An empty value is treated as "0" and sent as two zero bytes; a null value is not
                // caught here, but Convert.ToInt16 of a null string also returns 0.
                if (days == string.Empty)
                {
                    days = "0";
                }

                // BitConverter.GetBytes follows the machine's byte order; on little-endian
                // machines index 1 is the high byte, which is why it is copied first.
                byte[] tempArray = BitConverter.GetBytes(Convert.ToInt16(days));
                temp[index] = tempArray[1];
                temp[index + 1] = tempArray[0];
                index += 2;
            }

            return temp;
        }

        /// <summary>
        /// Packs per-zone settings into fifteen fixed 8-byte blocks (120 bytes): partitions 1 to 4
        /// at 0, 8, 16 and 24, FastZone at 32, SmartZone at 40, SilentZone at 48, NAZone at 56,
        /// ZoneStatus at 64 and zone types 1 to 6 at 72 to 112. Zone 8*n+b is bit b of the block's
        /// byte n. Each block uses numberOfZones/8 bytes, six for 48 zones and eight for 64, and
        /// its unused tail stays zero.
        /// </summary>
        public byte[] WriteZonesWrapper(ZonesWrapper zonesWrapper, int numberOfZones)
        {
            int j = 0;

            int counter = 0;

            // The array size is fixed, so numberOfZones must be at most 64 and a multiple of 8,
            // and zonesWrapper.Zones must hold at least that many zones.
            var temp = new byte[120];

            // Partition is compared as text, so only exactly "1" sets the bit; a zone in partition
            // 2 leaves this bit 0 and sets its bit in the next block instead.
            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].Partition.Value == "1")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].Partition.Value == "2")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            // Partition blocks three and four are filled only for 64 zones; for any other count
            // they stay zero, but counter still advances past them.
            if (numberOfZones == 64)
            {
                for (int i = counter; i < counter + 8; i++)
                {
                    for (int j1 = 0; j1 < 8; j1++)
                    {
                        if (zonesWrapper.Zones[j + j1].Partition.Value == "3")
                        {
                            temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                        }
                    }

                    j += 8;
                }
            }

            j = 0;
            counter += 8;

            if (numberOfZones == 64)
            {
                for (int i = counter; i < counter + 8; i++)
                {
                    for (int j1 = 0; j1 < 8; j1++)
                    {
                        if (zonesWrapper.Zones[j + j1].Partition.Value == "4")
                        {
                            temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                        }
                    }

                    j += 8;
                }
            }

            j = 0;
            counter += 8;

            // FastZone block at bytes 32 onwards.
            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    // For 48 zones only zones 0 to 23 get a FastZone bit and zones 24 to 47 stay
                    // 0; for 64 zones every zone is written. For any other count the condition is
                    // false and the block stays zero. The same rule applies to the SmartZone and
                    // NAZone blocks.
                    if ((j + j1 < 24 && numberOfZones == 48) || numberOfZones == 64)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, Convert.ToBoolean(zonesWrapper.Zones[j + j1].FastZone.Value));
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if ((j + j1 < 24 && numberOfZones == 48) || numberOfZones == 64)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, Convert.ToBoolean(zonesWrapper.Zones[j + j1].SmartZone.Value));
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            // SilentZone has no zone limit, unlike the fast, smart and NA blocks, so all
            // numberOfZones zones are written for any count.
            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    temp[i] = this.InsertBitIntoByte(temp[i], j1, Convert.ToBoolean(zonesWrapper.Zones[j + j1].SilentZone.Value));
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if ((j + j1 < 24 && numberOfZones == 48) || numberOfZones == 64)
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, Convert.ToBoolean(zonesWrapper.Zones[j + j1].NAZone.Value));
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            // ZoneStatus block at bytes 64 onwards, written for every zone like SilentZone.
            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    temp[i] = this.InsertBitIntoByte(temp[i], j1, Convert.ToBoolean(zonesWrapper.Zones[j + j1].ZoneStatus.Value));
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            // The six type blocks are one-hot: a zone whose ZoneType is exactly "1" to "6" sets
            // its bit only in that type's block, and any other value sets none. Example: zone 10
            // with type "3" sets bit 2 of byte 89 (block start 88 plus 10/8 = 1, bit 10%8 = 2).
            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].ZoneType.Value == "1")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].ZoneType.Value == "2")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].ZoneType.Value == "3")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].ZoneType.Value == "4")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].ZoneType.Value == "5")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            j = 0;
            counter += 8;

            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    if (zonesWrapper.Zones[j + j1].ZoneType.Value == "6")
                    {
                        temp[i] = this.InsertBitIntoByte(temp[i], j1, true);
                    }
                }

                j += 8;
            }

            return temp;
        }

        /// <summary>
        /// Packs ChimeZone flags into 8 bytes, zone 8*n+b at bit b. For 48 zones the six used bytes
        /// are placed at bytes 2 to 7, leaving bytes 0 and 1 zero; for 64 zones bytes 0 to 7 are
        /// used. Example with 48 zones: zone 9 sets bit 1 of byte 3.
        /// </summary>
        public byte[] WriteZonesChimeInfo(ZonesWrapper zonesWrapper, int numberOfZones)
        {
            int j = 0;

            int counter = 0;

            // Starting at byte 2 right-aligns the 48-zone mask inside the 8-byte field.
            if (numberOfZones == 48)
            {
                counter = 2;
            }

            // Zeroed, so bytes 0 and 1 stay 0 for 48 zones.
            var temp = new byte[8];

            // Each zone's ChimeZone value must be "True" or "False"; every bit is assigned, not
            // just the true ones.
            for (int i = counter; i < counter + (numberOfZones / 8); i++)
            {
                for (int j1 = 0; j1 < 8; j1++)
                {
                    temp[i] = this.InsertBitIntoByte(temp[i], j1, Convert.ToBoolean(zonesWrapper.Zones[j + j1].ChimeZone.Value));
                }

                j += 8;
            }

            return temp;
        }

        /// <summary>
        /// Builds eight phone numbers in fixed 10-byte slots (80 bytes), each holding 20 four-bit
        /// digits. phoneNumbers needs at least eight items.
        /// </summary>
        public byte[] WritePhoneNumbers(List<Item> phoneNumbers)
        {
            // Zeroed, so an empty number is sent as ten 0x00 bytes.
            var temp = new byte[8 * 10];
            int k = 0;
            for (int i = 0; i < 8; i++)
            {
                string temp1 = phoneNumbers[i].Value;
                // Only the empty string is skipped; a null value would fail on Replace.
                if (temp1 != "")
                {
                    // Each symbol maps to a nibble the hex parse accepts: '0' to A, '#' to F, '*'
                    // to E, and both ',' and a space to D. Any other non-hex character throws
                    // FormatException.
                    temp1 = temp1.Replace("0", "A");
                    temp1 = temp1.Replace("#", "F");
                    temp1 = temp1.Replace("*", "E");
                    temp1 = temp1.Replace(",", "D");
                    temp1 = temp1.Replace(" ", "D");
                    int length = temp1.Length;
                    // Right-pads with '0' to 20 characters; length is read before the loop because
                    // temp1 grows as it runs. Example "0#5" becomes "AF5" plus 17 zeros and is
                    // sent as 0xAF, 0x50, then eight 0x00. A number longer than 20 characters is
                    // not padded and only its first 20 are sent.
                    for (int j = 0; j < 20 - length; j++)
                    {
                        int index = temp1.Length;

                        temp1 = temp1.Insert(index, "0");
                    }

                    // Reads the 20 characters as ten hex pairs into this number's slot at offset
                    // k.
                    int counter = 0;
                    for (int j = 0; j < 20; j += 2)
                    {
                        char[] temp2 = { temp1[j], temp1[j + 1] };

                        temp[counter + k] = Convert.ToByte(new string(temp2), 16);
                        counter++;
                    }
                }

                // k advances for empty entries too, so each number keeps its fixed slot.
                k += 10;
            }

            return temp;
        }

        /// <summary>
        /// Two account codes, or four for the tested model, each as two bytes at offset 2*i of an
        /// 8-byte array; slots not written stay 0. Each code has '0' replaced by 'A', is
        /// right-padded with '0' to four characters and read as four hex nibbles. Example "1020"
        /// becomes "1A2A", sent as 0x1A, 0x2A; "5B" becomes "5B00", sent as 0x5B, 0x00.
        /// </summary>
        public byte[] WriteAccounts(List<Item> accounts, string model)
        {
            var temp = new byte[8];
            int k = 0;
            // j is the number of accounts encoded; accounts must hold at least that many items.
            int j = 2;

            // Accounts 3 and 4 are only encoded for this model; otherwise bytes 4 to 7 stay zero.
            if (model == "AMT 4010 Smart")
            {
                j = 4;
            }

            // Only the first four characters of a longer code are used, and characters other than
            // digits and A to F throw FormatException.
            for (int i = 0; i < j; i++)
            {
                string temp1 = accounts[i].Value;
                if (temp1 != "")
                {
                    temp1 = temp1.Replace("0", "A");
                    int length = temp1.Length;
                    // length is captured before padding because Insert lengthens temp1 each pass.
                    for (int j1 = 0; j1 < 4 - length; j1++)
                    {
                        int index = temp1.Length;

                        temp1 = temp1.Insert(index, "0");
                    }

                    int counter = 0;
                    for (int j1 = 0; j1 < 4; j1 += 2)
                    {
                        char[] temp2 = { temp1[j1], temp1[j1 + 1] };

                        temp[counter + k] = Convert.ToByte(new string(temp2), 16);
                        counter++;
                    }
                }

                k += 2;
            }

            return temp;
        }

        /// <summary>
        /// Splits "HH:MM" at ':' and parses each part as a decimal byte, not BCD, so "08:30" gives
        /// 0x08, 0x1E. A value without ':' throws IndexOutOfRangeException on hourComplete[1].
        /// </summary>
        public byte[] WritePeriodicalTestTime(Item time)
        {
            // Split on a null Value would throw NullReferenceException; the value must hold text.
            string[] hourComplete = time.Value.Split(':');

            byte hour = Convert.ToByte(hourComplete[0]);
            byte minute = Convert.ToByte(hourComplete[1]);

            return new byte[] { hour, minute };
        }

        /// <summary>
        /// Builds one byte from a one- or two-character value read as hexadecimal after
        /// left-padding with '0': "5" gives 0x05 and "30" gives 0x30. An empty value is sent as
        /// 0x01. Only the first two characters are used.
        /// </summary>
        public byte[] WriteTimeToReportEnergyFail(Item item)
        {
            var temp = new byte[1];
            string temp1 = item.Value;

            // Empty means no value was set; that case takes the 0x01 default below.
            if (temp1 != "")
            {
                int length = temp1.Length;
                // Pads on the left (index 0), unlike the phone and account writers, which pad on
                // the right.
                for (int j = 0; j < 2 - length; j++)
                {
                    int index = 0;

                    temp1 = temp1.Insert(index, "0");
                }

                char[] temp2 = { temp1[0], temp1[1] };

                // The two characters are parsed as hex, so decimal digits pass through unchanged
                // as BCD.
                temp[0] = Convert.ToByte(new string(temp2), 16);
            }
            else
            {
                // Default sent when the item holds no text.
                temp[0] = 0x01;
            }

            return temp;
        }

        /// <summary>
        /// One byte per PGM, two PGMs or three for the tested model, with the operation mode in the
        /// high nibble and the activation event added into the low nibble. PGMs must hold at least
        /// that many entries.
        /// </summary>
        public byte[] WritePgmWrapper1(PgmWrapper pgmWrapper, string model)
        {
            int numberOfPgms = 2;
            if (model == "AMT 4010 Smart")
            {
                numberOfPgms = 3;
            }

            var bytes = new byte[numberOfPgms];

            for (int i = 0; i < numberOfPgms; i++)
            {
                byte byte0 = Convert.ToByte(pgmWrapper.PGMs[i].ActivationEvent.Value);
                byte byte1 = Convert.ToByte(pgmWrapper.PGMs[i].OperationMode.Value);
                // (byte1 << 4) + byte0 is computed as an int and cast back to byte: mode 2 and
                // event 5 give 0x25, mode 0 and event 9 give 0x09.
                bytes[i] = (byte)((byte1 << 4) + byte0);
            }

            return bytes;
        }

        /// <summary>
        /// One operation-mode byte for each of PGMs[3] to PGMs[18] (16 entries), PGMs[i] going to
        /// bytes[i - 3]. The mode is adjusted from the activation event: an event of 69 or more
        /// forces 9, and an event of 68 or less with a stored mode of 9 resets it to 0. Example:
        /// mode 4 with event 70 sends 9, mode 9 with event 12 sends 0, mode 4 with event 12 sends
        /// 4.
        /// </summary>
        public byte[] WritePgmWrapper2(PgmWrapper pgmWrapper)
        {
            var bytes = new byte[16];

            for (int i = 3; i < 19; i++)
            {
                byte byte0 = Convert.ToByte(pgmWrapper.PGMs[i].OperationMode.Value);
                // The null test only guards this first condition; the else-if reads
                // ActivationEvent.Value again, so every PGM in range needs an activation event
                // there.
                if (pgmWrapper.PGMs[i].ActivationEvent != null && Convert.ToInt32(pgmWrapper.PGMs[i].ActivationEvent.Value) >= 69)
                {
                    byte0 = 9;
                }
                else if (Convert.ToInt32(pgmWrapper.PGMs[i].ActivationEvent.Value) <= 68 && byte0 == 9)
                {
                    // Clears mode 9 when the event is 68 or less, so mode 9 is only sent together
                    // with an event of 69 or more.
                    byte0 = 0;
                }

                bytes[i - 3] = byte0;
            }

            return bytes;
        }

        /// <summary>
        /// One decimal event byte for each of PGMs[3] to PGMs[18], PGMs[i] going to bytes[i - 3];
        /// PGMs must hold at least 19 entries.
        /// </summary>
        public byte[] WritePgmEventsFrom9to19(PgmWrapper pgmWrapper)
        {
            var bytes = new byte[16];

            for (int i = 3; i < 19; i++)
            {
                byte byte0 = Convert.ToByte(pgmWrapper.PGMs[i].ActivationEvent.Value);
                bytes[i - 3] = byte0;
            }

            return bytes;
        }

        /// <summary>
        /// Packs 187 two-hex-digit event codes in fixed order: UserActivation 32, UserDeactivation
        /// 32, ZoneRestore 18, ZoneWarning 18, TamperOrShortCircuitClosing 8,
        /// TamperOrShortCircuitOpening 8, ProblemOrKeyboardTamperClosing 4, ReceiverProblemClosing
        /// 4, ElectricFence[0], ProblemOrKeyboardTamperOpening 4, ReceiverProblemOpening 4,
        /// ElectricFence[1], Bypass 18 and GeneralCodes 35. counter holds each group's start
        /// offset, so resizing or reordering a group shifts every later code.
        /// </summary>
        public byte[] WriteEventCodesWrapper(EventCodesWrapper eventCodes)
        {
            // 187 is the sum of the group sizes above: 32+32+18+18+8+8+4+4+1+4+4+1+18+35.
            var bytes = new byte[187];
            int counter = 0;

            for (int i = 0; i < 32; i++)
            {
                // A one-character code is padded in place, so the caller's item keeps "0X"
                // afterwards: "7" becomes "07" in the model and is sent as 0x07. An empty code is
                // not padded, and Value[0] then throws IndexOutOfRangeException.
                if (eventCodes.UserActivation[i].Value.Length == 1)
                {
                    eventCodes.UserActivation[i].Value = eventCodes.UserActivation[i].Value.Insert(0, "0");
                }

                // Only the first two characters are read, as hex, so "3C" is sent as 0x3C and any
                // third character is ignored.
                char[] temp = { eventCodes.UserActivation[i].Value[0], eventCodes.UserActivation[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 32;

            for (int i = 0; i < 32; i++)
            {
                if (eventCodes.UserDeactivation[i].Value.Length == 1)
                {
                    eventCodes.UserDeactivation[i].Value = eventCodes.UserDeactivation[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.UserDeactivation[i].Value[0], eventCodes.UserDeactivation[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 32;

            for (int i = 0; i < 18; i++)
            {
                if (eventCodes.ZoneRestore[i].Value.Length == 1)
                {
                    eventCodes.ZoneRestore[i].Value = eventCodes.ZoneRestore[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.ZoneRestore[i].Value[0], eventCodes.ZoneRestore[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 18;

            for (int i = 0; i < 18; i++)
            {
                if (eventCodes.ZoneWarning[i].Value.Length == 1)
                {
                    eventCodes.ZoneWarning[i].Value = eventCodes.ZoneWarning[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.ZoneWarning[i].Value[0], eventCodes.ZoneWarning[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 18;

            for (int i = 0; i < 8; i++)
            {
                if (eventCodes.TamperOrShortCircuitClosing[i].Value.Length == 1)
                {
                    eventCodes.TamperOrShortCircuitClosing[i].Value = eventCodes.TamperOrShortCircuitClosing[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.TamperOrShortCircuitClosing[i].Value[0], eventCodes.TamperOrShortCircuitClosing[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 8;

            for (int i = 0; i < 8; i++)
            {
                if (eventCodes.TamperOrShortCircuitOpening[i].Value.Length == 1)
                {
                    eventCodes.TamperOrShortCircuitOpening[i].Value = eventCodes.TamperOrShortCircuitOpening[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.TamperOrShortCircuitOpening[i].Value[0], eventCodes.TamperOrShortCircuitOpening[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 8;

            for (int i = 0; i < 4; i++)
            {
                if (eventCodes.ProblemOrKeyboardTamperClosing[i].Value.Length == 1)
                {
                    eventCodes.ProblemOrKeyboardTamperClosing[i].Value = eventCodes.ProblemOrKeyboardTamperClosing[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.ProblemOrKeyboardTamperClosing[i].Value[0], eventCodes.ProblemOrKeyboardTamperClosing[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 4;

            for (int i = 0; i < 4; i++)
            {
                if (eventCodes.ReceiverProblemClosing[i].Value.Length == 1)
                {
                    eventCodes.ReceiverProblemClosing[i].Value = eventCodes.ReceiverProblemClosing[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.ReceiverProblemClosing[i].Value[0], eventCodes.ReceiverProblemClosing[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 4;

            // The two ElectricFence codes are not adjacent: [0] sits after ReceiverProblemClosing
            // at offset 124, and [1] after ReceiverProblemOpening at offset 133.
            var temp1 = eventCodes.ElectricFence[0];
            if (temp1.Value.Length == 1)
            {
                temp1.Value = temp1.Value.Insert(0, "0");
            }

            char[] temp2 = { temp1.Value[0], temp1.Value[1] };
            bytes[counter] = Convert.ToByte(new string(temp2), 16);
            counter++;

            for (int i = 0; i < 4; i++)
            {
                if (eventCodes.ProblemOrKeyboardTamperOpening[i].Value.Length == 1)
                {
                    eventCodes.ProblemOrKeyboardTamperOpening[i].Value = eventCodes.ProblemOrKeyboardTamperOpening[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.ProblemOrKeyboardTamperOpening[i].Value[0], eventCodes.ProblemOrKeyboardTamperOpening[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 4;

            for (int i = 0; i < 4; i++)
            {
                if (eventCodes.ReceiverProblemOpening[i].Value.Length == 1)
                {
                    eventCodes.ReceiverProblemOpening[i].Value = eventCodes.ReceiverProblemOpening[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.ReceiverProblemOpening[i].Value[0], eventCodes.ReceiverProblemOpening[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 4;

            // Second ElectricFence code at offset 133, after the opening groups that occupy 125 to
            // 132.
            var temp3 = eventCodes.ElectricFence[1];
            if (temp3.Value.Length == 1)
            {
                temp3.Value = temp3.Value.Insert(0, "0");
            }

            char[] temp4 = { temp3.Value[0], temp3.Value[1] };
            bytes[counter] = Convert.ToByte(new string(temp4), 16);
            counter++;

            for (int i = 0; i < 18; i++)
            {
                if (eventCodes.Bypass[i].Value.Length == 1)
                {
                    eventCodes.Bypass[i].Value = eventCodes.Bypass[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.Bypass[i].Value[0], eventCodes.Bypass[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            counter += 18;

            for (int i = 0; i < 35; i++)
            {
                if (eventCodes.GeneralCodes[i].Value.Length == 1)
                {
                    eventCodes.GeneralCodes[i].Value = eventCodes.GeneralCodes[i].Value.Insert(0, "0");
                }

                char[] temp = { eventCodes.GeneralCodes[i].Value[0], eventCodes.GeneralCodes[i].Value[1] };
                bytes[i + counter] = Convert.ToByte(new string(temp), 16);
            }

            // counter ends at 187, equal to the array length.
            counter += 35;

            return bytes;
        }

        /// <summary>
        /// Two 46-byte server records in a 92-byte array: four IPv4 octets, a two-byte port high
        /// byte first, then a 40-byte DNS name field. Server 1 starts at offset 0 and server 2 at
        /// offset 46.
        /// </summary>
        public byte[] WriteIpMonitoringWrapper(IpMonitoringWrapper ipMonitoring)
        {
            var bytes = new byte[92];
            int counter = 0;
            string ip1String = ipMonitoring.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1).Value;
            string[] ipValues1 = ip1String.Split('.');
            // An empty address becomes four zero octets. Otherwise the text must split into at
            // least four dot-separated decimal parts from 0 to 255, or Convert.ToByte or the index
            // throws.
            if (ip1String.Length == 0)
            {
                ipValues1 = new string[] { "0", "0", "0", "0" };
            }

            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(ipValues1[i]);
            }

            counter += 4;

            // Port 8080 (0x1F90) is sent as 0x1F, 0x90. On little-endian machines GetBytes puts
            // the low byte first, which is why index 1 is copied first. An empty port text throws
            // FormatException.
            var port1Array = BitConverter.GetBytes(Convert.ToUInt16(ipMonitoring.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_PORT).Value));
            bytes[counter] = port1Array[1];
            bytes[counter + 1] = port1Array[0];
            counter += 2;

            string dnsName1String = ipMonitoring.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_DNS_NAME).Value;
            int counter1 = counter;
            // Each char becomes one byte, so chars above U+00FF throw OverflowException. An empty
            // name leaves the field zero, and a name longer than 40 characters runs on into the
            // next record's bytes.
            foreach (char byte0 in dnsName1String)
            {
                bytes[counter1] = Convert.ToByte(byte0);
                counter1++;
            }

            // counter moves by the full field width, whatever the name length, so server 2 always
            // starts at offset 46.
            counter += 40;

            // Server 2's address, port and name are looked up in the Server2 list with the same
            // IP_MONITORING_SERVER_1 keys used for server 1.
            string ip2String = ipMonitoring.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1).Value;
            string[] ipValues2 = ip2String.Split('.');
            if (ip2String.Length == 0)
            {
                ipValues2 = new string[] { "0", "0", "0", "0" };
            }

            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(ipValues2[i]);
            }

            counter += 4;

            var port2Array = BitConverter.GetBytes(Convert.ToUInt16(ipMonitoring.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_PORT).Value));
            bytes[counter] = port2Array[1];
            bytes[counter + 1] = port2Array[0];
            counter += 2;

            string dnsName2String = ipMonitoring.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_DNS_NAME).Value;
            counter1 = counter;
            foreach (char byte0 in dnsName2String)
            {
                bytes[counter1] = Convert.ToByte(byte0);
                counter1++;
            }

            return bytes;
        }

        /// <summary>
        /// Builds a 31-byte block: IP, subnet mask, gateway, DNS 1 and DNS 2 as four decimal octets
        /// each in bytes 0 to 19, the link test period at byte 21 and DHCP enable in bit 0 of byte
        /// 30. Bytes 20 and 22 to 29 stay zero.
        /// </summary>
        public byte[] WriteEthernetWrapper(EthernetWrapper ethernet)
        {
            var bytes = new byte[31];
            int counter = 0;
            // There is no empty-value fallback here, unlike WriteIpMonitoringWrapper: every
            // address needs four dot-separated parts from 0 to 255.
            string[] ipArray = ethernet.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_IP).Value.Split('.');
            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(ipArray[i]);
            }

            counter += 4;

            string[] subnetArray = ethernet.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_SUBNET_MASK).Value.Split('.');
            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(subnetArray[i]);
            }

            counter += 4;

            string[] gatewayArray = ethernet.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_GATEWAY).Value.Split('.');
            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(gatewayArray[i]);
            }

            counter += 4;

            string[] dns1Array = ethernet.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_DNS_ADDRESS_1).Value.Split('.');
            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(dns1Array[i]);
            }

            counter += 4;

            string[] dns2Array = ethernet.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_DNS_ADDRESS_2).Value.Split('.');
            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(dns2Array[i]);
            }

            counter += 4;
            // Skips byte 20 so the link test period lands at byte 21.
            counter++;
            bytes[counter] = this.ConvertStringHex(ethernet.LinkTestPeriod);
            // Jumps nine bytes, from 21 to 30.
            counter += 9;
            // Bit 0 of byte 30 carries DHCP enable; the other seven bits stay zero.
            bytes[counter] = this.InsertBitIntoByte(bytes[counter], 0, Convert.ToBoolean(ethernet.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_DHCP_ENABLE).Value));

            return bytes;
        }

        /// <summary>
        /// Builds a 70-byte block of fixed-width character fields: login at 0 (16 bytes), password
        /// at 16 (16), APN at 32 (34) and PIN at 66 (4). counter moves by the field width whatever
        /// the text length, so short values are zero-filled. Each char becomes one byte, and chars
        /// above U+00FF throw OverflowException.
        /// </summary>
        public byte[] WriteSimCardInfo(List<Item> simCard)
        {
            var bytes = new byte[70];
            int counter = 0;
            string userString = simCard.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_LOGIN).Value;
            int counter1 = counter;
            foreach (char character in userString)
            {
                bytes[counter1] = Convert.ToByte(character);
                counter1++;
            }

            // Field widths must match the central's layout; a login longer than 16 characters runs
            // into the password field.
            counter += 16;

            string passwordString = simCard.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PASSWORD).Value;
            counter1 = counter;
            foreach (char character in passwordString)
            {
                bytes[counter1] = Convert.ToByte(character);
                counter1++;
            }

            counter += 16;

            string accessPointString = simCard.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_APN).Value;
            counter1 = counter;
            foreach (char character in accessPointString)
            {
                bytes[counter1] = Convert.ToByte(character);
                counter1++;
            }

            counter += 34;

            string pinString = simCard.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PIN).Value;
            counter1 = counter;
            foreach (char character in pinString)
            {
                bytes[counter1] = Convert.ToByte(character);
                counter1++;
            }

            counter += 4;

            return bytes;
        }

        /// <summary>
        /// Two DNS servers as four decimal octets each, in bytes 0 to 3 and 4 to 7. Each address
        /// needs four dot-separated parts.
        /// </summary>
        public byte[] WriteGprsDnsServers(List<Item> dnsServer)
        {
            var bytes = new byte[8];
            int counter = 0;
            string[] dns1Array = dnsServer.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_DNS_1).Value.Split('.');
            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(dns1Array[i]);
            }

            counter += 4;

            string[] dns2Array = dnsServer.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_DNS_2).Value.Split('.');
            for (int i = 0; i < 4; i++)
            {
                bytes[counter + i] = Convert.ToByte(dns2Array[i]);
            }

            counter += 4;
            return bytes;
        }

        /// <summary>
        /// One 10-byte slot per phone in a 50-byte array, so at most five phones fit. Only '0' is
        /// replaced here, by 'A', so '#', '*', ',' or a space make the hex parse throw
        /// FormatException. Example "0" becomes "A" plus nineteen '0' pads, sent as 0xA0 then nine
        /// 0x00; an empty number is sent as ten zero bytes.
        /// </summary>
        public byte[] WriteSmsNumbers(List<Item> phones)
        {
            var bytes = new byte[10 * 5];
            int counter = 0;
            foreach (Item phone in phones)
            {
                var temp = new byte[10];
                string temp2 = phone.Value;
                temp2 = temp2.Replace("0", "A");
                int length = temp2.Length;

                // Numbers of 20 or more characters skip padding and only their first 20 are read.
                if (temp2.Length < 20)
                {
                    for (int j = 0; j < 20 - length; j++)
                    {
                        int index = temp2.Length;

                        temp2 = temp2.Insert(index, "0");
                    }
                }

                int counter1 = 0;

                for (int j = 0; j < 20; j += 2)
                {
                    char[] hexArray = { temp2[j], temp2[j + 1] };
                    temp[counter1] = Convert.ToByte(new string(hexArray), 16);

                    counter1++;
                }

                // Copies the finished slot into place; counter advances by 10 for each phone.
                Array.Copy(temp, 0, bytes, counter, temp.Length);

                counter += 10;
            }

            return bytes;
        }

        /// <summary>
        /// Builds a 55-byte programmed activation/deactivation block: the activation-day mask,
        /// activation times, the deactivation-day mask, deactivation times, the sync interval, then
        /// two bytes per holiday. Day k's flag is bit k, so at most eight Days fit one mask byte.
        /// With eight days and ten holidays the layout is 1 + 16 + 1 + 16 + 1 + 20 = 55 bytes.
        /// </summary>
        public byte[] ReadPrgmdActvDctvWrapper(ProgrammedActvDctvWrapper pgrmdActvDactv)
        {
            byte[] bytes = new byte[55];
            int counter = 0;

            foreach (Day day in pgrmdActvDactv.Days)
            {
                string actvDays = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_ACTIVATION_DAYS).Value;
                // IndexOf gives the day's position in the list, which is its bit number; a
                // position of 8 or more makes InsertBitIntoByte throw ArgumentOutOfRangeException.
                bytes[counter] = this.InsertBitIntoByte(bytes[counter], pgrmdActvDactv.Days.IndexOf(day), Convert.ToBoolean(actvDays));
            }

            counter++;

            foreach (Day day in pgrmdActvDactv.Days)
            {
                string[] temp = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_ACTIVATION_TIME).Value.Split(':');

                // Times here are parsed as decimal, so "07:45" gives 0x07, 0x2D; the
                // WriteProgrammed*TimeAmt8000 methods use WriteBinaryCodedDecimal and send 0x07,
                // 0x45 for the same text.
                bytes[counter] = Convert.ToByte(temp[0]);
                bytes[counter + 1] = Convert.ToByte(temp[1]);

                counter += 2;
            }

            foreach (Day day in pgrmdActvDactv.Days)
            {
                string actvDays = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_DISACTIVATION_DAYS).Value;
                bytes[counter] = this.InsertBitIntoByte(bytes[counter], pgrmdActvDactv.Days.IndexOf(day), Convert.ToBoolean(actvDays));
            }

            counter++;

            foreach (Day day in pgrmdActvDactv.Days)
            {
                string[] temp = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_DISACTIVATION_TIME).Value.Split(':');

                bytes[counter] = Convert.ToByte(temp[0]);
                bytes[counter + 1] = Convert.ToByte(temp[1]);

                counter += 2;
            }

            // The sync interval is one decimal byte placed right after the deactivation times.
            bytes[counter] = Convert.ToByte(pgrmdActvDactv.SyncInterval.Value);

            counter++;

            foreach (Holiday holiday in pgrmdActvDactv.Holidays)
            {
                string dayMonth = holiday.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_HOLIDAYS_DAY_MONTH).Value;
                // A disabled holiday, or one with no day/month text, is sent as 0x00, 0x00 but
                // still takes its two bytes, so later holidays keep fixed offsets.
                if (!Convert.ToBoolean(holiday.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_ENABLE_DISABLE).Value) || string.IsNullOrEmpty(dayMonth))
                {
                    bytes[counter] = 0x00;
                    bytes[counter + 1] = 0x00;
                }
                else
                {
                    // The day and month are the first two characters of each '/'-separated part,
                    // read as hex so the digits pass through as BCD: day text "25" gives 0x25.
                    // Single-digit parts throw IndexOutOfRangeException.
                    string[] day = dayMonth.Split('/');
                    char[] dayArray = new char[2];
                    dayArray[0] = day[0][0];
                    dayArray[1] = day[0][1];
                    bytes[counter] = Convert.ToByte(new string(dayArray), 16);

                    char[] monthArray = new char[2];
                    monthArray[0] = day[1][0];
                    monthArray[1] = day[1][1];
                    bytes[counter + 1] = Convert.ToByte(new string(monthArray), 16);
                }

                counter += 2;
            }

            return bytes;
        }

        /// <summary>
        /// Splits 127 device items into three arrays returned in this order: items 0 to 46 as zones
        /// (188 bytes), 47 to 93 as repeaters (188 bytes) and 94 to 126 as sirens (132 bytes), four
        /// bytes per device. wifiDevices must hold at least 127 items.
        /// </summary>
        public List<byte[]> WriteWirelessDevicesWrapper(List<Item> wifiDevices)
        {
            var bytesZones = new byte[188];
            var bytesRepeaters = new byte[188];
            var bytesSirens = new byte[132];

            int counter = 0;
            for (int i = 0; i < 47; i++)
            {
                string temp = wifiDevices[i].Value;
                int counter1 = 0;
                for (int j = 0; j < 6; j += 2)
                {
                    // The first six characters of Value are read as three hex bytes; shorter
                    // values throw IndexOutOfRangeException. Example "A1B2C3" gives 0xA1, 0xB2,
                    // 0xC3.
                    char[] temp1 = { temp[j], temp[j + 1] };

                    bytesZones[counter1 + counter] = Convert.ToByte(new string(temp1), 16);
                    counter1++;
                }

                string temp2 = wifiDevices[i].Id;
                // The fourth byte is the device Id parsed as decimal, so Id "5" gives 0x05 after
                // the three value bytes.
                bytesZones[counter + 3] = Convert.ToByte(temp2);

                counter += 4;
            }

            counter = 0;
            for (int i = 47; i < 94; i++)
            {
                string temp = wifiDevices[i].Value;
                int counter1 = 0;
                for (int j = 0; j < 6; j += 2)
                {
                    char[] temp1 = { temp[j], temp[j + 1] };

                    bytesRepeaters[counter1 + counter] = Convert.ToByte(new string(temp1), 16);
                    counter1++;
                }

                string temp2 = wifiDevices[i].Id;
                bytesRepeaters[counter + 3] = Convert.ToByte(temp2);

                counter += 4;
            }

            counter = 0;
            for (int i = 94; i < 127; i++)
            {
                string temp = wifiDevices[i].Value;
                int counter1 = 0;
                for (int j = 0; j < 6; j += 2)
                {
                    char[] temp1 = { temp[j], temp[j + 1] };

                    bytesSirens[counter1 + counter] = Convert.ToByte(new string(temp1), 16);
                    counter1++;
                }

                string temp2 = wifiDevices[i].Id;
                bytesSirens[counter + 3] = Convert.ToByte(temp2);

                counter += 4;
            }

            // The caller receives the three arrays by position: zones at 0, repeaters at 1, sirens
            // at 2.
            List<byte[]> tempLst = new List<byte[]>();
            tempLst.Add(bytesZones);
            tempLst.Add(bytesRepeaters);
            tempLst.Add(bytesSirens);

            return tempLst;
        }

        /// <summary>
        /// Builds a 7-byte clock command: the command-type byte, then year, month, day, hour and
        /// minute, each as two characters read as hex so the decimal digits pass through as BCD;
        /// byte 6 stays 0. The date text must be day/month/four-digit year with two-digit day and
        /// month, and the time text hours:minutes with two digits each.
        /// </summary>
        public byte[] WriteClockAdjust(List<Item> timeInfo)
        {
            var temp = new byte[7];

            string hour = timeInfo.Find(x => x.Key == ItemKeys.SETUP_CLOCK_TIME).Value;
            string date = timeInfo.Find(x => x.Key == ItemKeys.SETUP_CLOCK_DATE).Value;
            int temp1 = 0;

            // Byte 0 is the command code itself, so this array is a whole command rather than just
            // a data field.
            temp[temp1] = (byte)CommandTypes.CMD_LOCAL_CLOCK_ADJUST;
            temp1++;

            // temp2[0] is the day, temp2[1] the month and temp2[2] the year, but they are written
            // in year, month, day order.
            string[] temp2 = date.Split('/');

            char[] temp3 = new char[2];
            // Characters 2 and 3 of the four-digit year are its last two digits, so a year ending
            // in 31 is sent as 0x31.
            temp3[0] = temp2[2][2];
            temp3[1] = temp2[2][3];
            temp[temp1] = Convert.ToByte(new string(temp3), 16);
            temp1++;

            temp3 = new char[2];
            temp3[0] = temp2[1][0];
            temp3[1] = temp2[1][1];
            temp[temp1] = Convert.ToByte(new string(temp3), 16);
            temp1++;

            temp3 = new char[2];
            temp3[0] = temp2[0][0];
            temp3[1] = temp2[0][1];
            temp[temp1] = Convert.ToByte(new string(temp3), 16);
            temp1++;

            // Example time "14:05" gives 0x14, 0x05 in bytes 4 and 5.
            string[] temp4 = hour.Split(':');
            temp3 = new char[2];
            temp3[0] = temp4[0][0];
            temp3[1] = temp4[0][1];
            temp[temp1] = Convert.ToByte(new string(temp3), 16);
            temp1++;

            temp3 = new char[2];
            temp3[0] = temp4[1][0];
            temp3[1] = temp4[1][1];
            // The minute goes to byte 5; temp1 is not advanced again, so byte 6 is never written.
            temp[temp1] = Convert.ToByte(new string(temp3), 16);

            return temp;
        }

        /// <summary>
        /// Encodes a PGM id either directly or as a bit, depending on the version text.
        /// </summary>
        public byte[] WriteSetPgm4To19(int id, string version)
        {
            var bytes = new byte[2];
            // The version text is parsed with the invariant culture so "1.5" reads the same under
            // any locale; non-numeric text throws FormatException. From 1.5 on, byte 0 is simply
            // the id, e.g. id 14 gives 0x0E, 0x00.
            if (Convert.ToDouble(version, CultureInfo.InvariantCulture) >= 1.5)
            {
                bytes[0] = Convert.ToByte(id);
            }
            else
            {
                // Below 1.5 the id becomes a bit: ids 4 to 11 set bit id - 4 of byte 0 (id 6 gives
                // 0x04, 0x00); ids outside 4 to 19 leave both bytes zero.
                if (id < 12 && id >= 4)
                {
                    bytes[0] = this.InsertBitIntoByte(bytes[0], id - 4, true);
                }
                else if (id >= 12 && id < 20)
                {
                    // bytes[0] is still zero on this branch, so bytes[1] receives only bit id -
                    // 12: id 14 gives 0x00, 0x04.
                    bytes[1] = this.InsertBitIntoByte(bytes[0], id - 12, true);
                }
            }

            return bytes;
        }

        /// <summary>
        /// Packs CancelledZone flags into up to 8 bytes, zone 8*i+j at bit j of byte i. Only
        /// numberOfZones/8 bytes are filled, so 48 zones leave bytes 6 and 7 at zero, and zonesList
        /// must hold at least numberOfZones entries.
        /// </summary>
        public byte[] WriteZoneCancelling(List<Zone> zonesList, int numberOfZones)
        {
            var bytes = new byte[8];

            int counter1 = 0;
            // numberOfZones above 64 would index past the 8-byte array.
            for (int i = 0; i < numberOfZones / 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (Convert.ToBoolean(zonesList[counter1 + j].CancelledZone.Value))
                    {
                        bytes[i] = this.InsertBitIntoByte(bytes[i], j, true);
                    }
                }

                counter1 += 8;
            }

            return bytes;
        }

        /// <summary>
        /// Each message takes a 16-byte ISO-8859-1 slot, zero-padded, and the slots are grouped
        /// into chunks of at most 128 bytes, eight messages each.
        /// </summary>
        public List<byte[]> WriteMessages(List<Item> messagesList, string model)
        {
            var listToReturn = new List<byte[]>();
            // remaining counts bytes still to send, so the last chunk is shorter when the count is
            // not a multiple of 8: 20 messages give 320 bytes, sent as chunks of 128, 128 and 64.
            // An empty list returns an empty list.
            int remaining = messagesList.Count * 16;
            int itemAtual = 0;
            while (remaining > 0)
            {
                // Each chunk is a multiple of 16 because remaining starts as a multiple of 16, so
                // the inner loop always ends on a slot boundary.
                int bytesToSend = remaining >= 128 ? 128 : remaining;
                remaining -= bytesToSend;
                var finalArray = new byte[bytesToSend];
                int counter = 0;

                while (counter < bytesToSend)
                {
                    var temp = new byte[16];

                    string text = messagesList[itemAtual].Value;

                    // ISO-8859-1 maps each character to one byte; characters outside it become
                    // '?'. A message longer than 16 encoded bytes throws IndexOutOfRangeException
                    // in the copy below.
                    byte[] textArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(text);

                    // Bytes past the text stay 0, padding each message to its 16-byte slot.
                    for (int i = 0; i < textArray.Length; i++)
                    {
                        temp[i] = textArray[i];
                    }

                    Array.Copy(temp, 0, finalArray, counter, temp.Length);

                    counter += 16;

                    itemAtual++;
                }

                listToReturn.Add(finalArray);
            }

            return listToReturn;
        }

        /// <summary>
        /// Writes the old messages.
        /// </summary>
        /// <returns>The old messages.</returns>
        /// <param name="messagesList">Messages list.</param>
        /// <param name="model">Model.</param>
        public List<byte[]> WriteMessagesOld(List<Item> messagesList, string model)
        {
            // Always builds full 128-byte blocks of eight consecutive messages, unlike
            // WriteMessages, which sizes its last chunk to what remains.
            var listToReturn = new List<byte[]>();

            // Each block reads messagesList[k] to messagesList[k + 7], so the list length must be
            // a multiple of eight.
            for (int k = 0; k < messagesList.Count; k += 8)
            {
                var finalArray = new byte[128];
                for (int i = 0; i < 8; i++)
                {
                    var temp = new byte[16];

                    string text = messagesList[k + i].Value;

                    byte[] textArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(text);

                    for (int j = 0; j < textArray.Length; j++)
                    {
                        temp[j] = textArray[j];
                    }

                    Array.Copy(temp, 0, finalArray, 16 * i, temp.Length);
                }

                listToReturn.Add(finalArray);
            }

            return listToReturn;
        }

        /// <summary>
        /// Returns two 12-byte arrays from items 1 and 2, in that order, each ISO-8859-1 encoded
        /// and zero-padded; a text longer than 12 encoded bytes throws IndexOutOfRangeException.
        /// </summary>
        public List<byte[]> WriteKeyboardMessages(List<Item> item)
        {
            var list = new List<byte[]>();
            var tempArray = new byte[12];
            var tempArray1 = new byte[12];

            var temp = Encoding.GetEncoding("ISO-8859-1").GetBytes(item[1].Value);
            var temp1 = Encoding.GetEncoding("ISO-8859-1").GetBytes(item[2].Value);

            for (int i = 0; i < temp.Length; i++)
            {
                tempArray[i] = temp[i];
            }

            for (int i = 0; i < temp1.Length; i++)
            {
                tempArray1[i] = temp1[i];
            }

            list.Add(tempArray);
            list.Add(tempArray1);

            return list;
        }

        /// <summary>
        /// This method insert a bit into a byte and returns the correct byte.
        /// </summary>
        /// <returns>The bit into byte.</returns>
        /// <param name="dataByte">Data byte.</param>
        /// <param name="index">Index.</param>
        /// <param name="bitToInsert">Bit to insert.</param>
        public byte InsertBitIntoByte(byte dataByte, int index, bool bitToInsert)
        {
            // Rebuilds the byte rather than masking it, so every bit other than index comes back
            // unchanged. Example: dataByte 0x05, index 1, true gives 0x07; index 0, false gives
            // 0x04. An index outside 0 to 7 throws ArgumentOutOfRangeException from the BitArray
            // indexer.
            byte dataByteOut = 0;
            // Built from a one-element byte[], so the BitArray holds exactly eight bits with index
            // 0 as the least significant bit.
            var mask = new BitArray(new[] { dataByte });
            mask[index] = bitToInsert;
            for (int n = 0; n < 8; n++)
            {
                // Convert.ToInt32(bool) gives 1 or 0, which is shifted to position n and ORed in.
                dataByteOut |= (byte)(Convert.ToInt32(mask[n]) << n);
            }

            return dataByteOut;
        }

        /// <summary>
        /// This method converts the value of an item to a byte, or zero when there is no item.
        /// </summary>
        /// <returns>The converted byte.</returns>
        /// <param name="item">Item.</param>
        public byte ConvertStringHex(Item item)
        {
            // A null item gives 0x00. Otherwise the value is parsed as decimal, so "30" gives 0x1E
            // rather than 0x30; values outside 0 to 255 throw OverflowException.
            byte hex = 0x00;
            if (item != null)
            {
                hex = Convert.ToByte(item.Value);
                return hex;
            }

            return hex;
        }

        /// <summary>
        /// Same single decimal byte as WriteSirenTime, from TIMING_SIREN_TIME.
        /// </summary>
        public byte[] WriteSirenTimeAmt8000(Timing timing, ICentralInformation central)
        {
            byte byte0 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_SIREN_TIME).Value);

            return new byte[] { byte0 };
        }

        /// <summary>
        /// For every model except the one named in the check below, returns 16 decimal bytes: eight
        /// entry stay times then eight entry delay times, each looked up by key. For that model a
        /// single byte from TIMING_ENTRY_TIME is returned instead, so callers must handle both
        /// lengths.
        /// </summary>
        public byte[] WriteEntryTimeAmt8000(Timing timing, ICentralInformation central)
        {
            byte[] result;
            // central.Model is compared exactly, so only that literal selects the one-byte form.
            if (central.Model != "ANM 24 NET")
            {
                byte byte0 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_1).Value);
                byte byte1 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_2).Value);
                byte byte2 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_3).Value);
                byte byte3 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_4).Value);
                byte byte4 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_5).Value);
                byte byte5 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_6).Value);
                byte byte6 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_7).Value);
                byte byte7 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_STAY_TIME_8).Value);
                byte byte8 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_1).Value);
                byte byte9 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_2).Value);
                byte byte10 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_3).Value);
                byte byte11 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_4).Value);
                byte byte12 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_5).Value);
                byte byte13 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_6).Value);
                byte byte14 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_7).Value);
                byte byte15 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_DELAY_TIME_8).Value);
                result = new byte[]
                {
                    byte0,
                    byte1,
                    byte2,
                    byte3,
                    byte4,
                    byte5,
                    byte6,
                    byte7,
                    byte8,
                    byte9,
                    byte10,
                    byte11,
                    byte12,
                    byte13,
                    byte14,
                    byte15
                };
            }
            else
            {
                // One-byte form; the sixteen stay and delay keys are not read on this path.
                byte byte16 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_ENTRY_TIME).Value);
                result = new byte[]
                {
                    byte16
                };
            }

            return result;
        }

        /// <summary>
        /// Same two layouts as WriteEntryTimeAmt8000, using the exit stay and delay keys: 16 bytes
        /// normally, one byte from TIMING_EXIT_TIME for the model named in the check.
        /// </summary>
        public byte[] WriteExitTimeAmt8000(Timing timing, ICentralInformation central)
        {
            byte[] result;
            // All sixteen exit keys must exist on the long path, since a missing one makes Find
            // return null and .Value throw.
            if (central.Model != "ANM 24 NET")
            {
                byte byte0 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_1).Value);
                byte byte1 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_2).Value);
                byte byte2 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_3).Value);
                byte byte3 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_4).Value);
                byte byte4 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_5).Value);
                byte byte5 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_6).Value);
                byte byte6 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_7).Value);
                byte byte7 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_STAY_TIME_8).Value);
                byte byte8 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_1).Value);
                byte byte9 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_2).Value);
                byte byte10 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_3).Value);
                byte byte11 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_4).Value);
                byte byte12 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_5).Value);
                byte byte13 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_6).Value);
                byte byte14 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_7).Value);
                byte byte15 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_DELAY_TIME_8).Value);
                result = new byte[]
                {
                    byte0,
                    byte1,
                    byte2,
                    byte3,
                    byte4,
                    byte5,
                    byte6,
                    byte7,
                    byte8,
                    byte9,
                    byte10,
                    byte11,
                    byte12,
                    byte13,
                    byte14,
                    byte15
                };
            }
            else
            {
                // One-byte exit time for the model named in the check.
                byte byte16 = Convert.ToByte(timing.Items.Find(x => x.Key == ItemKeys.TIMING_EXIT_TIME).Value);
                result = new byte[]
                {
                    byte16
                };
            }

            return result;
        }

        /// <summary>
        /// Builds four bytes: the changed user's index plus 1, then the password as hex digit pairs
        /// with '0' replaced by 'A', then zeros up to three password bytes. Example: index 4 and
        /// "1204" give 0x05, 0x12, 0xA4, 0x00.
        /// </summary>
        public byte[] WriteUsersPasswordsAmt8000(PasswordWrapper passwords)
        {
            var bytes = new byte[4];

            // Adds 1 to the index; WriteUsersPasswordsPartitionAmt8000 sends the index without it.
            bytes[0] = (byte)(passwords.indexChangedUser + 1);

            // changedUser[0] is taken by position and must be the password item.
            string temp1 = passwords.changedUser[0].Value.Replace("0", "A");
            int i = 0;
            int x = 1;

            // Reads two characters per step, so the password must have an even length of at most
            // six.
            for (i = 0; i < temp1.Length; i += 2)
            {
                char[] temp2 = { temp1[i], temp1[i + 1] };
                bytes[x] = Convert.ToByte(new string(temp2), 16);
                x++;
            }

            // i continues where the digit loop stopped, zeroing the remaining pair positions up to
            // six digits.
            for (; i < 6; i += 2)
            {
                bytes[x] = 0x00;
                x++;
            }

            return bytes;
        }

        /// <summary>
        /// Same index byte as WriteUsersPasswordsAmt8000, but the password fills at most two bytes
        /// (four digits) and the byte after it carries six flags in bits 0 to 5. Example "1234"
        /// gives 0x12, 0x34 in bytes 1 and 2 and the flags in byte 3.
        /// </summary>
        public byte[] WriteUsersPasswordsAnm24Net(PasswordWrapper passwords)
        {
            var bytes = new byte[4];

            bytes[0] = (byte)(passwords.indexChangedUser + 1);

            // Here the password is looked up by USER_INFO_PASSWORD, not taken from position 0.
            string temp1 = passwords.changedUser.Find(x => x.Key == ItemKeys.USER_INFO_PASSWORD).Value.Replace("0", "A");
            int i = 0;
            int x = 1;

            for (i = 0; i < temp1.Length; i += 2)
            {
                char[] temp2 = { temp1[i], temp1[i + 1] };
                bytes[x] = Convert.ToByte(new string(temp2), 16);
                x++;
            }

            // Zero-fills up to four digits; with a four-digit password this loop does nothing and
            // x is 3.
            for (; i < 4; i += 2)
            {
                bytes[x] = 0x00;
                x++;
            }

            // The lambdas name their parameter x1 so it stays distinct from the local int x; after
            // the loops x points to the byte just past the password.
            bytes[x] = this.InsertBitIntoByte(bytes[x], 0, Convert.ToBoolean(passwords.changedUser.Find(x1 => x1.Key == ItemKeys.USER_INFO_INTERNAL_SIREN).Value));
            bytes[x] = this.InsertBitIntoByte(bytes[x], 1, Convert.ToBoolean(passwords.changedUser.Find(x1 => x1.Key == ItemKeys.USER_INFO_PGM_1).Value));
            bytes[x] = this.InsertBitIntoByte(bytes[x], 2, Convert.ToBoolean(passwords.changedUser.Find(x1 => x1.Key == ItemKeys.USER_INFO_PGM_2).Value));
            bytes[x] = this.InsertBitIntoByte(bytes[x], 3, Convert.ToBoolean(passwords.changedUser.Find(x1 => x1.Key == ItemKeys.USER_INFO_PGM_3).Value));
            bytes[x] = this.InsertBitIntoByte(bytes[x], 4, Convert.ToBoolean(passwords.changedUser.Find(x1 => x1.Key == ItemKeys.PasswordCancelsLoadAndTelephone).Value));
            bytes[x] = this.InsertBitIntoByte(bytes[x], 5, Convert.ToBoolean(passwords.changedUser.Find(x1 => x1.Key == ItemKeys.USER_INFO_PGM_5).Value));

            return bytes;
        }

        /// <summary>
        /// Returns one 4-byte record for the master password with leading byte 0x00. For every
        /// model except the one named in the check, it adds three more records, for the Coercion,
        /// RemoteConfiguration and Installer passwords, with leading bytes 0x61, 0x62 and 0x63.
        /// Each record holds up to six digits encoded as in WriteUsersPasswordsAmt8000.
        /// </summary>
        public List<byte[]> WriteUsersDefaultPasswordsAmt8000(PasswordWrapper passwords, ICentralInformation central)
        {
            var listToReturn = new List<byte[]>();

            var bytes = new byte[4];

            // '0' becomes 'A' so zero digits are sent as nibble 0xA; the text needs an even length
            // of at most six.
            string temp1 = passwords.MasterPassword.Value.Replace("0", "A");
            int i = 0;
            bytes[0] = 0x00;
            int x = 1;

            for (i = 0; i < temp1.Length; i += 2)
            {
                char[] temp2 = { temp1[i], temp1[i + 1] };
                bytes[x] = Convert.ToByte(new string(temp2), 16);
                x++;
            }

            for (; i < 6; i += 2)
            {
                bytes[x] = 0x00;
                x++;
            }

            listToReturn.Add(bytes);

            // For the model named here only the master password record is returned.
            if (central.Model != "ANM 24 NET")
            {
                // A fresh array is allocated for each record because the list keeps references;
                // reusing bytes would make every entry show the last record's contents.
                bytes = new byte[4];

                // Leading byte for the coercion record.
                bytes[0] = 0x61;
                temp1 = passwords.Coercion.Value.Replace("0", "A");
                i = 0;
                x = 1;

                for (i = 0; i < temp1.Length; i += 2)
                {
                    char[] temp2 = { temp1[i], temp1[i + 1] };
                    bytes[x] = Convert.ToByte(new string(temp2), 16);
                    x++;
                }

                for (; i < 6; i += 2)
                {
                    bytes[x] = 0x00;
                    x++;
                }

                listToReturn.Add(bytes);

                bytes = new byte[4];

                bytes[0] = 0x62;
                temp1 = passwords.RemoteConfiguration.Value.Replace("0", "A");
                i = 0;
                x = 1;

                for (i = 0; i < temp1.Length; i += 2)
                {
                    char[] temp2 = { temp1[i], temp1[i + 1] };
                    bytes[x] = Convert.ToByte(new string(temp2), 16);
                    x++;
                }

                for (; i < 6; i += 2)
                {
                    bytes[x] = 0x00;
                    x++;
                }

                listToReturn.Add(bytes);

                bytes = new byte[4];

                bytes[0] = 0x63;
                temp1 = passwords.Installer.Value.Replace("0", "A");
                i = 0;
                x = 1;

                for (i = 0; i < temp1.Length; i += 2)
                {
                    char[] temp2 = { temp1[i], temp1[i + 1] };
                    bytes[x] = Convert.ToByte(new string(temp2), 16);
                    x++;
                }

                for (; i < 6; i += 2)
                {
                    bytes[x] = 0x00;
                    x++;
                }

                listToReturn.Add(bytes);
            }

            return listToReturn;
        }

        /// <summary>
        /// Three bytes: the raw index, then flags from changedUser items 1 to 16 in bits 0 to 7 of
        /// bytes 1 and 2. changedUser must hold at least 17 items in this order.
        /// </summary>
        public byte[] WriteUsersPasswordsPartitionAmt8000(PasswordWrapper passwords)
        {
            var bytes = new byte[3];

            // The index is sent as is, without the +1 used by the password writers.
            bytes[0] = (byte)(passwords.indexChangedUser);

            // Items 1 to 8 go to bits 0 to 7 of bytes[1].
            bytes[1] = this.InsertBitIntoByte(bytes[1], 0, Convert.ToBoolean(passwords.changedUser[1].Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 1, Convert.ToBoolean(passwords.changedUser[2].Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 2, Convert.ToBoolean(passwords.changedUser[3].Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 3, Convert.ToBoolean(passwords.changedUser[4].Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 4, Convert.ToBoolean(passwords.changedUser[5].Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 5, Convert.ToBoolean(passwords.changedUser[6].Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 6, Convert.ToBoolean(passwords.changedUser[7].Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 7, Convert.ToBoolean(passwords.changedUser[8].Value));
            // Items 9 to 16 go to bits 0 to 7 of bytes[2].
            bytes[2] = this.InsertBitIntoByte(bytes[2], 0, Convert.ToBoolean(passwords.changedUser[9].Value));
            bytes[2] = this.InsertBitIntoByte(bytes[2], 1, Convert.ToBoolean(passwords.changedUser[10].Value));
            bytes[2] = this.InsertBitIntoByte(bytes[2], 2, Convert.ToBoolean(passwords.changedUser[11].Value));
            bytes[2] = this.InsertBitIntoByte(bytes[2], 3, Convert.ToBoolean(passwords.changedUser[12].Value));
            bytes[2] = this.InsertBitIntoByte(bytes[2], 4, Convert.ToBoolean(passwords.changedUser[13].Value));
            bytes[2] = this.InsertBitIntoByte(bytes[2], 5, Convert.ToBoolean(passwords.changedUser[14].Value));
            bytes[2] = this.InsertBitIntoByte(bytes[2], 6, Convert.ToBoolean(passwords.changedUser[15].Value));
            bytes[2] = this.InsertBitIntoByte(bytes[2], 7, Convert.ToBoolean(passwords.changedUser[16].Value));

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then one bit per user from UserInfo[indexValue], packed eight users per byte
        /// from bytes[1]. User i goes to byte 1 + i/8, bit i%8, so user 9 is bit 1 of bytes[2].
        /// Thirteen bytes hold 104 users.
        /// </summary>
        public byte[] WriteUsersPasswordsGroupsAmt8000(PasswordWrapper passwords, int indexValue)
        {
            var bytes = new byte[14];

            // Leading byte 0xFF, as in the other list writers below.
            bytes[0] = 0xFF;
            int j = 1;
            int z = 0;

            for (int i = 0; i < passwords.UsersPasswords.Count; i++)
            {
                // indexValue selects the UserInfo entry by position, so every user needs the same
                // item order.
                bytes[j] = this.InsertBitIntoByte(bytes[j], z, Convert.ToBoolean(passwords.UsersPasswords[i].UserInfo[indexValue].Value));

                // After bit 7 the next user starts bit 0 of the following byte.
                if (z == 7)
                {
                    j++;
                    z = 0;
                }
                else
                {
                    z++;
                }
            }

            return bytes;
        }

        /// <summary>
        /// Two bytes: 0x00, then six flags in bytes[1]: bits 0 and 1 from RemoteAccess, bits 2, 4
        /// and 5 from General and bit 6 from PeriodicalTest. Bits 3 and 7 stay 0.
        /// </summary>
        public byte[] WriteMonitoringOptionsAmt8000(CommunicationWrapper communicationInfo)
        {
            var bytes = new byte[2];
            bytes[0] = 0x00;

            // Each key must exist in its list, since Find returns null for a missing key.
            bytes[1] = this.InsertBitIntoByte(bytes[1], 0, Convert.ToBoolean(communicationInfo.RemoteAccess.Find(x => x.Key == ItemKeys.REMOTE_ACCESS_TECHNICAL_DOWNLOAD_INT).Value) == true);
            bytes[1] = this.InsertBitIntoByte(bytes[1], 1, Convert.ToBoolean(communicationInfo.RemoteAccess.Find(x => x.Key == ItemKeys.REMOTE_ACCESS_SEQUENCED_DOWNLOAD).Value) == true);
            bytes[1] = this.InsertBitIntoByte(bytes[1], 2, Convert.ToBoolean(communicationInfo.General.Find(x => x.Key == ItemKeys.COMMUNICATOR_GENERAL_INTRUSION).Value) == true);
            bytes[1] = this.InsertBitIntoByte(bytes[1], 4, Convert.ToBoolean(communicationInfo.General.Find(x => x.Key == ItemKeys.COMMUNICATOR_GENERAL_NEW_PROGRAM_ENTRY).Value) == true);
            bytes[1] = this.InsertBitIntoByte(bytes[1], 5, Convert.ToBoolean(communicationInfo.General.Find(x => x.Key == ItemKeys.COMMUNICATOR_GENERAL_NEW_EXIT_PROGRAM).Value) == true);
            bytes[1] = this.InsertBitIntoByte(bytes[1], 6, Convert.ToBoolean(communicationInfo.PeriodicalTest.Find(x => x.Key == ItemKeys.COMMUNICATOR_PERIODICAL_TEST_ENABLE).Value) == true);

            return bytes;
        }

        /// <summary>
        /// 16 records of three bytes: the account index 0 to 15, then the code as two bytes built
        /// as in WriteAccounts ('0' to 'A', right-padded to four nibbles). An empty code still gets
        /// its index byte, followed by 0x00, 0x00. accounts must hold at least 16 items.
        /// </summary>
        public byte[] WriteAccountsAmt8000(List<Item> accounts)
        {
            var temp = new byte[48];

            int k = 0;
            int j = 16;

            for (int i = 0; i < j; i++)
            {
                // k++ moves past the index byte, so the code bytes start at k and k += 2 below
                // skips past them.
                temp[k++] = (byte)(i);
                // Example: account 2 with "12" gives 0x02, 0x12, 0x00.
                string temp1 = accounts[i].Value;
                if (temp1 != "")
                {
                    temp1 = temp1.Replace("0", "A");
                    int length = temp1.Length;
                    for (int j1 = 0; j1 < 4 - length; j1++)
                    {
                        int index = temp1.Length;

                        temp1 = temp1.Insert(index, "0");
                    }

                    int counter = 0;
                    for (int j1 = 0; j1 < 4; j1 += 2)
                    {
                        char[] temp2 = { temp1[j1], temp1[j1 + 1] };

                        temp[counter + k] = Convert.ToByte(new string(temp2), 16);
                        counter++;
                    }
                }

                k += 2;
            }

            return temp;
        }

        /// <summary>
        /// Sends a leading byte, then an operation-mode byte and an activation-event byte per PGM,
        /// so the length is 2 * count + 1; an empty wrapper gives just { 0xFF }.
        /// </summary>
        public byte[] WritePgmOperationModeAmt8000(PgmWrapper pgmInfo)
        {
            var temp = new byte[(pgmInfo.PGMs.Count * 2) + 1];

            temp[0] = 0xFF;

            // The leading byte is 0x00 when the wrapper holds exactly one PGM and 0xFF otherwise.
            if (pgmInfo.PGMs.Count == 1)
            {
                temp[0] = 0x00;
            }

            int j = 1;

            for (int i = 0; i < pgmInfo.PGMs.Count; i++)
            {
                temp[j++] = Convert.ToByte(pgmInfo.PGMs[i].OperationMode.Value);
                temp[j++] = Convert.ToByte(pgmInfo.PGMs[i].ActivationEvent.Value);
            }

            return temp;
        }

        /// <summary>
        /// Same leading-byte rule as WritePgmOperationModeAmt8000, followed by one decimal time
        /// byte per PGM.
        /// </summary>
        public byte[] WritePgmTimeAmt8000(PgmWrapper pgmInfo)
        {
            var temp = new byte[pgmInfo.PGMs.Count + 1];

            temp[0] = 0xFF;

            if (pgmInfo.PGMs.Count == 1)
            {
                temp[0] = 0x00;
            }

            int j = 1;

            for (int i = 0; i < pgmInfo.PGMs.Count; i++)
            {
                temp[j++] = Convert.ToByte(pgmInfo.PGMs[i].Time.Value);
            }

            return temp;
        }

        /// <summary>
        /// Fixed 17 bytes: 0xFF and one decimal partition byte per PGM. Fewer than 16 PGMs leave
        /// the tail zero; more than 16 run past the array.
        /// </summary>
        public byte[] WritePgmPartitionAmt8000(PgmWrapper pgmInfo)
        {
            var temp = new byte[17];

            temp[0] = 0xFF;

            int j = 1;

            for (int i = 0; i < pgmInfo.PGMs.Count; i++)
            {
                temp[j++] = Convert.ToByte(pgmInfo.PGMs[i].Partition.Value);
            }

            return temp;
        }

        /// <summary>
        /// Ten bytes: 0x00, server 1's four octets, 0x01, server 2's four octets. There is no
        /// empty-value fallback: each address text needs four dot-separated decimal parts.
        /// </summary>
        public byte[] WriteIpAddressAmt8000(IpMonitoringWrapper ipMonitoringInfo)
        {
            var bytes = new byte[10];
            int index = 1;
            var ip1String = ipMonitoringInfo.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1).Value.Split('.');

            bytes[0] = 0x00;
            for (int i = 0; i < 4; i++)
            {
                bytes[i + index] = Convert.ToByte(ip1String[i]);
            }

            index += 4;
            // 0x01 marks server 2's octets, as 0x00 marked server 1's at byte 0.
            bytes[index++] = 0x01;

            // Server 2 is looked up in Server2 with the same IP_MONITORING_SERVER_1 key.
            var ip2String = ipMonitoringInfo.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1).Value.Split('.');

            for (int i = 0; i < 4; i++)
            {
                bytes[(i + index)] = Convert.ToByte(ip2String[i]);
            }

            index += 4;
            return bytes;
        }

        /// <summary>
        /// Six bytes: 0x00 and server 1's port, then 0x01 and server 2's port, each high byte
        /// first; port 9000 (0x2328) is sent as 0x23, 0x28.
        /// </summary>
        public byte[] WritePortNumberAmt8000(IpMonitoringWrapper ipMonitoringInfo)
        {
            int index = 0;
            var bytes = new byte[6];
            // The index 1 then 0 order below relies on GetBytes giving the low byte first on
            // little-endian machines.
            var port1Array = BitConverter.GetBytes(Convert.ToUInt16(ipMonitoringInfo.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_PORT).Value));
            var port2Array = BitConverter.GetBytes(Convert.ToUInt16(ipMonitoringInfo.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_PORT).Value));

            bytes[index++] = 0x00;
            bytes[index++] = port1Array[1];
            bytes[index++] = port1Array[0];
            bytes[index++] = 0x01;
            bytes[index++] = port2Array[1];
            bytes[index++] = port2Array[0];

            return bytes;
        }

        /// <summary>
        /// 82 bytes: 0x00, server 1's 40-byte name field, 0x01, server 2's 40-byte name field. Each
        /// char becomes one byte; names shorter than 40 leave zeros.
        /// </summary>
        public byte[] WriteDnsAddressAmt8000(IpMonitoringWrapper ipMonitoringInfo)
        {
            int index = 0;
            var bytes = new byte[82];
            bytes[index++] = 0x00;
            var dnsName0String = ipMonitoringInfo.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_DNS_NAME).Value;
            int index1 = index;
            foreach (char byte0 in dnsName0String)
            {
                bytes[index1++] = Convert.ToByte(byte0);
            }

            // index advances by the full field width, so server 2's marker is always at byte 41.
            index += 40;
            bytes[index++] = 0x01;
            index1 = index;
            var dnsName1String = ipMonitoringInfo.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_SERVER_1_DNS_NAME).Value;
            foreach (char byte0 in dnsName1String)
            {
                bytes[index1++] = Convert.ToByte(byte0);
            }

            index += 40;

            return bytes;
        }

        /// <summary>
        /// Overload chosen by parameter type: bits 0 and 1 take IP_MONITORING_TEST_SERVER from
        /// servers 1 and 2, bits 2 and 3 take IP_MONITORING_BROADBAND; bits 4 to 7 stay 0.
        /// </summary>
        public byte[] WriteMonitoringOptionsAmt8000(IpMonitoringWrapper ipMonitoringInfo)
        {
            var bytes = new byte[2];
            bytes[0] = 0x00;

            bytes[1] = this.InsertBitIntoByte(bytes[1], 0, Convert.ToBoolean(ipMonitoringInfo.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_TEST_SERVER).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 1, Convert.ToBoolean(ipMonitoringInfo.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_TEST_SERVER).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 2, Convert.ToBoolean(ipMonitoringInfo.Server1.Find(x => x.Key == ItemKeys.IP_MONITORING_BROADBAND).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 3, Convert.ToBoolean(ipMonitoringInfo.Server2.Find(x => x.Key == ItemKeys.IP_MONITORING_BROADBAND).Value));

            return bytes;
        }

        /// <summary>
        /// 0x00 then the four octets from ETHERNET_CONFIGURATION_IP; the subnet mask and gateway
        /// writers below use the same five-byte pattern.
        /// </summary>
        public byte[] WriteEthernetIpAddressAmt8000(EthernetWrapper ethernetInfo)
        {
                var bytes = new byte[5];
                int index = 1;
            var ipString = ethernetInfo.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_IP).Value.Split('.');

            bytes[0] = 0x00;

            for (int i = 0; i < 4; i++)
            {
                bytes[index + i] = Convert.ToByte(ipString[i]);
            }

            return bytes;
        }

        /// <summary>
        /// 0x00 then the four subnet-mask octets; the text needs four dot-separated parts.
        /// </summary>
        public byte[] WriteEthernetSubnetMaskAmt8000(EthernetWrapper ethernetInfo)
        {
                var bytes = new byte[5];
                int index = 1;
            var ipString = ethernetInfo.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_SUBNET_MASK).Value.Split('.');

            bytes[0] = 0x00;

            for (int i = 0; i < 4; i++)
            {
                bytes[index + i] = Convert.ToByte(ipString[i]);
            }

            return bytes;
        }

        /// <summary>
        /// 0x00 then the four gateway octets.
        /// </summary>
        public byte[] WriteEthernetGatewayAmt8000(EthernetWrapper ethernetInfo)
        {
                var bytes = new byte[5];
                int index = 1;
            var ipString = ethernetInfo.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_GATEWAY).Value.Split('.');

            bytes[0] = 0x00;

            for (int i = 0; i < 4; i++)
            {
                bytes[index + i] = Convert.ToByte(ipString[i]);
            }

            return bytes;
        }

        /// <summary>
        /// Ten bytes: 0x00 and DNS 1's octets, then 0x01 and DNS 2's octets.
        /// </summary>
        public byte[] WriteEthernetDnsServersAmt8000(EthernetWrapper ethernetInfo)
        {
            var bytes = new byte[10];
            int index = 1;
            var dns1String = ethernetInfo.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_DNS_ADDRESS_1).Value.Split('.');

            bytes[0] = 0x00;

            for (int i = 0; i < 4; i++)
            {
                bytes[index++] = Convert.ToByte(dns1String[i]);
            }

            // 0x01 precedes the second server, the same marker pattern as WriteIpAddressAmt8000.
            bytes[index++] = 0x01;

            var dns2String = ethernetInfo.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_DNS_ADDRESS_2).Value.Split('.');

            for (int i = 0; i < 4; i++)
            {
                bytes[index++] = Convert.ToByte(dns2String[i]);
            }

            return bytes;
        }

        /// <summary>
        /// ConvertStringHex returns 0 for a null LinkTestPeriod, so a missing item is sent as 0x00,
        /// 0x00.
        /// </summary>
        public byte[] WriteEthernetKeepAliveAmt8000(EthernetWrapper ethernetInfo)
        {
            return new byte[] { 0x00, this.ConvertStringHex(ethernetInfo.LinkTestPeriod) };
        }

        /// <summary>
        /// 0x00, then DHCP enable in bit 0 of bytes[1]; the other bits stay 0.
        /// </summary>
        public byte[] WriteEthernetOptionsAmt8000(EthernetWrapper ethernetInfo)
        {
            var bytes = new byte[2];
            bytes[0] = 0x00;

            bytes[1] = this.InsertBitIntoByte(bytes[1], 0, Convert.ToBoolean(ethernetInfo.IpConfigurations.Find(x => x.Key == ItemKeys.ETHERNET_CONFIGURATION_DHCP_ENABLE).Value));

            return bytes;
        }

        /// <summary>
        /// Sends 0x00, then the SSID in a fixed 32-byte field, zero-padded. An SSID of more than 32
        /// encoded bytes does not fit the 33-byte array.
        /// </summary>
        public byte[] WriteWifiSsidAmt8000(EthernetWrapper ethernetInfo)
        {
            var bytes = new byte[33];
            int index = 1;
            string ssidString = ethernetInfo.WifiConfiguration.Find(x => x.Key == ItemKeys.WIFI_CONFIGURATION_SSID).Value;

            bytes[0] = 0x00;
            // ISO-8859-1 gives one byte per character; characters outside it are sent as '?'.
            byte[] ssidArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(ssidString);
            int counter;
            for (counter = 0; counter < ssidArray.Length; counter++)
            {
                bytes[index++] = ssidArray[counter];
            }

            // counter continues from the text length, so the padding stops exactly at 32 field
            // bytes.
            for (; counter < 32; counter++)
            {
                bytes[index++] = 0x00;
            }

            return bytes;
        }

        /// <summary>
        /// Same pattern as WriteWifiSsidAmt8000 with a 64-byte field: 0x00, then the password, then
        /// zeros up to 64 bytes.
        /// </summary>
        public byte[] WriteWifiPasswordAmt8000(EthernetWrapper ethernetInfo)
        {
            var bytes = new byte[65];
            int index = 1;
            string passwordString = ethernetInfo.WifiConfiguration.Find(x => x.Key == ItemKeys.WIFI_CONFIGURATION_PASSWORD).Value;

            bytes[0] = 0x00;
            byte[] passwordArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(passwordString);
            int counter;
            for (counter = 0; counter < passwordArray.Length; counter++)
            {
                bytes[index++] = passwordArray[counter];
            }

            for (; counter < 64; counter++)
            {
                bytes[index++] = 0x00;
            }

            return bytes;
        }

        /// <summary>
        /// 0x00, then the security type as one decimal byte.
        /// </summary>
        public byte[] WriteWifiSecurityTypeAmt8000(EthernetWrapper ethernetInfo)
        {
            return new byte[] { 0x00, Convert.ToByte(ethernetInfo.WifiConfiguration.Find(x => x.Key == ItemKeys.WIFI_CONFIGURATION_SECURITY_TYPE).Value) };
        }

        /// <summary>
        /// Sends 0xFF, then two 16-byte login fields: SIM 1 at bytes 1 to 16 and SIM 2 at 17 to 32.
        /// Each char becomes one byte; short values are zero-filled.
        /// </summary>
        public byte[] WriteGprsUserLoginAmt8000(GprsWrapper gprsInfo)
        {
            var bytes = new byte[33];
            int index = 1;
            string accessPointSimCard1String = gprsInfo.SimCard1.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_LOGIN).Value;

            bytes[0] = 0xFF;
            int counter1 = index;
            foreach (char character in accessPointSimCard1String)
            {
                bytes[counter1++] = Convert.ToByte(character);
            }

            // index moves by the full field width, whatever the login length.
            index += 16;

            string accessPointSimCard2String = gprsInfo.SimCard2.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_LOGIN).Value;
            counter1 = index;
            foreach (char character in accessPointSimCard2String)
            {
                bytes[counter1++] = Convert.ToByte(character);
            }

            index += 16;

            return bytes;
        }

        /// <summary>
        /// Same layout as WriteGprsUserLoginAmt8000, for the two SIM passwords.
        /// </summary>
        public byte[] WriteGprsPasswordAmt8000(GprsWrapper gprsInfo)
        {
            var bytes = new byte[33];
            int index = 1;
            string passwordSimCard1String = gprsInfo.SimCard1.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PASSWORD).Value;

            bytes[0] = 0xFF;
            int counter1 = index;
            foreach (char character in passwordSimCard1String)
            {
                bytes[counter1++] = Convert.ToByte(character);
            }

            index += 16;

            string passwordSimCard2String = gprsInfo.SimCard2.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PASSWORD).Value;
            counter1 = index;
            foreach (char character in passwordSimCard2String)
            {
                bytes[counter1++] = Convert.ToByte(character);
            }

            index += 16;

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then two 34-byte APN fields: SIM 1 at bytes 1 to 34 and SIM 2 at 35 to 68.
        /// </summary>
        public byte[] WriteGprsApnAmt8000(GprsWrapper gprsInfo)
        {
            var bytes = new byte[69];
            int index = 1;
            string accessPointSimCard1String = gprsInfo.SimCard1.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_APN).Value;

            bytes[0] = 0xFF;
            int counter1 = index;
            foreach (char character in accessPointSimCard1String)
            {
                bytes[counter1++] = Convert.ToByte(character);
            }

            // Fixed 34-byte stride, so SIM 2's APN always starts at byte 35.
            index += 34;

            string accessPointSimCard2String = gprsInfo.SimCard2.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_APN).Value;
            counter1 = index;
            foreach (char character in accessPointSimCard2String)
            {
                bytes[counter1++] = Convert.ToByte(character);
            }

            index += 34;

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then two 4-byte PIN fields: SIM 1 at bytes 1 to 4 and SIM 2 at 5 to 8.
        /// </summary>
        public byte[] WriteGprsPinAmt8000(GprsWrapper gprsInfo)
        {
            var bytes = new byte[9];
            int index = 1;
            string pinSimCard1String = gprsInfo.SimCard1.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PIN).Value;

            bytes[0] = 0xFF;
            int counter1 = index;
            // An empty PIN leaves its four bytes zero.
            if (pinSimCard1String.Length > 0)
            {
                foreach (char character in pinSimCard1String)
                {
                    bytes[counter1++] = Convert.ToByte(character);
                }
            }

            index += 4;

            string pinSimCard2String = gprsInfo.SimCard2.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_SIM_CARD_PIN).Value;
            counter1 = index;
            if (pinSimCard2String.Length > 0)
            {
                foreach (char character in pinSimCard2String)
                {
                    bytes[counter1++] = Convert.ToByte(character);
                }
            }

            index += 4;

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then DNS 1 and DNS 2 as four decimal octets each.
        /// </summary>
        public byte[] WriteGprsDnsServersAmt8000(GprsWrapper gprsInfo)
        {
            var bytes = new byte[9];
            int index = 1;
            var dns1String = gprsInfo.DnsServer.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_DNS_1).Value.Split('.');

            bytes[0] = 0xFF;

            for (int i = 0; i < 4; i++)
            {
                bytes[index + i] = Convert.ToByte(dns1String[i]);
            }

            index += 4;

            var dns2String = gprsInfo.DnsServer.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_DNS_2).Value.Split('.');

            for (int i = 0; i < 4; i++)
            {
                bytes[index + i] = Convert.ToByte(dns2String[i]);
            }

            index += 4;

            return bytes;
        }

        /// <summary>
        /// 0x00, then the GPRS link test period; a null item is sent as 0.
        /// </summary>
        public byte[] WriteGprsKeepAliveAmt8000(GprsWrapper gprsInfo)
        {
            return new byte[] { 0x00, this.ConvertStringHex(gprsInfo.GprsLinkTestPeriod) };
        }

        /// <summary>
        /// 0x00, then the time between reconnections, parsed as decimal by ConvertStringHex.
        /// </summary>
        public byte[] WriteGprsReconnectionTimeAmt8000(GprsWrapper gprsInfo)
        {
            return new byte[] { 0x00, this.ConvertStringHex(gprsInfo.TimeBetweenReconnections) };
        }

        /// <summary>
        /// Starts from dataRead[9], a byte read from the central, so bits 4 to 7 keep their read
        /// values and only bits 0 to 3 change. dataRead must have at least ten bytes.
        /// </summary>
        public byte[] WriteGprsOptionsAmt8000(GprsWrapper gprsInfo, byte[] dataRead)
        {
            var bytes = new byte[2];

            bytes[0] = 0x00;
            // WriteSmartphoneOptionsAmt8000 sets bit 4 of this same byte position.
            bytes[1] = dataRead[9];

            // Example: dataRead[9] = 0x10 with only SIM 1 enabled gives 0x11.
            bytes[1] = this.InsertBitIntoByte(bytes[1], 0, Convert.ToBoolean(gprsInfo.SimCard1.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_ENABLE).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 1, Convert.ToBoolean(gprsInfo.SimCard2.Find(x => x.Key == ItemKeys.GPRS_CONFIGURATION_ENABLE).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 2, Convert.ToBoolean(gprsInfo.SMS.Find(x => x.Key == ItemKeys.SMS_CONFIGURATION_ACTIVATE_SMS).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 3, Convert.ToBoolean(gprsInfo.SMS.Find(x => x.Key == ItemKeys.SMS_CONFIGURATION_ACTIVATE_EVENTS).Value));

            return bytes;
        }

        /// <summary>
        /// 0x00, then four SMS event flags in bits 0 to 3 of bytes[1]; the other bits stay 0.
        /// </summary>
        public byte[] WriteGprsSmsEventsAmt8000(GprsWrapper gprsInfo)
        {
            var bytes = new byte[2];

            bytes[0] = 0x00;
            bytes[1] = this.InsertBitIntoByte(bytes[1], 0, Convert.ToBoolean(gprsInfo.SmsEvents.Find(x => x.Key == ItemKeys.SMS_CONFIGURATION_ACTIVATE_SSL).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 1, Convert.ToBoolean(gprsInfo.SmsEvents.Find(x => x.Key == ItemKeys.SMS_CONFIGURATION_ACTIVATE_SUPERVISION).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 2, Convert.ToBoolean(gprsInfo.SmsEvents.Find(x => x.Key == ItemKeys.SMS_CONFIGURATION_ACTIVATE_AUTO_TEST).Value));
            bytes[1] = this.InsertBitIntoByte(bytes[1], 3, Convert.ToBoolean(gprsInfo.SmsEvents.Find(x => x.Key == ItemKeys.SMS_CONFIGURATION_ACTIVATE_MONITORING).Value));

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then one 10-byte slot of 20 hex nibbles per number; five numbers fill the 51
        /// bytes, and a sixth would run past the array.
        /// </summary>
        public byte[] WriteGprsSmsPhoneNumbersAmt8000(GprsWrapper gprsInfo)
        {
            var bytes = new byte[51];

            bytes[0] = 0xFF;

            int j = 1;
            foreach (Item item in gprsInfo.SmsPhoneNumbers)
            {
                var bytes1 = new byte[10];

                string stringValue = item.Value;
                // '0' to A, space to D, '*' to E and '#' to F; a ',' is not mapped here, unlike
                // WritePhoneNumbers, and makes the hex parse throw FormatException.
                stringValue = stringValue.Replace("0", "A");
                stringValue = stringValue.Replace(" ", "D");
                stringValue = stringValue.Replace("*", "E");
                stringValue = stringValue.Replace("#", "F");
                int length = stringValue.Length;

                // Right-pads to 20 nibbles; longer text keeps only its first 20 characters.
                if (stringValue.Length < 20)
                {
                    for (int i = 0; i < 20 - length; i++)
                    {
                        int index = stringValue.Length;

                        stringValue = stringValue.Insert(index, "0");
                    }
                }

                int counter = 0;

                for (int i = 0; i < 20; i += 2)
                {
                    char[] hexArray = { stringValue[i], stringValue[i + 1] };
                    bytes1[counter] = Convert.ToByte(new string(hexArray), 16);

                    counter++;
                }

                // Slots start at byte 1 after the header, at offset 1 + 10*n.
                Array.Copy(bytes1, 0, bytes, j, bytes1.Length);

                j += 10;
            }

            return bytes;
        }

        /// <summary>
        /// Read-modify-write of the same byte as WriteGprsOptionsAmt8000: only bit 4 is set from
        /// the Smartphone value, and the other bits keep dataRead[9]'s values.
        /// </summary>
        public byte[] WriteSmartphoneOptionsAmt8000(CommunicationWrapper communicationInfo, byte[] dataRead)
        {
            var bytes = new byte[2];

            bytes[0] = 0x00;
            // dataRead must have at least ten bytes.
            bytes[1] = dataRead[9];

            bytes[1] = this.InsertBitIntoByte(bytes[1], 4, Convert.ToBoolean(communicationInfo.Smartphone.Value));

            return bytes;
        }

        /// <summary>
        /// 0x00, then one byte with day k's activation flag at bit k; more than eight days makes
        /// InsertBitIntoByte throw.
        /// </summary>
        public byte[] WriteProgrammedActvDaysAmt8000(ProgrammedActvDctvWrapper prgmdInfo)
        {
            var bytes = new byte[2];

            bytes[0] = 0x00;

            foreach (Day day in prgmdInfo.Days)
            {
                string actvDays = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_ACTIVATION_DAYS).Value;
                // IndexOf gives the day's list position, which is its bit number.
                bytes[1] = this.InsertBitIntoByte(bytes[1], prgmdInfo.Days.IndexOf(day), Convert.ToBoolean(actvDays));
            }

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then two BCD bytes per day from "HH:MM" text, so "07:45" gives 0x07, 0x45.
        /// Eight days fill the 17 bytes.
        /// </summary>
        public byte[] WriteProgrammedActvTimeAmt8000(ProgrammedActvDctvWrapper prgmdInfo)
        {
            var bytes = new byte[17];

            bytes[0] = 0xFF;
            int j = 1;
            foreach (Day day in prgmdInfo.Days)
            {
                string[] temp = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_ACTIVATION_TIME).Value.Split(':');

                // WriteBinaryCodedDecimal reads the digits as hex, which is what makes the result
                // BCD.
                bytes[j] = this.WriteBinaryCodedDecimal(temp[0]);
                bytes[j + 1] = this.WriteBinaryCodedDecimal(temp[1]);
                j += 2;
            }

            return bytes;
        }

        /// <summary>
        /// Same layout as WriteProgrammedActvDaysAmt8000, using the deactivation-day flags.
        /// </summary>
        public byte[] WriteProgrammedDctvDaysAmt8000(ProgrammedActvDctvWrapper prgmdInfo)
        {
            var bytes = new byte[2];

            bytes[0] = 0x00;

            foreach (Day day in prgmdInfo.Days)
            {
                string actvDays = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_DISACTIVATION_DAYS).Value;
                bytes[1] = this.InsertBitIntoByte(bytes[1], prgmdInfo.Days.IndexOf(day), Convert.ToBoolean(actvDays));
            }

            return bytes;
        }

        /// <summary>
        /// Same layout as WriteProgrammedActvTimeAmt8000, using the deactivation times.
        /// </summary>
        public byte[] WriteProgrammedDctvTimeAmt8000(ProgrammedActvDctvWrapper prgmdInfo)
        {
            var bytes = new byte[17];

            bytes[0] = 0xFF;
            int j = 1;
            foreach (Day day in prgmdInfo.Days)
            {
                string[] temp = day.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_DISACTIVATION_TIME).Value.Split(':');

                bytes[j] = this.WriteBinaryCodedDecimal(temp[0]);
                bytes[j + 1] = this.WriteBinaryCodedDecimal(temp[1]);
                j += 2;
            }

            return bytes;
        }

        /// <summary>
        /// 0x00, then the sync interval as one decimal byte.
        /// </summary>
        public byte[] WriteSyncTimeAmt8000(ProgrammedActvDctvWrapper prgmdInfo)
        {
            return new byte[] { 0x00, Convert.ToByte(prgmdInfo.SyncInterval.Value) };
        }

        /// <summary>
        /// Sends 0xFF, then two bytes per holiday; ten holidays fill 21 bytes. A disabled or
        /// undated holiday is sent as zeros but keeps its slot.
        /// </summary>
        public byte[] WriteHolydaysAmt8000(ProgrammedActvDctvWrapper prgmdInfo)
        {
            var bytes = new byte[21];

            bytes[0] = 0xFF;
            int j = 1;
            foreach (Holiday holiday in prgmdInfo.Holidays)
            {
                string dayMonth = holiday.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_HOLIDAYS_DAY_MONTH).Value;
                // A holiday is skipped when the enable flag reads false or the day/month text is
                // null or empty.
                if (!Convert.ToBoolean(holiday.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_ENABLE_DISABLE).Value) || string.IsNullOrEmpty(dayMonth))
                {
                    bytes[j] = 0x00;
                    bytes[j + 1] = 0x00;
                }
                else
                {
                    string[] day = dayMonth.Split('/');
                    char[] dayArray = new char[2];
                    dayArray[0] = day[0][0];
                    dayArray[1] = day[0][1];
                    bytes[j] = Convert.ToByte(new string(dayArray), 16);

                    char[] monthArray = new char[2];
                    monthArray[0] = day[1][0];
                    monthArray[1] = day[1][1];
                    bytes[j + 1] = Convert.ToByte(new string(monthArray), 16);
                }

                j += 2;
            }

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then 100 codes of two bytes each. Each code has '0' replaced by 'A' and is
        /// left-padded with '0' to four characters, and that text is written back into the item
        /// before its four characters are read as two hex bytes. Example "3401" becomes "34A1",
        /// sent as 0x34, 0xA1; "12" becomes "0012", sent as 0x00, 0x12.
        /// </summary>
        public byte[] WriteSystemArmAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[201];
            int index = 0;

            bytes[index++] = 0xFF;

            for (int i = 0; i < 100; i++)
            {
                // The replacement comes before the padding, so pad zeros stay 0 while real zero
                // digits become A. Codes longer than four characters send only their first four.
                eventCodesInfo.UserActivation[i].Value = eventCodesInfo.UserActivation[i].Value.Replace("0", "A").PadLeft(4, '0');
                // ToString on the first char turns the + into string concatenation; adding two
                // chars directly would give their numeric sum.
                string firstByte = eventCodesInfo.UserActivation[i].Value[0].ToString() + eventCodesInfo.UserActivation[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);
                // Here the second operand is the string, which again makes + concatenate.
                string secondByte = eventCodesInfo.UserActivation[i].Value[2] + eventCodesInfo.UserActivation[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// Same encoding as WriteSystemArmAmt8000, applied to the 100 UserDeactivation codes, with
        /// the padded text written back into the items.
        /// </summary>
        public byte[] WriteSystemDisarmAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[201];
            int index = 0;

            bytes[index++] = 0xFF;
            for (int i = 0; i < 100; i++)
            {
                eventCodesInfo.UserDeactivation[i].Value = eventCodesInfo.UserDeactivation[i].Value.Replace("0", "A").PadLeft(4, '0');
                string firstByte = eventCodesInfo.UserDeactivation[i].Value[0].ToString() + eventCodesInfo.UserDeactivation[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);

                string secondByte = eventCodesInfo.UserDeactivation[i].Value[2] + eventCodesInfo.UserDeactivation[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// 0xFF, then 64 ZoneRestore codes, two bytes each, encoded and written back as in
        /// WriteSystemArmAmt8000.
        /// </summary>
        public byte[] WriteZonesRestorationAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[129];
            int index = 0;

            bytes[index++] = 0xFF;

            for (int i = 0; i < 64; i++)
            {
                eventCodesInfo.ZoneRestore[i].Value = eventCodesInfo.ZoneRestore[i].Value.Replace("0", "A").PadLeft(4, '0');
                string firstByte = eventCodesInfo.ZoneRestore[i].Value[0].ToString() + eventCodesInfo.ZoneRestore[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);

                string secondByte = eventCodesInfo.ZoneRestore[i].Value[2] + eventCodesInfo.ZoneRestore[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// 0xFF, then 64 ZoneWarning codes, two bytes each.
        /// </summary>
        public byte[] WriteZonesAlarmAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[129];
            int index = 0;

            bytes[index++] = 0xFF;

            for (int i = 0; i < 64; i++)
            {
                eventCodesInfo.ZoneWarning[i].Value = eventCodesInfo.ZoneWarning[i].Value.Replace("0", "A").PadLeft(4, '0');
                string firstByte = eventCodesInfo.ZoneWarning[i].Value[0].ToString() + eventCodesInfo.ZoneWarning[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);

                string secondByte = eventCodesInfo.ZoneWarning[i].Value[2] + eventCodesInfo.ZoneWarning[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// 0xFF, then 64 TamperOrShortCircuitClosing codes, two bytes each.
        /// </summary>
        public byte[] WriteZonesTamperRestorationAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[129];
            int index = 0;

            bytes[index++] = 0xFF;

            for (int i = 0; i < 64; i++)
            {
                eventCodesInfo.TamperOrShortCircuitClosing[i].Value = eventCodesInfo.TamperOrShortCircuitClosing[i].Value.Replace("0", "A").PadLeft(4, '0');
                string firstByte = eventCodesInfo.TamperOrShortCircuitClosing[i].Value[0].ToString() + eventCodesInfo.TamperOrShortCircuitClosing[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);

                string secondByte = eventCodesInfo.TamperOrShortCircuitClosing[i].Value[2] + eventCodesInfo.TamperOrShortCircuitClosing[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// 0xFF, then 64 TamperOrShortCircuitOpening codes, two bytes each.
        /// </summary>
        public byte[] WriteZonesTamperAlarmAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[129];
            int index = 0;

            bytes[index++] = 0xFF;

            for (int i = 0; i < 64; i++)
            {
                eventCodesInfo.TamperOrShortCircuitOpening[i].Value = eventCodesInfo.TamperOrShortCircuitOpening[i].Value.Replace("0", "A").PadLeft(4, '0');
                string firstByte = eventCodesInfo.TamperOrShortCircuitOpening[i].Value[0].ToString() + eventCodesInfo.TamperOrShortCircuitOpening[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);

                string secondByte = eventCodesInfo.TamperOrShortCircuitOpening[i].Value[2] + eventCodesInfo.TamperOrShortCircuitOpening[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// 0xFF, then 25 SystemOpening codes, two bytes each, 51 bytes in all.
        /// </summary>
        public byte[] WriteSystemOpeningAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[51];
            int index = 0;

            bytes[index++] = 0xFF;

            for (int i = 0; i < 25; i++)
            {
                eventCodesInfo.SystemOpening[i].Value = eventCodesInfo.SystemOpening[i].Value.Replace("0", "A").PadLeft(4, '0');
                string firstByte = eventCodesInfo.SystemOpening[i].Value[0].ToString() + eventCodesInfo.SystemOpening[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);

                string secondByte = eventCodesInfo.SystemOpening[i].Value[2] + eventCodesInfo.SystemOpening[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// No header byte: 14 records of three bytes, each record its Id minus 1 as the index,
        /// followed by the padded code as two hex bytes.
        /// </summary>
        public byte[] WriteSystemRestorationAmt8000(EventCodesWrapper eventCodesInfo)
        {
            var bytes = new byte[42];
            int index = 0;
            for (int i = 0; i < 14; i++)
            {
                // Int32.Parse throws FormatException for an Id that is not a number; Id "1" is
                // sent as index 0.
                int idValue = Int32.Parse(eventCodesInfo.SystemRestoration[i].Id) - 1;
                bytes[index++] = (byte)(idValue);
                eventCodesInfo.SystemRestoration[i].Value = eventCodesInfo.SystemRestoration[i].Value.Replace("0", "A").PadLeft(4, '0');
                string firstByte = eventCodesInfo.SystemRestoration[i].Value[0].ToString() + eventCodesInfo.SystemRestoration[i].Value[1];
                bytes[index++] = Convert.ToByte(firstByte, 16);

                string secondByte = eventCodesInfo.SystemRestoration[i].Value[2] + eventCodesInfo.SystemRestoration[i].Value[3].ToString();
                bytes[index++] = Convert.ToByte(secondByte, 16);
            }

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then one byte per PGM with the ON flag of its k-th ScheduledOnOff day at bit
        /// k; 16 PGMs fill the 17 bytes.
        /// </summary>
        public byte[] WritePgmScheduledOnDaysAmt8000(PgmWrapper pgmInfo)
        {
            var bytes = new byte[17];
            int counter = 0;

            bytes[counter++] = 0xFF;

            foreach (Pgm pgm in pgmInfo.PGMs)
            {
                foreach (Day day in pgm.ScheduledOnOff)
                {
                    string actvDays = day.Items.Find(x => x.Key == ItemKeys.PGM_SCHEDULED_ON_OFF_ON).Value;
                    // IndexOf gives the day's position in this PGM's schedule, which is its bit
                    // number; positions above 7 throw.
                    bytes[counter] = this.InsertBitIntoByte(bytes[counter], pgm.ScheduledOnOff.IndexOf(day), Convert.ToBoolean(actvDays));
                }

                counter++;
            }

            return bytes;
        }

        /// <summary>
        /// Same layout as WritePgmScheduledOnDaysAmt8000, using the OFF flags.
        /// </summary>
        public byte[] WritePgmScheduledOffDaysAmt8000(PgmWrapper pgmInfo)
        {
            var bytes = new byte[17];
            int counter = 0;

            bytes[counter++] = 0xFF;

            foreach (Pgm pgm in pgmInfo.PGMs)
            {
                foreach (Day day in pgm.ScheduledOnOff)
                {
                    string actvDays = day.Items.Find(x => x.Key == ItemKeys.PGM_SCHEDULED_ON_OFF_OFF).Value;
                    bytes[counter] = this.InsertBitIntoByte(bytes[counter], pgm.ScheduledOnOff.IndexOf(day), Convert.ToBoolean(actvDays));
                }

                counter++;
            }

            return bytes;
        }

        /// <summary>
        /// Builds 24 bytes: for each of the eight schedule entries of PGM pgmIndex (1-based), an
        /// index byte, then the hour and minute as BCD. Any invalid entry makes the whole method
        /// return null, so callers must check for null before sending.
        /// </summary>
        public byte[] WritePgmScheduledOnTimeAmt8000(PgmWrapper pgmInfo, int pgmIndex)
        {
            var bytes = new byte[24];
            int j = 0;

            for (int i = 0; i < 8; i++)
            {
                // Index (pgmIndex - 1) * 8 + i: pgmIndex 3, entry 2 gives 18.
                bytes[j++] = (byte)(((pgmIndex - 1) * 8) + i);

                string temp1 = pgmInfo.PGMs[pgmIndex - 1].ScheduledOnOff[i].Items.Find(x => x.Key == ItemKeys.PGM_SCHEDULED_ON_OFF_ON_TIME).Value;

                // Requires exactly five characters containing ':': "07:30" passes, while "7:30",
                // an empty value or a single space null the result.
                if (!temp1.Equals(string.Empty) && !temp1.Equals(" ") && temp1.Contains(":") && temp1.Length == 5)
                {
                    string[] temp2 = temp1.Split(':');

                    bool result = true;
                    // Each hour character must be a digit; the first non-digit nulls the result.
                    foreach (var c in temp2[0].ToCharArray())
                    {
                        result = Char.IsDigit(c);
                        if (!result)
                        {
                            // Setting i to 8 and bytes to null ends the outer loop: the continue
                            // below skips the rest of the body and the for condition then fails.
                            i = 8;
                            bytes = null;
                            break;
                        }
                    }

                    // result is false only when the digit check failed and bytes is already null.
                    if (!result)
                    {
                        continue;
                    }

                    // The hour, checked to hold only digits, must be 0 to 23; "07" is then sent as
                    // 0x07 by WriteBinaryCodedDecimal.
                    if (int.Parse(temp2[0]) >= 0 && int.Parse(temp2[0]) <= 23)
                    {
                        bytes[j++] = this.WriteBinaryCodedDecimal(temp2[0]);

                        foreach (var c in temp2[1].ToCharArray())
                        {
                            result = Char.IsDigit(c);
                            if (!result)
                            {
                                i = 8;
                                bytes = null;
                                break;
                            }
                        }

                        if (!result)
                        {
                            continue;
                        }

                        // The minute must be 0 to 59; "45" is sent as 0x45.
                        if (int.Parse(temp2[1]) >= 0 && int.Parse(temp2[1]) <= 59)
                        {
                            bytes[j++] = this.WriteBinaryCodedDecimal(temp2[1]);
                        }
                        else
                        {
                            i = 8;
                            bytes = null;
                            break;
                        }
                    }
                    else
                    {
                        i = 8;
                        bytes = null;
                        break;
                    }
                }
                else
                {
                    // The format check failed, so the whole result is null.
                    i = 8;
                    bytes = null;
                    break;
                }
            }

            return bytes;
        }

        /// <summary>
        /// Same validation and layout as WritePgmScheduledOnTimeAmt8000, reading the OFF time of
        /// each entry; any invalid entry returns null.
        /// </summary>
        public byte[] WritePgmScheduledOffTimeAmt8000(PgmWrapper pgmInfo, int pgmIndex)
        {
            var bytes = new byte[24];
            int j = 0;

            for (int i = 0; i < 8; i++)
            {
                bytes[j++] = (byte)(((pgmIndex - 1) * 8) + i);

                string temp1 = pgmInfo.PGMs[pgmIndex - 1].ScheduledOnOff[i].Items.Find(x => x.Key == ItemKeys.PGM_SCHEDULED_ON_OFF_OFF_TIME).Value;

                if (!temp1.Equals(string.Empty) && !temp1.Equals(" ") && temp1.Contains(":") && temp1.Length == 5)
                {
                    string[] temp2 = temp1.Split(':');
                    bool result = true;
                    foreach (var c in temp2[0].ToCharArray())
                    {
                        result = Char.IsDigit(c);
                        if (!result)
                        {
                            i = 8;
                            bytes = null;
                            break;
                        }
                    }

                    if (!result)
                    {
                        continue;
                    }

                    if (int.Parse(temp2[0]) >= 0 && int.Parse(temp2[0]) <= 23)
                    {
                        bytes[j++] = this.WriteBinaryCodedDecimal(temp2[0]);

                        foreach (var c in temp2[1].ToCharArray())
                        {
                            result = Char.IsDigit(c);
                            if (!result)
                            {
                                i = 8;
                                bytes = null;
                                break;
                            }
                        }

                        if (!result)
                        {
                            continue;
                        }

                        if (int.Parse(temp2[1]) >= 0 && int.Parse(temp2[1]) <= 59)
                        {
                            bytes[j++] = this.WriteBinaryCodedDecimal(temp2[1]);
                        }
                        else
                        {
                            i = 8;
                            bytes = null;
                            break;
                        }
                    }
                    else
                    {
                        i = 8;
                        bytes = null;
                        break;
                    }
                }
                else
                {
                    i = 8;
                    bytes = null;
                    break;
                }
            }

            return bytes;
        }

        /// <summary>
        /// Builds 80 holiday records of three bytes (index, day, month), starting at
        /// Holidays[offsetPgm * 80]. offsetPgm 1 covers holidays 80 to 159 with index bytes 80 to
        /// 159. Holidays must hold at least (offsetPgm + 1) * 80 entries.
        /// </summary>
        public byte[] WritePgmHolydaysAmt8000(PgmWrapper pgmInfo, int offsetPgm)
        {
            var bytes = new byte[240];
            int j = 0;

            // i is the holiday's absolute position, also sent as its index byte.
            for (int i = offsetPgm * 80; i < (offsetPgm + 1) * (80); i++)
            {
                // The index byte is written before the checks, so a skipped holiday still keeps
                // its record.
                bytes[j++] = (byte)(i);

                Holiday holiday = pgmInfo.Holidays[i];

                string tempDayMonth = holiday.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_HOLIDAYS_DAY_MONTH).Value;

                string tempChecked = holiday.Items.Find(x => x.Key == ItemKeys.PROGRAMMED_ACTIVATION_AND_DISACTIVATION_ENABLE_DISABLE).Value;

                // A disabled or undated holiday sends 0x00, 0x00 after its index and moves on with
                // continue.
                if (!Convert.ToBoolean(tempChecked) || string.IsNullOrEmpty(tempDayMonth))
                {
                    bytes[j++] = 0x00;
                    bytes[j++] = 0x00;
                    continue;
                }

                // The first two characters of the day and of the month are read as hex, giving
                // BCD: day text "25" is sent as 0x25.
                string[] day = tempDayMonth.Split('/');
                char[] dayChar = new char[2];
                dayChar[0] = day[0][0];
                dayChar[1] = day[0][1];
                bytes[j++] = Convert.ToByte(new string(dayChar), 16);

                char[] monChar = new char[2];
                monChar[0] = day[1][0];
                monChar[1] = day[1][1];
                bytes[j++] = Convert.ToByte(new string(monChar), 16);
            }

            return bytes;
        }

        /// <summary>
        /// Sends 0x00, then the first GeneralNames entry right-padded with spaces to 14 characters;
        /// a name longer than 14 encoded bytes does not fit the 15-byte array.
        /// </summary>
        public byte[] WriteAlarmNameAmt8000(MessagesWrapper messagesInfo)
        {
            var bytes = new byte[15];
            int index = 1;

            bytes[0] = 0x00;

            // PadRight uses spaces, so a short name is sent with trailing 0x20 bytes rather than
            // zeros.
            string alarmString = messagesInfo.GeneralNames[0].Value.PadRight(14, ' ');
            byte[] alarmArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(alarmString);

            for (int i = 0; i < alarmArray.Length; i++)
            {
                bytes[index] = alarmArray[i];
                index++;
            }

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then GeneralNames[1] in bytes 1 to 14 and GeneralNames[2] in bytes 15 to 28,
        /// each space-padded to 14 characters.
        /// </summary>
        public byte[] WriteCustomMessageAmt8000(MessagesWrapper messagesInfo)
        {
            var bytes = new byte[29];
            int index = 1;

            bytes[0] = 0xFF;
            string messageString = messagesInfo.GeneralNames[1].Value.PadRight(14, ' ');
            byte[] messageArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(messageString);

            for (int i = 0; i < messageArray.Length; i++)
            {
                bytes[index] = messageArray[i];
                index++;
            }

            // index continues from 15 after the first name, which is why each name must be exactly
            // 14 encoded bytes.
            string dealerString = messagesInfo.GeneralNames[2].Value.PadRight(14, ' ');
            byte[] dealerArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(dealerString);

            for (int i = 0; i < dealerArray.Length; i++)
            {
                bytes[index] = dealerArray[i];
                index++;
            }

            return bytes;
        }

        /// <summary>
        /// Each name becomes 15 bytes, an index byte plus 14 space-padded characters, packed into
        /// arrays of 240 bytes (16 names). An array is only added to the list once it is exactly
        /// full.
        /// </summary>
        public List<byte[]> WriteUsersNameAmt8000(MessagesWrapper messagesInfo)
        {
            var listToReturn = new List<byte[]>();

            int index = 0;
            var tempArray = new byte[240];
            int index1 = 0;
            int counter = 0;
            // messagesCount holds the bytes still owed, starting at 15 per name.
            int messagesCount = messagesInfo.UsersNames.Count * 15;
            foreach (Item item in messagesInfo.UsersNames)
            {
                // The index byte counts names from 0 across all arrays, so the 17th name, the
                // first in the second array, gets index 16.
                tempArray[index++] = (byte)(counter++);

                // A name over 14 encoded bytes would shift later records off their 15-byte
                // boundaries.
                string nameString = item.Value.PadRight(14, ' ');
                byte[] nameArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(nameString);

                for (int i = 0; i < nameArray.Length; i++)
                {
                    tempArray[index++] = nameArray[i];
                }

                // A full array is added and a new one started.
                if (index == tempArray.Length)
                {
                    index1 = 0;
                    index = 0;
                    listToReturn.Add(tempArray);
                    messagesCount -= tempArray.Length;
                    // The next array is sized to the bytes still owed, so the final chunk is
                    // exactly as long as the names left: 100 names are 1500 bytes, sent as six
                    // 240-byte arrays and one of 60.
                    if (messagesCount < 240)
                    {
                        tempArray = new byte[messagesCount];
                    }
                    else
                    {
                        tempArray = new byte[240];
                    }
                }
                else
                {
                    index1++;
                }
            }

            return listToReturn;
        }

        /// <summary>
        /// Same chunking as WriteUsersNameAmt8000, applied to ZonesNames: 15 bytes per zone, index
        /// first, in arrays of up to 240 bytes.
        /// </summary>
        public List<byte[]> WriteZonesNameAmt8000(MessagesWrapper messagesInfo)
        {
            var listToReturn = new List<byte[]>();

            int index = 0;
            var tempArray = new byte[240];
            int index1 = 0;
            int counter = 0;
            int messagesCount = messagesInfo.ZonesNames.Count * 15;
            foreach (Item item in messagesInfo.ZonesNames)
            {
                tempArray[index++] = (byte)(counter++);

                string nameString = item.Value.PadRight(14, ' ');
                byte[] nameArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(nameString);

                for (int i = 0; i < nameArray.Length; i++)
                {
                    tempArray[index++] = nameArray[i];
                }

                if (index == tempArray.Length)
                {
                    index1 = 0;
                    index = 0;
                    listToReturn.Add(tempArray);
                    messagesCount -= tempArray.Length;
                    if (messagesCount < 240)
                    {
                        tempArray = new byte[messagesCount];
                    }
                    else
                    {
                        tempArray = new byte[240];
                    }
                }
                else
                {
                    index1++;
                }
            }

            return listToReturn;
        }

        /// <summary>
        /// Builds 225 bytes, 0xFF plus sixteen 14-character space-padded names with no index bytes,
        /// unlike the user and zone name writers. PartitionsMessages must hold at least 16 items.
        /// </summary>
        public byte[] WritePartitionsNameAmt8000(MessagesWrapper messagesInfo)
        {
            var tempArray = new byte[225];
            int index = 0;
            tempArray[index++] = 0xFF;

            for (int i = 0; i < 16; i++)
            {
                // Each name must encode to exactly 14 bytes for the next one to start at 1 + 14*i.
                string nameString = messagesInfo.PartitionsMessages[i].Value.PadRight(14, ' ');
                byte[] nameArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(nameString);

                for (int j = 0; j < nameArray.Length; j++)
                {
                    tempArray[index] = nameArray[j];
                    index++;
                }
            }

            return tempArray;
        }

        /// <summary>
        /// Same 225-byte layout as WritePartitionsNameAmt8000, for the first 16 PgmsNames.
        /// </summary>
        public byte[] WritePgmsNameAmt8000(MessagesWrapper messagesInfo)
        {
            var tempArray = new byte[225];
            int index = 0;
            tempArray[index++] = 0xFF;

            for (int i = 0; i < 16; i++)
            {
                string nameString = messagesInfo.PgmsNames[i].Value.PadRight(14, ' ');
                byte[] nameArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(nameString);

                for (int j = 0; j < nameArray.Length; j++)
                {
                    tempArray[index] = nameArray[j];
                    index++;
                }
            }

            return tempArray;
        }

        /// <summary>
        /// Same 225-byte layout, for the first 16 KeypadsMessages.
        /// </summary>
        public byte[] WriteKeypadNameAmt8000(MessagesWrapper messagesInfo)
        {
            var tempArray = new byte[225];
            int index = 0;
            tempArray[index++] = 0xFF;

            for (int i = 0; i < 16; i++)
            {
                string nameString = messagesInfo.KeypadsMessages[i].Value.PadRight(14, ' ');
                byte[] nameArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(nameString);

                for (int j = 0; j < nameArray.Length; j++)
                {
                    tempArray[index] = nameArray[j];
                    index++;
                }
            }

            return tempArray;
        }

        /// <summary>
        /// Same 225-byte layout, for the first 16 SirensMessages.
        /// </summary>
        public byte[] WriteSirenNameAmt8000(MessagesWrapper messagesInfo)
        {
            var tempArray = new byte[225];
            int index = 0;
            tempArray[index++] = 0xFF;

            for (int i = 0; i < 16; i++)
            {
                string nameString = messagesInfo.SirensMessages[i].Value.PadRight(14, ' ');
                byte[] nameArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(nameString);

                for (int j = 0; j < nameArray.Length; j++)
                {
                    tempArray[index] = nameArray[j];
                    index++;
                }
            }

            return tempArray;
        }

        /// <summary>
        /// Sends 0x00, then day, month and the last two year digits, each read as hex so the
        /// decimal digits pass as BCD, then the weekday. The value must be day/month/four-digit
        /// year.
        /// </summary>
        public byte[] WriteAlarmDateAmt8000(GeneralWrapper generalInfo)
        {
            var bytes = new byte[5];
            int index = 0;
            string[] temp1 = generalInfo.DateTimeConfiguration[0].Value.Split('/');
            bytes[index++] = 0x00;
            bytes[index++] = Convert.ToByte(temp1[0], 16);
            bytes[index++] = Convert.ToByte(temp1[1], 16);
            // Remove(0, 2) drops the first two year digits, leaving the last two.
            bytes[index++] = Convert.ToByte(temp1[2].Remove(0, 2), 16);

            // The same parts are then parsed as decimal to build a DateTime; an impossible day or
            // month throws ArgumentOutOfRangeException.
            int day = int.Parse(temp1[0]);
            int month = int.Parse(temp1[1]);
            int year = int.Parse(temp1[2]);
            var date = new DateTime(year, month, day);
            // DayOfWeek counts Sunday as 0, so after the +1 Sunday is sent as 1 and Saturday as 7.
            int dayOfWeek = (int)date.DayOfWeek;
            dayOfWeek++;
            bytes[index] = (byte)dayOfWeek;

            return bytes;
        }

        /// <summary>
        /// Sends 0x00, then hour, minute and second from "HH:mm:ss", each read as hex so the digits
        /// pass as BCD: "14:05:09" gives 0x14, 0x05, 0x09.
        /// </summary>
        public byte[] WriteAlarmTimeAmt8000(GeneralWrapper generalInfo)
        {
            var bytes = new byte[4];
            int index = 0;
            string[] temp1 = generalInfo.DateTimeConfiguration[1].Value.Split(':');
            bytes[index++] = 0x00;
            bytes[index++] = Convert.ToByte(temp1[0], 16);
            bytes[index++] = Convert.ToByte(temp1[1], 16);
            bytes[index] = Convert.ToByte(temp1[2], 16);

            return bytes;
        }

        /// <summary>
        /// Sends 0xFF, then three decimal bytes per sensor: type, main sensitivity and auxiliary
        /// sensitivity. 64 sensors fill the 193 bytes.
        /// </summary>
        public byte[] WriteSensorsConfiguration(SensorsWrapper sensorsInfo)
        {
            int j = 0;
            var tempArray = new byte[193];
            tempArray[j++] = 0xFF;

            foreach (Sensors sensor in sensorsInfo.Sensors)
            {
                string type = sensor.Items.Find(x => x.Key == ItemKeys.SENSOR_TYPE_A).Value;
                tempArray[j++] = Convert.ToByte(type);
                string mainSensitivity = sensor.Items.Find(x => x.Key == ItemKeys.SENSOR_MAIN_SENSITIVITY).Value;
                tempArray[j++] = Convert.ToByte(mainSensitivity);
                string auxSensitivity = sensor.Items.Find(x => x.Key == ItemKeys.SENSOR_AUX_SENSITIVITY).Value;
                tempArray[j++] = Convert.ToByte(auxSensitivity);
            }

            return tempArray;
        }

        /// <summary>
        /// Three bytes: 0x00, a flag byte with bits 0 and 1 set from two config keys, then a whole
        /// byte parsed as decimal from GeneralConfig5.
        /// </summary>
        public byte[] WriteGeneralConfig24Net(GeneralWrapper generalInfo)
        {
            int j = 0;
            var tempArray = new byte[3];
            tempArray[j++] = 0x00;

            tempArray[j] = this.InsertBitIntoByte(tempArray[j], 0, Convert.ToBoolean(generalInfo.GeneralConfig.Items.Find(x => x.Key == ItemKeys.General_Config5_Siren_Backlight_CMND_to_0).Value));
            tempArray[j] = this.InsertBitIntoByte(tempArray[j], 1, Convert.ToBoolean(generalInfo.GeneralConfig.Items.Find(x => x.Key == ItemKeys.General_Config5_CIE_ROSC).Value));
            j++;

            // This byte is a plain number, not a flag mask.
            tempArray[j++] = Convert.ToByte(generalInfo.GeneralConfig.Items.Find(x => x.Key == ItemKeys.GeneralConfig5).Value);

            return tempArray;
        }

        /// <summary>
        /// Sends 0xFF, then two bytes per zone: ZoneStatus as 0 or 1, then a zone-type mask with
        /// bits 0 to 7. 24 zones fill the 49 bytes.
        /// </summary>
        public byte[] WriteZonesTypes24Net(ZonesWrapper zonesInfo)
        {
            int j = 0;
            var tempArray = new byte[49];

            tempArray[j++] = 0xFF;
            foreach (Zone zone in zonesInfo.Zones)
            {
                // Convert.ToByte(bool) gives 1 for true and 0 for false.
                tempArray[j++] = Convert.ToByte(Convert.ToBoolean(zone.ZoneStatus.Value));
                tempArray[j] = this.InsertBitIntoByte(tempArray[j], 0, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_INSTANTANEOUS).Value));
                tempArray[j] = this.InsertBitIntoByte(tempArray[j], 1, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_TEMPORARY).Value));
                tempArray[j] = this.InsertBitIntoByte(tempArray[j], 2, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_DELAYED).Value));

                // Bit 3 is only written for zones with Id up to 4; for the others it stays 0, and
                // the ZONE_DEFINITIONS_DELAYED_2 key is not read.
                if (zone.Id <= 4)
                {
                    tempArray[j] = this.InsertBitIntoByte(tempArray[j], 3, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_DELAYED_2).Value));
                }

                tempArray[j] = this.InsertBitIntoByte(tempArray[j], 4, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_PERIMETRAL).Value));
                tempArray[j] = this.InsertBitIntoByte(tempArray[j], 5, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_SIREN).Value));
                tempArray[j] = this.InsertBitIntoByte(tempArray[j], 6, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_TWENTY_FOUR_HOUR).Value));
                tempArray[j] = this.InsertBitIntoByte(tempArray[j], 7, Convert.ToBoolean(zone.ZoneTypesAnm24Net.Find(x => x.Key == ItemKeys.ZONE_DEFINITIONS_INTERNAL).Value));
                j++;
            }

            return tempArray;
        }

        /// <summary>
        /// One byte for each of the first three PGMs, with partitions 1 to 4 in bits 0 to 3 and the
        /// upper four bits 0.
        /// </summary>
        public byte[] WritePgmPartitionAmt4010(PgmWrapper pgmInfo)
        {
            var tempByte = new byte[3];

            for (int i = 0; i < 3; i++)
            {
                tempByte[i] = this.InsertBitIntoByte(tempByte[i], 0, Convert.ToBoolean(pgmInfo.PGMs[i].Partitions.Find(x => x.Key == ItemKeys.PGM_PARTITIONS_1).Value));
                tempByte[i] = this.InsertBitIntoByte(tempByte[i], 1, Convert.ToBoolean(pgmInfo.PGMs[i].Partitions.Find(x => x.Key == ItemKeys.PGM_PARTITIONS_2).Value));
                tempByte[i] = this.InsertBitIntoByte(tempByte[i], 2, Convert.ToBoolean(pgmInfo.PGMs[i].Partitions.Find(x => x.Key == ItemKeys.PGM_PARTITIONS_3).Value));
                tempByte[i] = this.InsertBitIntoByte(tempByte[i], 3, Convert.ToBoolean(pgmInfo.PGMs[i].Partitions.Find(x => x.Key == ItemKeys.PGM_PARTITIONS_4).Value));
            }

            return tempByte;
        }

        /// <summary>
        /// Eight passes, one per PgmBlocks index, and in each pass every zone adds one bit. j and
        /// counter1 carry across passes, so the bits pack continuously: with 64 zones, pass b fills
        /// bytes 8b to 8b+7, with zone z at bit z%8.
        /// </summary>
        public byte[] WriteZonesPgmBlocksAmt4010(ZonesWrapper zonesInfo)
        {
            int j = 0;
            var tempByte = new byte[64];
            int counter = 0;
            int counter1 = 0;
            for (int i = 0; i < 8; i++)
            {
                foreach (Zone zone in zonesInfo.Zones)
                {
                    // Each zone's PgmBlocks needs at least eight entries.
                    tempByte[j] = this.InsertBitIntoByte(tempByte[j], counter1++, Convert.ToBoolean(zone.PgmBlocks[counter].Value));
                    if (counter1 == 8)
                    {
                        j++;
                        counter1 = 0;
                    }
                }

                // counter selects the next PgmBlocks entry for the following pass.
                counter++;
            }

            return tempByte;
        }

        /// <summary>
        /// Packs 19 per-PGM user masks into 152 bytes, users packed eight per byte.
        /// </summary>
        public byte[] WriteUsersPgmAmt4010(PasswordWrapper passwordsInfo)
        {
            int j = 0;
            var tempByte = new byte[152];
            int counter1 = 0;
            int counter2 = 0;
            // Finds the position of USER_CONFIGURATION_CONTROL_PGM in the first user's list and
            // uses that position for every user, so all users need the same item order with the 19
            // PGM flags in consecutive entries.
            int index = passwordsInfo.UsersPasswords[0].UserInfo.IndexOf(passwordsInfo.UsersPasswords[0].UserInfo.Find(x => x.Key == ItemKeys.USER_CONFIGURATION_CONTROL_PGM)) + 0;
            for (int i = 0; i < 19; i++)
            {
                foreach (User user in passwordsInfo.UsersPasswords)
                {
                    tempByte[j] = this.InsertBitIntoByte(tempByte[j], counter1++, Convert.ToBoolean(user.UserInfo[index].Value));
                    if (counter1 == 8)
                    {
                        j++;
                        counter1 = 0;
                    }
                }

                index++;
                // Moves to a fresh byte for the next PGM. With 60 users, the inner loop fills 7
                // bytes plus 4 bits, so each PGM takes 8 bytes and 19 PGMs fill exactly 152.
                j++;
                counter1 = 0;
            }

            return tempByte;
        }

        /// <summary>
        /// Two masks back to back: zones whose ZoneType is "7", then zones whose ZoneType is "8".
        /// They share j and counter0, so the second mask starts where the first ended: bytes 0 to 7
        /// and 8 to 15 with 64 zones, or from byte 6 with 48 zones.
        /// </summary>
        public byte[] WriteZonesTypes4010(ZonesWrapper zonesInfo)
        {
            int j = 0;
            var tempByte = new byte[16];
            int counter0 = 0;
            foreach (Zone zone in zonesInfo.Zones)
            {
                if (zone.ZoneType.Value == "7")
                {
                    tempByte[j] = this.InsertBitIntoByte(tempByte[j], counter0, true);
                }

                counter0++;
                if (counter0 == 8)
                {
                    j++;
                    counter0 = 0;
                }
            }

            // counter0 is not reset, so with a zone count that is not a multiple of 8 the second
            // mask starts mid-byte.
            foreach (Zone zone in zonesInfo.Zones)
            {
                if (zone.ZoneType.Value == "8")
                {
                    tempByte[j] = this.InsertBitIntoByte(tempByte[j], counter0, true);
                }

                counter0++;
                if (counter0 == 8)
                {
                    j++;
                    counter0 = 0;
                }
            }

            return tempByte;
        }

        /// <summary>
        /// One decimal byte for the timezone item.
        /// </summary>
        public byte[] WriteTimezone(Item timezone)
        {
            byte tempByte = Convert.ToByte(timezone.Value);
            return new byte[] { tempByte };
        }

        /// <summary>
        /// Sends 0xFF, then one decimal byte per control for the field chosen by keyButton, so one
        /// method serves every button field. 100 controls fill the 101 bytes.
        /// </summary>
        public byte[] WriteControlButtonInfoConfigurationAmt8000(ControlsWrapper controlsInfo, ItemKeys keyButton)
        {
            int counter = 0;

            var tempArray = new byte[101];
            tempArray[counter++] = 0xFF;

            foreach (Controls controls in controlsInfo.Controls)
            {
                string type = controls.Items.Find(x => x.Key == keyButton).Value;
                tempArray[counter++] = Convert.ToByte(type);
            }

            return tempArray;
        }

        /// <summary>
        /// 0x00, then the RF channel as one decimal byte.
        /// </summary>
        public byte[] WriteRfChannelAmt8000(GeneralWrapper generalInfo)
        {
            return new byte[] { 0x00, Convert.ToByte(generalInfo.RfChannel.Value) };
        }

        /// <summary>
        /// Sends 0xFF, then one decimal partition byte per keypad; 16 keypads fill 17 bytes.
        /// </summary>
        public byte[] WriteKeypadPartitionAmt8000(KeypadsWrapper keypadInfo)
        {
            int counter = 0;

            var tempArray = new byte[17];
            tempArray[counter++] = 0xFF;

            foreach (Keypads keypad in keypadInfo.Keypads)
            {
                var partition = keypad.Items.Find(x => x.Key == ItemKeys.KEYPADS_PARTITIONS).Value;
                tempArray[counter++] = Convert.ToByte(partition);
            }

            return tempArray;
        }

        /// <summary>
        /// Sends 0xFF, then one decimal partition byte per siren; 16 sirens fill 17 bytes.
        /// </summary>
        public byte[] WriteSirenPartitionAmt8000(SirensWrapper sirenInfo)
        {
            int counter = 0;

            var tempArray = new byte[17];
            tempArray[counter++] = 0xFF;

            foreach (Sirens siren in sirenInfo.Sirens)
            {
                var partition = siren.Items.Find(x => x.Key == ItemKeys.SIRENS_PARTITIONS).Value;
                tempArray[counter++] = Convert.ToByte(partition);
            }

            return tempArray;
        }

        /// <summary>
        /// Sends 0xFF, then the Configurations flags packed eight per byte, item n at bit n%8 of
        /// byte 1 + n/8; 16 items fill the two bytes.
        /// </summary>
        public byte[] WritePartitionSirenBeepAmt8000(SirensWrapper sirenInfo)
        {
            int counter = 0;
            var tempArray = new byte[3];

            tempArray[counter++] = 0xFF;

            int j = 0;
            foreach (Item item in sirenInfo.Configurations)
            {
                tempArray[counter] = this.InsertBitIntoByte(tempArray[counter], j, Convert.ToBoolean(item.Value));

                j++;
                // After eight flags the next item starts bit 0 of the following byte.
                if (j == 8)
                {
                    counter++;
                    j = 0;
                }
            }

            return tempArray;
        }

        /// <summary>
        /// 0x00, then the panic key setting as one decimal byte.
        /// </summary>
        public byte[] WritePanicKeyFunctionAmt8000(GeneralWrapper generalInfo)
        {
            return new byte[] { 0x00, Convert.ToByte(generalInfo.Panic.Items.Find(x => x.Key == ItemKeys.PANIC_CONFIGURATION_KEY).Value) };
        }

        /// <summary>
        /// Same packing as WritePartitionSirenBeepAmt8000: 0xFF, then the Partitions flags eight
        /// per byte, with 16 items filling bytes 1 and 2.
        /// </summary>
        public byte[] WriteProgrammedActvPartitionsAmt8000(ProgrammedActvDctvWrapper prgmdInfo)
        {
            int counter = 0;

            var tempArray = new byte[3];
            tempArray[counter++] = 0xFF;

            int j = 0;
            foreach (Item item in prgmdInfo.Partitions)
            {
                tempArray[counter] = this.InsertBitIntoByte(tempArray[counter], j, Convert.ToBoolean(item.Value));

                j++;
                if (j == 8)
                {
                    counter++;
                    j = 0;
                }
            }

            return tempArray;
        }
    }
}
