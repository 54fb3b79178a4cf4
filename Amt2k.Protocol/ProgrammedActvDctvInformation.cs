/*
 * Reads and writes a panel's programmed activation/deactivation settings as a single EEPROM
 * region. Request returns null for ANM 24 NET and AMT 8000. Otherwise it reads PROGRAMMED_ATV_DTV
 * with length 55, decodes the answer with Interpreter and makes up to three attempts; a fake
 * connection decodes a sample answer instead. Update skips ANM 24 NET, delegates AMT 8000 to
 * ProgrammedActvDctvInformationAmt8000 and writes the encoded wrapper for other models, recording
 * failures in Central.ProtocolErrors.ErrorList.
 */
#region

using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

#endregion

namespace Amt2k.Protocol
{
    public class ProgrammedActvDctvInformation : InformationBase, IInformation<ProgrammedActvDctvWrapper>
    {
        public ProgrammedActvDctvInformation(ICentralInformation central) : base(central)
        {
        }

        public async Task<ProgrammedActvDctvWrapper> Request()
        {

            if (Central.IsFakeConnection == false)
            {
                // Neither of these two models is read here; both return null at once, the same
                // result as three failed attempts.
                if (Central.Model == "ANM 24 NET")
                {
                    return null;
                }

                if (Central.Model == "AMT 8000")
                {
                    return null;
                }

                var downloadTries = 0;
                var downloadComplete = false;
                // Up to three attempts: a null decode adds error 19 and retries, an exception
                // retries without any error entry, and a successful decode returns at once.
                while (downloadComplete == false && downloadTries < 3)
                {
                    try
                    {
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
                        // Cleared on every attempt so one failed decode does not fail the next
                        // try.
                        _anErrorOccurred = false;
                        var readMem = new EEPROM();
                        var prgmdActvDcDctvWrapper = new ProgrammedActvDctvWrapper();
                        var readPrgmdActvDctvData =
                            await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.PROGRAMMED_ATV_DTV, 55));

                        // The decode result serves as both the null check and the return value;
                        // the wrapper created just above is replaced.
                        if ((prgmdActvDcDctvWrapper = Interpreter.ReadPrgmdActvDctvWrapper(readPrgmdActvDctvData)) == null)
                        {
                            _anErrorOccurred = true;
                        }

                        if (_anErrorOccurred == true)
                        {
                            downloadTries = downloadTries + 1;
                            downloadComplete = false;
                            Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[19]);
                        }

                        else
                        {
                            downloadComplete = true;
                            return prgmdActvDcDctvWrapper;
                        }
                    }
                    catch (Exception)
                    {
                        downloadTries = downloadTries + 1;
                        downloadComplete = false;
                    }
                }
            }
            else
            {
                // Demo mode: the programmed activation of the sample AMT 2018 E/EG, read from zeros.
                var retorno = Interpreter.ReadPrgmdActvDctvWrapper(SampleAnswer(55));
                // Adds a 500 ms pause before the demo result is returned.
                await Task.Delay(500);
                return retorno;
            }
            return null;
        }

        /// <summary>
        /// Writes with no retries and reports failure only through ErrorList.
        /// </summary>
        public async Task Update(ProgrammedActvDctvWrapper programmedActvDctvWrapper)
        {

            if (Central.Model == "ANM 24 NET")
            {
                return;
            }

            // For AMT 8000 no connection or flag handling happens here; everything is left to the
            // delegate.
            if (Central.Model == "AMT 8000")
            {
                var informationAmt8000 = new ProgrammedActvDctvInformationAmt8000(Central);
                await informationAmt8000.Update(programmedActvDctvWrapper);
            }


            else
            {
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
                _anErrorOccurred = false;
                var memory = new EEPROM();
                // The builder output is written as a whole, and its length sets the write length.
                var data = WriteInformationBuilder.ReadPrgmdActvDctvWrapper(programmedActvDctvWrapper);
                var readAnswer = await TryToExchangeInfo(memory.WriteEEPROM(RegionToRead.PROGRAMMED_ATV_DTV, data.Length, data));

                // A rejected write sets the flag, and error 32 is then added once for the call.
                if (!memory.CheckWriteAnswer(readAnswer, RegionToRead.PROGRAMMED_ATV_DTV)) { _anErrorOccurred = true; }

                if (_anErrorOccurred == true)
                {
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[32]);
                }
            }
        }
    }
}
