/*
 * Reads and writes an alarm central's general settings, moving them between EEPROM regions or the
 * status answer and a GeneralWrapper. For the AMT 8000 and ANM 24 NET models, Request (outside
 * demo mode), Update and ConfigureDateTime hand the work to GeneralInformationAmt8000. For the
 * other models, Request sends a fixed sequence of reads and parses each answer through
 * Interpreter. Update sends matching writes built by WriteInformationBuilder and checks every
 * answer. All three share the inherited _anErrorOccurred flag: it is cleared at the start of a
 * pass, set by any failed step, and then decides whether an Errors message is added to the
 * central's ProtocolErrors list. Some regions are handled only for the AMT 4010 Smart, or for the
 * AMT 2018 E/EG at version 6.3 or later.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public class GeneralInformation : InformationBase, IInformation<GeneralWrapper>
    {
        public GeneralInformation(ICentralInformation central) : base(central)
        {
        }

        /// <summary>
        /// Returns the filled wrapper, or null when all three attempts fail. A pass fails when any
        /// parser returns null or when anything inside it throws. In demo mode no connection is
        /// made and the result comes from sample answers.
        /// </summary>
        public async Task<GeneralWrapper> Request()
        {
            GeneralWrapper retorno = null;
            if (!Central.IsFakeConnection)
            {
                if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
                {
                    GeneralInformationAmt8000 generalInformationAmt8000 = new GeneralInformationAmt8000(Central);
                    retorno = await generalInformationAmt8000.Request();
                }
                else
                {
                    // retryRequest acts as a done flag: it only turns true after a clean pass,
                    // which ends the loop. For example, two failed passes followed by a good one
                    // return the third pass's wrapper; three failures leave retorno null.
                    bool retryRequest = false;
                    int downloadTries = 0;
                    while (!retryRequest && downloadTries < 3)
                    {
                        try
                        {
                            // Each pass reconnects if the link is down, picking the remote or the
                            // local connect from the central's setting.
                            if (!Central.IsConnected)
                            {
                                if (Central.IsRemoteConnection) await Central.ConnectAsyncRemote();
                                else await Central.ConnectAsync();
                            }

                            // Clearing the flag per pass keeps a failure from an earlier attempt
                            // from marking a later clean pass as failed.
                            _anErrorOccurred = false;

                            GeneralWrapper generalInfo = new GeneralWrapper();

                            EEPROM readMem = new EEPROM();

                            // Memória 1FDE

                            try
                            {
                                // Nine bytes from BITS_CONFIG_BYTE_1 go to ReadGeneral, which
                                // creates the wrapper that the later steps fill in. Its
                                // AutoActivation list receives the next two reads.
                                Packet askEEPROMConfig = readMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_1, 9);

                                byte[] binaryConfigMemory = await TryToExchangeInfo(askEEPROMConfig);
                                generalInfo = Interpreter.ReadGeneral(binaryConfigMemory, Central.Model);

                                if (generalInfo == null) _anErrorOccurred = true;
                            }
                            catch (Exception)
                            {
                                // If this first read fails, the code reconnects through
                                // ConnectAsync and rethrows, so the outer catch still counts the
                                // attempt.
                                await Central.ConnectAsync();
                                throw;
                            }

                            // Memória 1FE7

                            Packet askActivationTime = readMem.ReadEEPROM(RegionToRead.AUTO_ACTIVATION_TIME, 2);

                            byte[] binaryActivationTime = await TryToExchangeInfo(askActivationTime);
                            // The activation items are appended before the inactivity item below,
                            // so AutoActivation ends with the inactivity entry.
                            AutoActivation activationTime = Interpreter.ReadActivationTime(binaryActivationTime);
                            if (activationTime == null) _anErrorOccurred = true;
                            else generalInfo.AutoActivation.Items.AddRange(activationTime.Items);

                            // Memória 1FEE

                            Packet askInativityTime = readMem.ReadEEPROM(RegionToRead.INATIVITY_TIME, 1);

                            byte[] binaryInativityTime = await TryToExchangeInfo(askInativityTime);

                            Item inativityTime = Interpreter.ReadInativityTime(binaryInativityTime);
                            if (inativityTime == null) _anErrorOccurred = true;
                            else generalInfo.AutoActivation.Items.Add(inativityTime);

                            // Memória 1FEF

                            Packet askSensorsMode = readMem.ReadEEPROM(RegionToRead.SENSORS_MODE, 1);

                            byte[] binarySensorsMode = await TryToExchangeInfo(askSensorsMode);

                            Item sensorsMode = Interpreter.ReadSensorsMode(binarySensorsMode);
                            // The assignment inside the test stores the parsed item and flags a
                            // null in one step. The same pattern is used below for Timing, the
                            // event lists, the clock and the timezone.
                            if ((generalInfo.SensorsConnection = sensorsMode) == null) _anErrorOccurred = true;

                            // Memória 1FF0 - Entry Time
                            RegionToRead memoryRegion = RegionToRead.MASTER_PASSWORD;
                            // Entry time lives in a different region per model: ENTRY_TIME for the
                            // AMT 4010 Smart and ENTRY_TIME_2018 for every other model that
                            // reaches this code. The initial MASTER_PASSWORD value is always
                            // replaced.
                            if (Central.Model == "AMT 4010 Smart")
                            {
                                memoryRegion = RegionToRead.ENTRY_TIME;
                            }
                            else
                            {
                                memoryRegion = RegionToRead.ENTRY_TIME_2018;
                            }

                            Packet askEntryTime = readMem.ReadEEPROM(memoryRegion, 4);

                            byte[] binaryEntryTime = await TryToExchangeInfo(askEntryTime);
                            // ReadEntryTime creates Timing, and the exit and siren items read next
                            // are appended to it. This read therefore has to come before them.
                            if ((generalInfo.Timing = Interpreter.ReadEntryTime(binaryEntryTime, Central.Model)) == null) _anErrorOccurred = true;

                            // Memória 1FF4 - ExitTime e SirenTime

                            Packet askSirenTime = readMem.ReadEEPROM(RegionToRead.SIREN_TIME, 4);

                            byte[] binarySirenTime = await TryToExchangeInfo(askSirenTime);

                            // One four-byte read covers both the exit and siren times. Update
                            // writes them back to two separate regions.
                            var sirenExitTime = Interpreter.ReadExitAndSirenTime(binarySirenTime);
                            if (sirenExitTime == null) _anErrorOccurred = true;
                            else generalInfo.Timing.Items.AddRange(sirenExitTime.Items);

                            // Memória 1FF8 - SirenCurrentMode
                            if (Central.Model == "AMT 4010 Smart")
                            {
                                Packet askSirenCurrent = readMem.ReadEEPROM(RegionToRead.SIREN_CURRENT, 1);

                                byte[] binarySirenCurrent = await TryToExchangeInfo(askSirenCurrent);
                                // The string is stored in SirenCurrentMode even when it is empty;
                                // a null or empty value only marks the pass as failed.
                                string value = Interpreter.ReadByteToString(binarySirenCurrent, 4);

                                Item sirenCurrentMode = new Item(ItemKeys.SirenCurrentMode, value, ItemType.Select);
                                generalInfo.SirenCurrentMode = sirenCurrentMode;

                                if (string.IsNullOrEmpty(value)) _anErrorOccurred = true;
                            }

                            // Memória 1FF9 - Closing events
                            var closingRegion = RegionToRead.CLOSING_EVENTS;

                            // Closing and opening events take six bytes each and are parsed
                            // according to the model.
                            Packet askClosingEvents = readMem.ReadEEPROM(closingRegion, 6);

                            byte[] binaryClosingEvents = await TryToExchangeInfo(askClosingEvents);
                            if ((generalInfo.ClosingEvents = Interpreter.ReadClosingEvents(binaryClosingEvents, Central.Model)) == null)
                                _anErrorOccurred = true;

                            // Memória 1FFF - Opening events
                            var openingRegion = RegionToRead.OPENING_EVENTS;

                            Packet askOpeningEvents = readMem.ReadEEPROM(openingRegion, 6);

                            byte[] binaryOpeningEvents = await TryToExchangeInfo(askOpeningEvents);
                            if ((generalInfo.OpeningEvents = Interpreter.ReadOpeningEvents(binaryOpeningEvents, Central.Model)) == null)
                                _anErrorOccurred = true;

                            // Relógio e data
                            Packet dateTime = CreateInfoPacket(CommandTypes.CMD_LOCAL_STATUS);

                            // The clock comes from the local status command, not from EEPROM.
                            // CreateInfoPacket sends this command as a single byte.
                            byte[] dateTimeBytes = await TryToExchangeInfo(dateTime);
                            if (
                                (generalInfo.DateTimeConfiguration =
                                    Interpreter.ReadClockAndDate(dateTimeBytes, Central.Model)) == null)
                                _anErrorOccurred = true;

                            // Timezone para AMT2018EE
                            float version = float.Parse(Central.Version, CultureInfo.InvariantCulture.NumberFormat);
                            // Invariant parsing makes "6.3" read the same under any machine
                            // locale; "6.3" passes this check and "6.2" does not. A version string
                            // that does not parse throws, and the attempt counts as failed.
                            if (Central.Model == "AMT 2018 E/EG" && version >= 6.3f)
                            {
                                /// Leitura dos GPRS Flags
                                Packet askGPRSFlags = readMem.ReadEEPROM(RegionToRead.GPRS_FLAGS, 1);

                                byte[] binaryGPRSFlags = await TryToExchangeInfo(askGPRSFlags);

                                // The timezone-presence flag is bit 5 of the answer byte at index
                                // 4, the same byte Update rewrites. If the answer is not a
                                // read-EEPROM answer, the item is just left out and the pass is
                                // not flagged.
                                if (Interpreter.VerifyExpectedPacket(binaryGPRSFlags, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                                {
                                    Item timezonePrsential = new Item
                                        {
                                            Key = ItemKeys.TimezonePrescenceSupported,
                                            Value = Interpreter.ReadBit(binaryGPRSFlags, 4, 5).ToString(),
                                            TargetType = ItemType.Check,
                                        };

                                    generalInfo.TimezoneConfiguration.Add(timezonePrsential);
                                }

                                //// Leitura dos timezone
                                Packet askTimezone = readMem.ReadEEPROM(RegionToRead.TIMEZONE, 1);

                                byte[] binaryTimezone = await TryToExchangeInfo(askTimezone);

                                // ReadTimezone takes the wrapper and returns it, so generalInfo is
                                // replaced by the result; a null return flags the pass.
                                if ((generalInfo = Interpreter.ReadTimezone(binaryTimezone, generalInfo)) == null)
                                    _anErrorOccurred = true;
                            }

                            if (Central.Model == "AMT 4010 Smart")
                            {

                                Packet askSmartSupervisionTime = readMem.ReadEEPROM(RegionToRead.SMART_SUPERVISION_TIME, 1);

                                byte[] binarySmartSupervisionTime = await TryToExchangeInfo(askSmartSupervisionTime);
                                if (
                                    (generalInfo.SmartSupervisionTime =
                                        Interpreter.ReadSmartSupervisionTime(binarySmartSupervisionTime)) == null)
                                    _anErrorOccurred = true;
                            }

                            if (_anErrorOccurred)
                            {
                                // A failed pass adds the general-download message (index 10) and
                                // starts another attempt.
                                downloadTries++;
                                retryRequest = false;
                                Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[10]);
                                continue;
                            }

                            retryRequest = true;
                            retorno = generalInfo;
                        }
                        catch (Exception)
                        {
                            // An exception counts as a failed attempt but adds nothing to
                            // ProtocolErrors.
                            downloadTries++;
                            retryRequest = false;
                            continue;
                        }
                        
                    }
                }
            }
            else
            {
                // Demo mode: the sample AMT 2018 E/EG 6.3, each region read from zeros, its clock from the Online sample's status.
                const string model = "AMT 2018 E/EG";
                // Builds the wrapper in the same order and with the same read sizes as the live
                // path (9, 2, 1, 1, 4, 4, 6 and 6 bytes). Unlike the live path, no result is
                // checked for null and no error is recorded.
                retorno = Interpreter.ReadGeneral(SampleAnswer(9), model);
                retorno.AutoActivation.Items.AddRange(Interpreter.ReadActivationTime(SampleAnswer(2)).Items);
                retorno.AutoActivation.Items.Add(Interpreter.ReadInativityTime(SampleAnswer(1)));
                retorno.SensorsConnection = Interpreter.ReadSensorsMode(SampleAnswer(1));
                retorno.Timing = Interpreter.ReadEntryTime(SampleAnswer(4), model);
                retorno.Timing.Items.AddRange(Interpreter.ReadExitAndSirenTime(SampleAnswer(4)).Items);
                retorno.ClosingEvents = Interpreter.ReadClosingEvents(SampleAnswer(6), model);
                retorno.OpeningEvents = Interpreter.ReadOpeningEvents(SampleAnswer(6), model);
                retorno.DateTimeConfiguration = Interpreter.ReadClockAndDate(OnlineInformation.SampleStatus, model);
                retorno.TimezoneConfiguration.Add(new Item(ItemKeys.TimezonePrescenceSupported, Interpreter.ReadBit(SampleAnswer(1), 4, 5).ToString(), ItemType.Check));
                retorno = Interpreter.ReadTimezone(SampleAnswer(1), retorno);
                // This delay is the only awaited step in demo mode.
                await Task.Delay(500);
            }

            return retorno;
        }

        /// <summary>
        /// Writes the wrapper back in a single pass with no retry. Every step runs even after an
        /// earlier one fails, and one message (index 23) is added at the end if any step failed.
        /// Exceptions from exchanges, from a missing item key or from an unparsable version are not
        /// caught here and reach the caller.
        /// </summary>
        public async Task Update(GeneralWrapper general)
        {
            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                GeneralInformationAmt8000 generalInformationAmt8000 = new GeneralInformationAmt8000(Central);
                await generalInformationAmt8000.Update(general);
            }
            else
            {
                if (!Central.IsConnected)
                {
                    if (Central.IsRemoteConnection) await Central.ConnectAsyncRemote();
                    else await Central.ConnectAsync();
                }

                _anErrorOccurred = false;

                // mem builds the writes and checks their answers; readMem builds the reads.
                // generalInfo refers to the same object as general, so both names are used
                // interchangeably below.
                EEPROM mem = new EEPROM();
                GeneralWrapper generalInfo = general;

                EEPROM readMem = new EEPROM();

                Packet askEEPROM1FDE_1FE2 = readMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_1, 5);

                // The first five bytes of the general block are read and passed, together with the
                // wrapper, to WriteGeneralBitConfig1. If the answer is not a read answer, that
                // write is skipped and the pass is flagged.
                byte[] eepromBytes = await TryToExchangeInfo(askEEPROM1FDE_1FE2);

                if (Interpreter.VerifyExpectedPacket(eepromBytes, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                {
                    // 1FDE - Configurações gerais
                    byte[] generalConfigEEPROM = WriteInformationBuilder.WriteGeneralBitConfig1(generalInfo, eepromBytes, Central.Model);

                    Packet eepromWriteGeneral = mem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_1,
                        generalConfigEEPROM.Length,
                        generalConfigEEPROM);

                    byte[] answerWriteGeneral = await TryToExchangeInfo(eepromWriteGeneral);
                    if (!mem.CheckWriteAnswer(answerWriteGeneral, RegionToRead.BITS_CONFIG_BYTE_1)) _anErrorOccurred = true;
                }
                else
                {
                    _anErrorOccurred = true;
                }

                // 1FE3
                byte[] generalConfigi1FE3EEPROM = WriteInformationBuilder.WriteGeneralBitConfig6(generalInfo, Central.Model);

                // BITS_CONFIG_BYTE_6 is built from the wrapper alone, with no prior read, and is
                // written for every model.
                Packet eepromWriteGeneral1FE3 = mem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_6,
                    generalConfigi1FE3EEPROM.Length,
                    generalConfigi1FE3EEPROM);

                byte[] answerWriteGeneral1FE3 = await TryToExchangeInfo(eepromWriteGeneral1FE3);
                if (!mem.CheckWriteAnswer(answerWriteGeneral1FE3, RegionToRead.BITS_CONFIG_BYTE_6)) _anErrorOccurred = true;

                // 1FE8
                if (Central.Model == "AMT 4010 Smart")
                {
                    // BITS_CONFIG_BYTE_7 is written only for the AMT 4010 Smart.
                    byte[] generalConfigi1FE8 = WriteInformationBuilder.WriteGeneralBitConfig7(generalInfo);

                    Packet eepromWritei1FE8 = mem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_7,
                        generalConfigi1FE8.Length,
                        generalConfigi1FE8);

                    byte[] answerWritei1FE8 = await TryToExchangeInfo(eepromWritei1FE8);

                    if (!mem.CheckWriteAnswer(answerWritei1FE8, RegionToRead.BITS_CONFIG_BYTE_7)) _anErrorOccurred = true;
                }
                // Memória 1FE7

                byte[] binaryActivationTime = WriteInformationBuilder.WriteActivationTime(generalInfo.AutoActivation);

                // The activation and inactivity times both come from the AutoActivation list and
                // each goes to its own region.
                Packet eepromWriteActivationTime = mem.WriteEEPROM(RegionToRead.AUTO_ACTIVATION_TIME,
                    binaryActivationTime.Length,
                    binaryActivationTime);

                byte[] answerWriteActivationTime = await TryToExchangeInfo(eepromWriteActivationTime);
                if (!mem.CheckWriteAnswer(answerWriteActivationTime, RegionToRead.AUTO_ACTIVATION_TIME)) _anErrorOccurred = true;

                // Memória 1FEE - Tempo de inatividade

                byte[] binaryInativityTime = WriteInformationBuilder.WriteInativityTime(generalInfo.AutoActivation);

                Packet eepromWriteInativityTime = mem.WriteEEPROM(RegionToRead.INATIVITY_TIME,
                    binaryInativityTime.Length,
                    binaryInativityTime);

                byte[] answerWriteInativityTime = await TryToExchangeInfo(eepromWriteInativityTime);
                if (!mem.CheckWriteAnswer(answerWriteInativityTime, RegionToRead.INATIVITY_TIME)) _anErrorOccurred = true;

                // Memória 1FEF - Modo dos sensores

                byte[] binarySensorMode = WriteInformationBuilder.WriteSensorsMode(generalInfo.SensorsConnection);

                Packet eepromWriteSensorMode = mem.WriteEEPROM(RegionToRead.SENSORS_MODE,
                    binarySensorMode.Length,
                    binarySensorMode);

                byte[] answerWriteSensorMode = await TryToExchangeInfo(eepromWriteSensorMode);
                if (!mem.CheckWriteAnswer(answerWriteSensorMode, RegionToRead.SENSORS_MODE)) _anErrorOccurred = true;

                // Memória 1FF0 - Entry Time
                byte[] binaryEntryTime = WriteInformationBuilder.WriteEntryTime(generalInfo.Timing, Central.Model);
                // The entry-time region is chosen exactly as in Request, and the write answer is
                // checked against the chosen region.
                RegionToRead memoryRegion = RegionToRead.MASTER_PASSWORD;
                if (Central.Model == "AMT 4010 Smart")
                {
                    memoryRegion = RegionToRead.ENTRY_TIME;
                }
                else
                {
                    memoryRegion = RegionToRead.ENTRY_TIME_2018;
                }
                Packet eepromWriteEntryTime = mem.WriteEEPROM(memoryRegion,
                    binaryEntryTime.Length,
                    binaryEntryTime);

                byte[] answerWriteEntryTime = await TryToExchangeInfo(eepromWriteEntryTime);
                if (!mem.CheckWriteAnswer(answerWriteEntryTime, memoryRegion)) _anErrorOccurred = true;

                // Memória 1FF4 - SirenTime

                byte[] binarySirenTime = WriteInformationBuilder.WriteSirenTime(generalInfo.Timing);

                // The siren and exit times are both built from Timing but written to separate
                // regions, whereas Request reads them as one four-byte block.
                Packet eepromWriteSirenTime = mem.WriteEEPROM(RegionToRead.SIREN_TIME,
                    binarySirenTime.Length,
                    binarySirenTime);

                byte[] answerWriteSirenTime = await TryToExchangeInfo(eepromWriteSirenTime);
                if (!mem.CheckWriteAnswer(answerWriteSirenTime, RegionToRead.SIREN_TIME)) _anErrorOccurred = true;

                // Exit Time

                byte[] binaryExitTime = WriteInformationBuilder.WriteExitTime(generalInfo.Timing);

                Packet eepromWriteExitTime = mem.WriteEEPROM(RegionToRead.EXIT_TIME,
                    binaryExitTime.Length,
                    binaryExitTime);

                byte[] answerWriteExitTime = await TryToExchangeInfo(eepromWriteExitTime);
                if (!mem.CheckWriteAnswer(answerWriteExitTime, RegionToRead.EXIT_TIME)) _anErrorOccurred = true;

                // Memória 1FF8 - SirenCurrentMode
                if (Central.Model == "AMT 4010 Smart")
                {
                    byte[] binarySirenCurrent = WriteInformationBuilder.WriteSirenCurrent(generalInfo.SirenCurrentMode);

                    Packet eepromWriteSirenCurrent = mem.WriteEEPROM(RegionToRead.SIREN_CURRENT,
                        binarySirenCurrent.Length,
                        binarySirenCurrent);

                    byte[] answerWriteSirenCurrent = await TryToExchangeInfo(eepromWriteSirenCurrent);
                    if (!mem.CheckWriteAnswer(answerWriteSirenCurrent, RegionToRead.SIREN_CURRENT))
                        _anErrorOccurred = true;
                }

                // Memória 1FF9 - Closing Events
                byte[] binaryClosingEvents = WriteInformationBuilder.WriteClosingEvents(generalInfo.ClosingEvents, Central.Model);

                var closingRegion = RegionToRead.CLOSING_EVENTS;

                Packet eepromWriteClosingEvents = mem.WriteEEPROM(closingRegion,
                    binaryClosingEvents.Length,
                    binaryClosingEvents);

                byte[] answerWriteClosingEvents = await TryToExchangeInfo(eepromWriteClosingEvents);
                if (!mem.CheckWriteAnswer(answerWriteClosingEvents, RegionToRead.CLOSING_EVENTS)) _anErrorOccurred = true;

                // Memória 1FFF - Opening Events
                byte[] binaryOpeningEvents = WriteInformationBuilder.WriteOpeningEvents(generalInfo.OpeningEvents, Central.Model);

                var openingRegion = RegionToRead.OPENING_EVENTS;

                Packet eepromWriteOpeningEvents = mem.WriteEEPROM(openingRegion,
                    binaryOpeningEvents.Length,
                    binaryOpeningEvents);

                byte[] answerWriteOpeningEvents = await TryToExchangeInfo(eepromWriteOpeningEvents);
                if (!mem.CheckWriteAnswer(answerWriteOpeningEvents, RegionToRead.OPENING_EVENTS)) _anErrorOccurred = true;

                if (Central.Model == "AMT 4010 Smart")
                {
                    // For the Smart model, the supervision time is written first.
                    // BITS_CONFIG_BYTE_9 then gets a read-modify-write.
                    byte[] binarySmartSupervisionTime = WriteInformationBuilder.WriteSmartSupervisionTime(generalInfo.SmartSupervisionTime);

                    Packet eepromWrite = mem.WriteEEPROM(RegionToRead.SMART_SUPERVISION_TIME, binarySmartSupervisionTime.Length, binarySmartSupervisionTime);
                    byte[] answer = await TryToExchangeInfo(eepromWrite);
                    if (!mem.CheckWriteAnswer(answer, RegionToRead.SMART_SUPERVISION_TIME)) _anErrorOccurred = true;

                    Packet askEEPROM = readMem.ReadEEPROM(RegionToRead.BITS_CONFIG_BYTE_9, 1);

                    byte[] eepromBytess = await TryToExchangeInfo(askEEPROM);

                    if (!Interpreter.VerifyExpectedPacket(eepromBytess, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                    {
                        _anErrorOccurred = true;
                    }
                    else
                    {
                    // The byte at index 4 of the read answer is the stored value. Only bit 0 is
                    // replaced, with the BlockadeRemoteControl flag, so the other seven bits are
                    // written back as read. Convert.ToBoolean accepts "True" or "False" in any
                    // letter case, returns false for a null string and throws on any other text.
                    byte eepromDataMem = eepromBytess[4];

                    byte[] binaryBit = new byte[]
                    {
                    WriteInformationBuilder.InsertBitIntoByte(eepromDataMem, 0,
                        Convert.ToBoolean(generalInfo.Blockade.Items.Find(x => x.Key == ItemKeys.BlockadeRemoteControl).Value))
                    };

                    Packet eepromWriteBit = mem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_9, binaryBit.Length, binaryBit);
                    byte[] answerBit = await TryToExchangeInfo(eepromWriteBit);
                    if (!mem.CheckWriteAnswer(answerBit, RegionToRead.BITS_CONFIG_BYTE_9)) _anErrorOccurred = true;
                    }

                    // Barramento AB
                    byte[] busABByte = new byte[] { 0 };
                    // The bus byte starts at zero and is not read from the device first, so all
                    // eight bits come from the wrapper. BusA_B_P1 to BusA_B_P8 go to bits 0 to 7,
                    // one InsertBitIntoByte call each, and a flag absent from DeviceBusAB throws.
                    busABByte[0] =
                        WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 0,
                            Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P1).Value));

                    busABByte[0] =
                        WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 1,
                            Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P2).Value));

                    busABByte[0] =
                        WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 2,
                            Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P3).Value));

                    busABByte[0] =
                        WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 3,
                            Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P4).Value));

                    busABByte[0] =
                        WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 4,
                            Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P5).Value));

                    busABByte[0] =
                        WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 5,
                            Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P6).Value));

                    busABByte[0] =
                       WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 6,
                           Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P7).Value));

                    busABByte[0] =
                       WriteInformationBuilder.InsertBitIntoByte(busABByte[0], 7,
                           Convert.ToBoolean(general.DeviceBusAB.Items.Find(x => x.Key == ItemKeys.BusA_B_P8).Value));
                    // The assembled byte replaces the whole BITS_CONFIG_BYTE_8 region.
                    Packet eepromWriteBusABBit = mem.WriteEEPROM(RegionToRead.BITS_CONFIG_BYTE_8, busABByte.Length, busABByte);
                    byte[] busABBit = await TryToExchangeInfo(eepromWriteBusABBit);
                    if (!mem.CheckWriteAnswer(busABBit, RegionToRead.BITS_CONFIG_BYTE_8)) _anErrorOccurred = true;
                }


                // This uses the same version gate as Request, but here it runs outside any try, so
                // a version that does not parse throws out of Update.
                float version = float.Parse(Central.Version, CultureInfo.InvariantCulture.NumberFormat);
                if (Central.Model == "AMT 2018 E/EG" && version >= 6.3f)
                {
                    /// Leitura dos GPRS Flags
                    Packet askGPRSFlags = readMem.ReadEEPROM(RegionToRead.GPRS_FLAGS, 1);

                    byte[] binaryGPRSFlags = await TryToExchangeInfo(askGPRSFlags);

                    if (Interpreter.VerifyExpectedPacket(binaryGPRSFlags, CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER))
                    {
                        // Read-modify-write of the GPRS flags byte: only bit 5 takes the
                        // timezone-presence value and the remaining bits keep what the device
                        // returned.
                        byte eepromDataMemGPRSFlags = binaryGPRSFlags[4];

                        // Timezone
                        eepromDataMemGPRSFlags = WriteInformationBuilder.InsertBitIntoByte(
                            eepromDataMemGPRSFlags, 5,
                            Convert.ToBoolean(generalInfo.TimezoneConfiguration.Find(x => x.Key == ItemKeys.TimezonePrescenceSupported).Value));
                        
                        byte[] binaryTimezonePrescence = new byte[] { eepromDataMemGPRSFlags };

                        Packet eepromWriteTimezonePrescence = mem.WriteEEPROM(RegionToRead.GPRS_FLAGS, binaryTimezonePrescence.Length, binaryTimezonePrescence);
                        byte[] prescenceAnswer = await TryToExchangeInfo(eepromWriteTimezonePrescence);
                        if (!mem.CheckWriteAnswer(prescenceAnswer, RegionToRead.GPRS_FLAGS)) _anErrorOccurred = true;

                    }
                    else
                    {
                        // When the flags read fails, only the presence write is skipped; the
                        // timezone value below is still written.
                        _anErrorOccurred = true;
                    }

                    

                    // 1F48
                    byte[] binaryTimezonei1F48 = WriteInformationBuilder.WriteTimezone(
                        generalInfo.TimezoneConfiguration.Find(x => x.Key == ItemKeys.Timezone));

                    // The timezone item is looked up by key and written to the TIMEZONE region.
                    Packet eepromWriteTimezonei1F48 = mem.WriteEEPROM(RegionToRead.TIMEZONE, binaryTimezonei1F48.Length,
                        binaryTimezonei1F48);

                    byte[] answerTimezonei1F48 = await TryToExchangeInfo(eepromWriteTimezonei1F48);
                    if (!mem.CheckWriteAnswer(answerTimezonei1F48, RegionToRead.TIMEZONE)) _anErrorOccurred = true;
                }

                // Only one message is added, however many steps failed. Update returns nothing, so
                // ProtocolErrors is the only sign of a failed write.
                if (_anErrorOccurred)
                    Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[23]);
            }
        }

        /// <summary>
        /// The return value means failure, not success: true when the clock answer was wrong on the
        /// local path. For AMT 8000 and ANM 24 NET, the delegate's result is passed through
        /// unchanged.
        /// </summary>
        public async Task<Boolean> ConfigureDateTime(GeneralWrapper general)
        {
            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                var generalInformationAmt8000 = new GeneralInformationAmt8000(Central);
                _anErrorOccurred = await generalInformationAmt8000.ConfigureDateTime(general);
            }
            else
            {
                if (!Central.IsConnected)
                {
                    if (Central.IsRemoteConnection) await Central.ConnectAsyncRemote();
                    else await Central.ConnectAsync();
                }

                _anErrorOccurred = false;

                byte[] dateTime = WriteInformationBuilder.WriteClockAdjust(general.DateTimeConfiguration);
                // The clock data is sent inside an IP-communication packet. Success is judged only
                // by whether answer byte 3 equals the clock-adjust answer code; a mismatch adds
                // message 39.
                Packet packettoConfigDateTime = new Packet(CommandTypes.CMD_IP_COMMUNICATION, dateTime);
                if ((await TryToExchangeInfo(packettoConfigDateTime))[3] != (byte)CommandTypes.CMD_LOCAL_CLOCK_ADJUST_ANSWER)
                {
                    _anErrorOccurred = true;
                    Central.ProtocolErrors.ErrorList.Add(_errors.ErrorDictionary[39]);
                }

            }
            return _anErrorOccurred;
        }

        /// <summary>
        /// Wraps a command in an IP-communication packet. CMD_LOCAL_MENU_FUNCTIONS gets the
        /// SIREN_STATUS data type as a second byte; any other command, such as the CMD_LOCAL_STATUS
        /// that Request sends, goes as its single byte.
        /// </summary>
        public  Packet CreateInfoPacket(CommandTypes command)
        {
            if (command == CommandTypes.CMD_LOCAL_MENU_FUNCTIONS)
            {
                byte[] dataField = { (byte)command, (byte)DataTypes.SIREN_STATUS };
                return new Packet(CommandTypes.CMD_IP_COMMUNICATION, dataField);
            }

            byte[] dataFieldGeneral = { (byte)command };
            return new Packet(CommandTypes.CMD_IP_COMMUNICATION, dataFieldGeneral);

        }
    }
}
