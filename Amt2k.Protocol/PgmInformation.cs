/*
 * Reads and writes a panel's PGM output configuration through EEPROM regions, choosing the path
 * from Central.Model. AMT 8000 and ANM 24 NET are handed to PgmInformationAmt8000 for Request and
 * UpdateSync. Other models read and write here, and AMT 4010 Smart adds the expander-event and
 * partition regions. Request decodes the raw answers with Interpreter and makes up to three
 * attempts, while the write methods encode with WriteInformationBuilder and check each answer.
 * Failures become entries in Central.ProtocolErrors.ErrorList, and the _anErrorOccurred field
 * carries the failure state between the steps of one call.
 */
#region

using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

#endregion

namespace Amt2k.Protocol
{
    public class PgmInformation : InformationBase, IInformation<PgmWrapper>
    {
        public PgmInformation(ICentralInformation central) : base(central)
        {
        }

        /// <summary>
        /// Returns the decoded PgmWrapper, or null once three attempts have failed; with a fake
        /// connection it returns a fixed sample after a 500 ms delay without talking to the panel.
        /// </summary>
        public async  Task<PgmWrapper> Request()
        {

            if (Central.IsFakeConnection == false)
            {
                if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
                {
                    var informationAmt8000 = new PgmInformationAmt8000(Central);
                    var retorno = await informationAmt8000.Request();
                    return retorno;
                }
                // Each attempt either returns or increments downloadTries, so failures on attempts
                // one and two followed by a success on the third return the wrapper, while three
                // failures fall out of the loop to return null.
                var downloadTries = 0;
                var downloadComplete = false;

                while (downloadComplete == false && downloadTries < 3)
                {
                    try
                    {
                        // Connects only when disconnected, choosing remote or local from
                        // IsRemoteConnection; a connect that throws is caught below and counts as
                        // a failed attempt.
                        if (Central.IsConnected == false)
                        {
                            if (Central.IsRemoteConnection == true)
                            {
                                await Central.ConnectAsyncRemote();
                            }
                            else
                            {
                                await Central.ConnectAsync();
                            }
                        }

                        // Cleared at the start of every attempt so a failure from an earlier
                        // attempt does not fail this one.
                        _anErrorOccurred = false;
                        var readMem = new EEPROM();
                        var pgmWrapper = new PgmWrapper();
                        var readPgmWrapperData1 =
                            await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.PGM_OUTPUT_CONFIG1, 3));
                        var readPgmWrapperData2 =
                            await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.PGM_OUTPUT_CONFIG2, 16));

                        // Both raw answers are decoded together with the model; a null result
                        // marks the attempt failed, but execution still continues into the AMT
                        // 4010 Smart block below.
                        if ((pgmWrapper = Interpreter.ReadPgmWrapper(readPgmWrapperData1, readPgmWrapperData2, Central.Model)) == null)
                        {
                            _anErrorOccurred = true;
                        }

                        if (Central.Model == "AMT 4010 Smart")
                        {
                            var readExpanderData =
                                await
                                    TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.PGM_EXPANDER_EVENTS, 16));
                            var expanderItems = Interpreter.ReadExpanderEvents(readExpanderData);

                            if (expanderItems == null)
                            {
                                _anErrorOccurred = true;
                            }
                            else
                            {
                                // Expander item i goes to PGMs[i + 3], so items 0..15 fill entries
                                // 3..18; PGMs needs at least 19 entries, otherwise the indexing
                                // throws and the catch counts the attempt as failed.
                                for (var i = 0; i < 16; i++)
                                {
                                    pgmWrapper.PGMs[i + 3].ActivationEvent = expanderItems[i];
                                }
                            }

                            var readPrmGData =
                                await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.PMG_PARTITION, 3));

                            // The partition data is merged into the existing wrapper, and the
                            // result replaces pgmWrapper; a null result marks the attempt failed.
                            pgmWrapper = Interpreter.ReadPgmPartitionsAmt4010(readPrmGData, pgmWrapper);

                            if (pgmWrapper == null)
                            {
                                _anErrorOccurred = true;
                            }
                        }
                        


                        if (_anErrorOccurred == true)
                        {
                            downloadTries = downloadTries + 1;
                            downloadComplete = false;
                            // Error 14 is appended once per failed decode, so three failed
                            // attempts add it three times.
                            Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[14]);
                        }

                        else
                        {
                            downloadComplete = true;
                            return pgmWrapper;
                        }
                    }
                    catch (Exception)
                    {
                        // An exception counts as an attempt but adds no entry to ErrorList.
                        downloadTries = downloadTries + 1;
                        downloadComplete = false;
                    }
                }
            }
            else
            {
                // Fixed sample with a single PGM and an empty holiday list, deserialized with
                // Newtonsoft.Json on every call so each caller receives a new object.
                const string data = "{\"PGMs\":[{\"Id\":1,\"Name\":\"PGM 1\",\"Active\":null,\"Password\":null,\"OperationMode\":{\"Id\":\"0\",\"Value\":\"0\",\"Key\":\"PGM_OPERATIONMODE\",\"Name\":\"\",\"TargetType\":\"RadioButton\",\"HasValue\":true},\"ActivationEvent\":{\"Id\":\"0\",\"Value\":\"7\",\"Key\":\"PGM_ACTIVATIONEVENT\",\"Name\":\"\",\"TargetType\":\"RadioButton\",\"HasValue\":true},\"Time\":{\"Id\":\"0\",\"Value\":\"5\",\"Key\":\"PGM_TIME\",\"Name\":\"Tempo\",\"TargetType\":\"Text\",\"HasValue\":true},\"Partition\":null,\"Partitions\":[],\"ScheduledOnOff\":[]}],\"Holidays\":[]}";
                var retorno = Newtonsoft.Json.JsonConvert.DeserializeObject<PgmWrapper>(data);
                await Task.Delay(500);
                return retorno;
            }

            // Reached only after three failed attempts on a real connection.
            return null;
        }

        /// <summary>
        /// Writes the wrapper and returns true when any write check failed, false when all passed;
        /// index is used only on the AMT 8000 and ANM 24 NET path, and there is no try/catch here,
        /// so exceptions reach the caller.
        /// </summary>
        public async  Task<bool> UpdateSync(PgmWrapper pgmWrapper, int index)
        {
            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                var informationAmt8000 = new PgmInformationAmt8000(Central);
                return await informationAmt8000.UpdateSync(pgmWrapper, index);
            }
            // Each failed check only ever sets the flag to true, so it must be cleared before the
            // writes begin.
            _anErrorOccurred = false;

            if (Central.IsConnected == false)
            {
                if (Central.IsRemoteConnection == false)
                {
                    await Central.ConnectAsync();
                }
                else
                {
                    await Central.ConnectAsyncRemote();
                }
            }

            var memory = new EEPROM();
            var data1 = WriteInformationBuilder.WritePgmWrapper1(pgmWrapper, Central.Model);
            var readAnswer1 = await TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PGM_OUTPUT_CONFIG1, data1.Length, data1));

            // A rejected write does not stop the sequence; the later regions are still written,
            // and the failure shows only in the flag.
            if (!memory.CheckWriteAnswer(readAnswer1, RegionToRead.PGM_OUTPUT_CONFIG1)) { _anErrorOccurred = true; }

            if (Central.Model == "AMT 4010 Smart")
            {
                #region AMT 4010

                // AMT 4010 Smart writes three more regions in this order: expander events, the
                // second output-config block, then partitions, each checked on its own.
                var data2 = WriteInformationBuilder.WritePgmEventsFrom9to19(pgmWrapper);
                var readAnswer2 = await TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PGM_EXPANDER_EVENTS, data2.Length, data2));

                if (!memory.CheckWriteAnswer(readAnswer2, RegionToRead.PGM_EXPANDER_EVENTS)) { _anErrorOccurred = true; }

                var data3 = WriteInformationBuilder.WritePgmWrapper2(pgmWrapper);
                var readAnswer3 = await
                    TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PGM_OUTPUT_CONFIG2, data3.Length, data3));

                if (!memory.CheckWriteAnswer(readAnswer3, RegionToRead.PGM_OUTPUT_CONFIG2)) { _anErrorOccurred = true; }

                var data4 = WriteInformationBuilder.WritePgmPartitionAmt4010(pgmWrapper);
                var readAnswer4 =
                    await
                        TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PMG_PARTITION, data4.Length, data4));

                if (!memory.CheckWriteAnswer(readAnswer4, RegionToRead.PMG_PARTITION)) { _anErrorOccurred = true; }
                #endregion
            }

            if (_anErrorOccurred == true)
            {
                // Error 27 is added once per call, however many of the writes failed.
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[27]);
            }

            // The sense is inverted relative to success: true means at least one write was
            // rejected.
            return _anErrorOccurred;
        }

        /// <summary>
        /// Runs the same write sequence as UpdateSync but returns no result; for AMT 8000 and ANM
        /// 24 NET the method does nothing.
        /// </summary>
        public async Task Update(PgmWrapper pgmWrapper)
        {
            if (Central.Model != "AMT 8000" && Central.Model != "ANM 24 NET")
            {
                _anErrorOccurred = false;
                if (Central.IsConnected == false)
                {
                    if (Central.IsRemoteConnection == false)
                    {
                        await Central.ConnectAsync();
                    }
                    else
                    {
                        await Central.ConnectAsyncRemote();
                    }
                }

                var memory = new EEPROM();
                var data1 = WriteInformationBuilder.WritePgmWrapper1(pgmWrapper, Central.Model);
                var readAnswer1 = await TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PGM_OUTPUT_CONFIG1, data1.Length,
                    data1));

                if (!memory.CheckWriteAnswer(readAnswer1, RegionToRead.PGM_OUTPUT_CONFIG1)){ _anErrorOccurred = true;}

                if (Central.Model == "AMT 4010 Smart")
                {
                    #region AMT 4010

                    var data2 = WriteInformationBuilder.WritePgmEventsFrom9to19(pgmWrapper);
                    var readAnswer2 =
                        await TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PGM_EXPANDER_EVENTS, data2.Length, data2));

                    if (!memory.CheckWriteAnswer(readAnswer2, RegionToRead.PGM_EXPANDER_EVENTS)) { _anErrorOccurred = true; }

                    var data3 = WriteInformationBuilder.WritePgmWrapper2(pgmWrapper);
                    var readAnswer3 =
                        await
                            TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PGM_OUTPUT_CONFIG2, data3.Length, data3));

                    if (!memory.CheckWriteAnswer(readAnswer3, RegionToRead.PGM_OUTPUT_CONFIG2)) { _anErrorOccurred = true; }

                    var data4 = WriteInformationBuilder.WritePgmPartitionAmt4010(pgmWrapper);
                    var readAnswer4 =
                        await
                            TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PMG_PARTITION, data4.Length, data4));

                    if (!memory.CheckWriteAnswer(readAnswer4, RegionToRead.PMG_PARTITION)) { _anErrorOccurred = true; }
                    #endregion
                }

                // Because this method returns nothing, callers learn of a failed write only from
                // the error 27 entry in ErrorList.
                if (_anErrorOccurred == true)
                {
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[27]);
                }
            }
        }
    }
}
