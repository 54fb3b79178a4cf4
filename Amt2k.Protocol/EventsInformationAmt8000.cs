using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Reads the AMT 8000 event buffer and camera photos. Each public call makes at most three
    /// attempts and reconnects first if the link is down.
    /// </summary>
    public class EventsInformationAmt8000 : InformationBase
    {
        // Events answered per request: 16 records of 15 bytes fit one answer
        private const int EventsPerPacket = 16;

        public EventsInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Reads the write pointer, then asks for the events in batches of 16 indexes. Each attempt
        /// starts over with a new wrapper. After three failed attempts the result is null. A
        /// pointer of zero returns an empty wrapper.
        /// </summary>
        public async Task<EventsWrapper> Request()
        {
            var downloadTries = 0;
            var success = false;

            while (!success && downloadTries < 3)
            {
                try
                {
                    _anErrorOccurred = false;

                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    var eventsWrapper = new EventsWrapper();

                    // Write pointer: index of the next event to be stored, i.e. the number of stored events
                    var packet = new Packet(CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS_PONTEIRO_ESCRITA, new byte[] { 0x00 }, Central.IsRemoteConnection);
                    var pointerData = await TryToExchangeInfo(packet);
                    var numberOfEvents = 0;
                    if (InterpreterAmt8000.VerifyExpectedPacket(pointerData, CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS_PONTEIRO_ESCRITA))
                        numberOfEvents = (pointerData[9] << 8) | pointerData[10];
                    else
                        _anErrorOccurred = true;

                    // The loop stops at the first rejected batch, so a partial wrapper is never
                    // returned. With 300 events this makes 19 requests.
                    for (var first = 0; first < numberOfEvents && !_anErrorOccurred; first += EventsPerPacket)
                    {
                        // Only the last batch is short. With 300 events it starts at index 288 and
                        // asks for 12.
                        var size = Math.Min(EventsPerPacket, numberOfEvents - first);
                        var indexes = new byte[size * 2];
                        for (var i = 0; i < size; i++)
                        {
                            // Each index goes out as two bytes, high byte first. Index 300 is sent
                            // as 0x01, 0x2C.
                            indexes[i * 2] = (byte)((first + i) >> 8);
                            indexes[i * 2 + 1] = (byte)(first + i);
                        }

                        packet = new Packet(CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS, indexes, Central.IsRemoteConnection);
                        var eventsData = await TryToExchangeInfo(packet);
                        if (InterpreterAmt8000.VerifyExpectedPacket(eventsData, CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS))
                            InterpreterAmt8000.ReadEventBuffer(eventsData, eventsWrapper, size, Central.Model);
                        else
                            _anErrorOccurred = true;
                    }

                    // Every failed attempt adds its own error 21 entry, so three failures leave
                    // three entries.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[21]);
                    }
                    else
                    {
                        success = true;
                        return eventsWrapper;
                    }
                }
                catch (Exception)
                {
                    // An exception counts as an attempt, but no protocol error is recorded for it.
                    downloadTries++;
                    success = false;
                }
            }

            return null;
        }

        /// <summary>
        /// Fetches one photo of an event fragment by fragment. Returns the fragments in request
        /// order, or null after a NACK or three failed attempts.
        /// </summary>
        public async Task<List<byte[]>> DownloadImage(int eventId, int imageId)
        {
            var downloadTries = 0;

            while (downloadTries < 3)
            {
                try
                {
                    _anErrorOccurred = false;

                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    var fragments = new List<byte[]>();
                    // Starting at 1 makes sure fragment 0 is always requested. Its answer then
                    // sets the real count.
                    var numberOfFragments = 1;

                    for (var fragment = 0; fragment < numberOfFragments && !_anErrorOccurred; fragment++)
                    {
                        // The event id is sent as two bytes big-endian, the image id as a single
                        // byte, and the fragment number as two bytes.
                        var data = new byte[] { (byte)(eventId >> 8), (byte)eventId, (byte)imageId, (byte)(fragment >> 8), (byte)fragment };
                        var packet = new Packet(CommandTypesAmt8000.CMD_READ_CAMERA_ENVIA_FOTO, data, Central.IsRemoteConnection);
                        var result = await TryToExchangeInfo(packet);

                        if (InterpreterAmt8000.VerifyExpectedPacket(result, CommandTypesAmt8000.CMD_READ_CAMERA_ENVIA_FOTO))
                        {
                            // [8..9] number of fragments of the photo, then this fragment's bytes up to the end of the payload
                            numberOfFragments = (result[8] << 8) | result[9];
                            // The payload length in bytes 4 and 5, minus 4, gives this fragment's
                            // size. For example, 0x01, 0x04 is 260, so 256 bytes are copied from
                            // offset 10.
                            var fragmentData = new byte[((result[4] << 8) | result[5]) - 4];
                            Array.Copy(result, 10, fragmentData, 0, fragmentData.Length);
                            fragments.Add(fragmentData);
                        }
                        else if (InterpreterAmt8000.VerifyExpectedPacket(result, CommandTypesAmt8000.CMD_NACK))
                        {
                            // A NACK ends the download at once with no retry. Its reason comes
                            // from byte 8.
                            Central.ProtocolErrors.ErrorList.Add(ErrorsNameAmt8000.GiveMeTheName((ErrorsTypeAmt8000)result[8]));
                            return null;
                        }
                        else
                        {
                            // Any other answer fails the attempt. The next attempt begins again at
                            // fragment 0 with an empty list.
                            _anErrorOccurred = true;
                        }
                    }

                    if (!_anErrorOccurred)
                    {
                        return fragments;
                    }

                    downloadTries++;
                }
                catch (Exception)
                {
                    downloadTries++;
                }
            }

            return null;
        }
    }
}
