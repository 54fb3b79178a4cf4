/*
 * Reads and writes the zone settings kept in the panel's EEPROM: the zone table with its chime
 * data, the warnings needed to cancel a zone and the smart zone time, plus on the "AMT 4010 Smart"
 * zone types 7 and 8, PGM blocks and the league entry options. "AMT 8000" and "ANM 24 NET" panels
 * are handed to ZonesInformationAmt8000, and a fake connection gets sample data. Both directions
 * track failure through the inherited _anErrorOccurred flag: Request clears it at the start of
 * each of up to three tries and returns the wrapper only from a try that left it clear, while
 * Update clears it once and reports error 24 if any write set it.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public class ZonesInformation : InformationBase, IInformation<ZonesWrapper>
    {
        public ZonesInformation(ICentralInformation central)
            : base(central)
        {
        }

        public async Task<ZonesWrapper> Request()
        {
            if (Central.IsFakeConnection)
            {
                // Demo mode: the zones of the sample AMT 2018 E/EG, read from its zeroed answers.
                await Task.Delay(500);
                // Zones come from 120 and 8 zeroed sample bytes, sized by Central.NumberOfZones
                // rather than by a fixed model.
                return new ZonesWrapper
                {
                    Zones = Interpreter.ReadZonesWrapper(SampleAnswer(120), SampleAnswer(8), Central.NumberOfZones),
                    WarningsToCancelZone = new Item(ItemKeys.WarningsToCancelZone, Interpreter.ReadByteToString(SampleAnswer(1), 4), ItemType.Enumerable),
                    SmartZoneTime = new Item(ItemKeys.SmartZoneTime, Interpreter.ReadByteToString(SampleAnswer(1), 4), ItemType.Enumerable)
                };
            }

            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                return await new ZonesInformationAmt8000(Central).Request();
            }

            // A try fails when it ends with the flag set or when it throws; after the third
            // failure null is returned.
            var downloadTries = 0;
            while (downloadTries < 3)
            {
                try
                {
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    // Cleared on every try, so a failure left from the previous try doesn't fail
                    // this one.
                    _anErrorOccurred = false;
                    var readMem = new EEPROM();
                    var zonesInformation = new ZonesWrapper();

                    // Partitions, fast, smart, silent, NA, enabled and types 1-6: 15 blocks of 8 bytes from ZONES_PARTITION_A.
                    var zonesData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.ZONES_PARTITION_A, 120));
                    var chimeData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.CHIME_FUNCTION, 8));
                    // The || stops early: when the chime answer is not a read-EEPROM answer,
                    // ReadZonesWrapper isn't called and Zones keeps the wrapper's default.
                    // Otherwise the assignment inside the condition stores the parsed zones, and
                    // an empty list also counts as a failure.
                    if (!Interpreter.VerifyExpectedPacket(chimeData, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER) ||
                        (zonesInformation.Zones = Interpreter.ReadZonesWrapper(zonesData, chimeData, Central.NumberOfZones)).Count == 0)
                        _anErrorOccurred = true;

                    var warningsData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.WARNINGS_TO_CANCEL_ZONE, 1));
                    // A null Value from ReadByteToString marks the read as failed; the same check
                    // follows for the smart zone time.
                    zonesInformation.WarningsToCancelZone = new Item(ItemKeys.WarningsToCancelZone, Interpreter.ReadByteToString(warningsData, 4), ItemType.Enumerable);
                    if (zonesInformation.WarningsToCancelZone.Value == null)
                        _anErrorOccurred = true;

                    var smartTimeData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.SMART_ZONE_TIME, 1));
                    zonesInformation.SmartZoneTime = new Item(ItemKeys.SmartZoneTime, Interpreter.ReadByteToString(smartTimeData, 4), ItemType.Enumerable);
                    if (zonesInformation.SmartZoneTime.Value == null)
                        _anErrorOccurred = true;

                    if (Central.Model == "AMT 4010 Smart")
                    {
                        // Types 7 and 8 and the PGM blocks of the 64 zones.
                        var types2Data = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.ZONE_ELCTRICAL_FENCE, 16));
                        // zonesInformation is replaced by whatever ReadZonesTypes2 returns, and
                        // likewise by ReadZonesPgmBlock below, so all later fields are set on the
                        // returned object.
                        zonesInformation = Interpreter.ReadZonesTypes2(types2Data, zonesInformation);

                        var pgmBlockData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.PGM_BLOCK_1, 64));
                        // A bad PGM answer sets the flag but parsing still runs; the flag makes
                        // the whole try count as failed at the end.
                        if (!Interpreter.VerifyExpectedPacket(pgmBlockData, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                            _anErrorOccurred = true;
                        zonesInformation = Interpreter.ReadZonesPgmBlock(pgmBlockData, zonesInformation);

                        // Entrada liga: the zone in one byte; partitions A-D, activation and deactivation in bits 0-5 of another.
                        var leagueData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.ZONE_LEAGUE_ENTRY, 1));
                        zonesInformation.ZoneLeagueEntry = new Item(ItemKeys.ZONES_ZONELEAGUEENTRY, Interpreter.ReadByteToString(leagueData, 4), ItemType.Enumerable);
                        if (zonesInformation.ZoneLeagueEntry.Value == null)
                            _anErrorOccurred = true;
                        var leagueOptions = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.ZONE_LEAGUE_ENTRY_OPTIONS, 1));
                        // All six options come from the same byte, one bit index each, in the
                        // order A, B, C, D, ATV, DTV that Update follows when it rebuilds the
                        // byte.
                        zonesInformation.PartitionALeagueEntry = new Item(ItemKeys.ZONES_PARTITIONALEAGUEENTRY, Interpreter.ReadBitAsString(leagueOptions, 4, 0), ItemType.CheckedOrNot);
                        zonesInformation.PartitionBLeagueEntry = new Item(ItemKeys.ZONES_PARTITIONBLEAGUEENTRY, Interpreter.ReadBitAsString(leagueOptions, 4, 1), ItemType.CheckedOrNot);
                        zonesInformation.PartitionCLeagueEntry = new Item(ItemKeys.ZONES_PARTITIONCLEAGUEENTRY, Interpreter.ReadBitAsString(leagueOptions, 4, 2), ItemType.CheckedOrNot);
                        zonesInformation.PartitionDLeagueEntry = new Item(ItemKeys.ZONES_PARTITIONDLEAGUEENTRY, Interpreter.ReadBitAsString(leagueOptions, 4, 3), ItemType.CheckedOrNot);
                        zonesInformation.AtvLeagueEntry = new Item(ItemKeys.ZONES_ATVLEAGUEENTRY, Interpreter.ReadBitAsString(leagueOptions, 4, 4), ItemType.CheckedOrNot);
                        zonesInformation.DtvLeagueEntry = new Item(ItemKeys.ZONES_DTVLEAGUEENTRY, Interpreter.ReadBitAsString(leagueOptions, 4, 5), ItemType.CheckedOrNot);
                    }

                    // Only a try with no failure returns; otherwise error 11 is logged for this
                    // try and the loop runs again, so three failed tries log three entries.
                    if (!_anErrorOccurred)
                    {
                        return zonesInformation;
                    }

                    downloadTries++;
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[11]);
                }
                catch (Exception)
                {
                    downloadTries++;
                }
            }

            return null;
        }

        /// <summary>
        /// No retry and no catch here; each region is written once, in the same order Request reads
        /// them.
        /// </summary>
        public async Task Update(ZonesWrapper zonesWrapper)
        {
            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                await new ZonesInformationAmt8000(Central).Update(zonesWrapper);
                return;
            }

            if (!Central.IsConnected)
            {
                if (Central.IsRemoteConnection)
                    await Central.ConnectAsyncRemote();
                else
                    await Central.ConnectAsync();
            }

            // Cleared once before the writes, since an earlier Request or Update may have left it
            // set.
            _anErrorOccurred = false;
            var memory = new EEPROM();

            await Write(memory, RegionToRead.ZONES_PARTITION_A, WriteInformationBuilder.WriteZonesWrapper(zonesWrapper, Central.NumberOfZones));
            await Write(memory, RegionToRead.CHIME_FUNCTION, WriteInformationBuilder.WriteZonesChimeInfo(zonesWrapper, Central.NumberOfZones));
            // Convert.ToByte turns a null Value into 0 and throws OverflowException for a number
            // above 255, which nothing here catches, so the later writes are then skipped.
            await Write(memory, RegionToRead.WARNINGS_TO_CANCEL_ZONE, new[] { Convert.ToByte(zonesWrapper.WarningsToCancelZone.Value) });
            await Write(memory, RegionToRead.SMART_ZONE_TIME, new[] { Convert.ToByte(zonesWrapper.SmartZoneTime.Value) });

            if (Central.Model == "AMT 4010 Smart")
            {
                await Write(memory, RegionToRead.ZONE_ELCTRICAL_FENCE, WriteInformationBuilder.WriteZonesTypes4010(zonesWrapper));
                await Write(memory, RegionToRead.PGM_BLOCK_1, WriteInformationBuilder.WriteZonesPgmBlocksAmt4010(zonesWrapper));

                // The options byte starts at zero and array position i is passed as bit index i,
                // so A goes to index 0 and DTV to 5, the indexes Request reads them from;
                // Convert.ToBoolean gives false for a null Value.
                byte leagueOptions = 0;
                var leagueEntry = new[] { zonesWrapper.PartitionALeagueEntry, zonesWrapper.PartitionBLeagueEntry, zonesWrapper.PartitionCLeagueEntry, zonesWrapper.PartitionDLeagueEntry, zonesWrapper.AtvLeagueEntry, zonesWrapper.DtvLeagueEntry };
                for (int i = 0; i < leagueEntry.Length; i++)
                    leagueOptions = WriteInformationBuilder.InsertBitIntoByte(leagueOptions, i, Convert.ToBoolean(leagueEntry[i].Value));
                // The league entry byte is written before its options byte, though the options
                // byte was built first.
                await Write(memory, RegionToRead.ZONE_LEAGUE_ENTRY, new[] { Convert.ToByte(zonesWrapper.ZoneLeagueEntry.Value) });
                await Write(memory, RegionToRead.ZONE_LEAGUE_ENTRY_OPTIONS, new[] { leagueOptions });
            }

            // One error 24 for any number of failed writes.
            if (_anErrorOccurred)
            {
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[24]);
            }
        }

        /// <summary>
        /// As in the password writer: data.Length is the write length, and a null or rejected
        /// answer only sets the flag, so the remaining writes still run.
        /// </summary>
        private async Task Write(EEPROM memory, RegionToRead region, byte[] data)
        {
            var answer = await TryToExchangeInfo(memory.WriteEEPROM(region, data.Length, data));
            if (answer == null || !memory.CheckWriteAnswer(answer, region))
                _anErrorOccurred = true;
        }
    }
}
