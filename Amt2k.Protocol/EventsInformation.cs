/*
 * Downloads a central's event log. Two models delegate to EventsInformationAmt8000. Every other
 * model reads eleven consecutive EEPROM regions, keeps the raw replies in region order and passes
 * the whole list to Interpreter.ReadEventsBufferWrapper, which produces one EventsWrapper. Up to
 * three attempts are made, and each one repeats all eleven reads from the start. A refresh is sent
 * to the central partway through each pass. Fake mode returns a fixed four-event sample after a
 * longer delay, and DownloadImage is always delegated. Failures show only as error-list entries
 * and a null result.
 */
using Amt2k.Protocol.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Uses Central, Interpreter, TryToExchangeInfo and the _anErrorOccurred flag inherited from
    /// InformationBase, so one instance shares that flag across its calls.
    /// </summary>
    public class EventsInformation : InformationBase
    {
        public EventsInformation(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Returns null when all three attempts fail. Because a parse with no events counts as a
        /// failure, a central whose log is empty also gives null, after three attempts and three
        /// entry-21 errors.
        /// </summary>
        public async Task<EventsWrapper> Request()
        {
            EventsWrapper returnStatusModel = null;
            if (!Central.IsFakeConnection)
            {
                // Both listed models take the delegated route with an exact string match; every
                // other model name, including null, reads the eleven buffers directly.
                if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
                {
                    EventsInformationAmt8000 eventsInformation = new EventsInformationAmt8000(Central);
                    returnStatusModel = await eventsInformation.Request();
                }
                else
                {
                    bool downloadSuccess = false;
                    int downloadTries = 0;
                    // An attempt succeeds only when all eleven reads and the refresh finish
                    // without an exception and the parse yields at least one event; anything else
                    // costs one of the three attempts.
                    while (!downloadSuccess && downloadTries < 3)
                    {
                        try
                        {
                            // The connection is checked at the start of each attempt, so a link
                            // lost midway through a failed pass is reopened before the reads start
                            // again from buffer 1.
                            if (!Central.IsConnected)
                            {
                                if (Central.IsRemoteConnection)
                                    await Central.ConnectAsyncRemote();
                                else
                                    await Central.ConnectAsync();
                            }

                            // Cleared before every attempt so that an earlier failure on this
                            // instance does not mark a good pass as failed.
                            _anErrorOccurred = false;
                            var readMem = new EEPROM();

                            // The list holds the replies in request order, buffer 1 first, and the
                            // interpreter receives them in that order, so reordering the reads
                            // changes its input.
                            var readEventsBufferDataList = new List<Byte[]>();
                            // Ten reads ask for 189 bytes each and the last asks for 157, so a
                            // full pass requests 10 × 189 + 157 = 2047 bytes over eleven
                            // exchanges.
                            var readPacket1 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_1, 189);
                            // Each exchange is awaited before the next begins, and replies are not
                            // checked one by one. Only the combined parse after all eleven decides
                            // success, while an exception from any exchange abandons the rest of
                            // the pass.
                            var recievedBytes1 = await TryToExchangeInfo(readPacket1);
                            readEventsBufferDataList.Add(recievedBytes1);
                            var readPacket2 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_2, 189);
                            var recievedBytes2 = await TryToExchangeInfo(readPacket2);
                            readEventsBufferDataList.Add(recievedBytes2);
                            var readPacket3 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_3, 189);
                            var recievedBytes3 = await TryToExchangeInfo(readPacket3);
                            readEventsBufferDataList.Add(recievedBytes3);
                            var readPacket4 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_4, 189);
                            var recievedBytes4 = await TryToExchangeInfo(readPacket4);
                            readEventsBufferDataList.Add(recievedBytes4);
                            var readPacket5 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_5, 189);
                            var recievedBytes5 = await TryToExchangeInfo(readPacket5);
                            readEventsBufferDataList.Add(recievedBytes5);

                            // The refresh is part of every attempt, after the fifth read and
                            // before the sixth. If it throws, the attempt ends in the catch just
                            // as a failed read would.
                            await Central.SendRefresh();

                            var readPacket6 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_6, 189);
                            var recievedBytes6 = await TryToExchangeInfo(readPacket6);
                            readEventsBufferDataList.Add(recievedBytes6);
                            var readPacket7 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_7, 189);
                            var recievedBytes7 = await TryToExchangeInfo(readPacket7);
                            readEventsBufferDataList.Add(recievedBytes7);
                            var readPacket8 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_8, 189);
                            var recievedBytes8 = await TryToExchangeInfo(readPacket8);
                            readEventsBufferDataList.Add(recievedBytes8);
                            var readPacket9 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_9, 189);
                            var recievedBytes9 = await TryToExchangeInfo(readPacket9);
                            readEventsBufferDataList.Add(recievedBytes9);
                            var readPacket10 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_10, 189);
                            var recievedBytes10 = await TryToExchangeInfo(readPacket10);
                            readEventsBufferDataList.Add(recievedBytes10);
                            // The eleventh read is the only one shorter than 189 bytes, so it is
                            // the one to adjust if the region layout changes.
                            var readPacket11 = readMem.ReadEEPROM(RegionToRead.EVENTS_BUFFER_11, 157);
                            var recievedBytes11 = await TryToExchangeInfo(readPacket11);
                            readEventsBufferDataList.Add(recievedBytes11);

                            // If the interpreter returned null, reading Events.Count would throw,
                            // and the catch would count that as a failed attempt without adding an
                            // error entry.
                            var eventsBufferWrapper = Interpreter.ReadEventsBufferWrapper(readEventsBufferDataList);
                            if (eventsBufferWrapper.Events.Count == 0)
                                _anErrorOccurred = true;
                            if (_anErrorOccurred)
                            {
                                downloadTries++;
                                downloadSuccess = false;
                                // Entry 21 is added only for a parse with no events, once per such
                                // attempt; exceptions caught below add nothing.
                                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[21]);
                            }
                            else
                            {
                                downloadSuccess = true;
                                returnStatusModel = eventsBufferWrapper;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // A caught exception uses up an attempt without recording anything, so
                            // a pass that always throws ends with a null result and no error
                            // entry.
                            downloadTries++;
                            downloadSuccess = false;
                        }
                    }
                }
            }
            else
            {
                // The fixed sample holds four events ordered from the latest to the earliest. Each
                // event has partition, event, zone or user, time, date and picture-count items,
                // with five of these also given as named properties.
                var sample = "{\"Events\":[{\"Items\":[{\"Id\":null,\"Value\":\"00\",\"Key\":\"EVENT_PARTITION\",\"Name\":\"Partição:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":\"3\",\"Value\":\"Desativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"10:05:19\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"14/09/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}],\"Date\":{\"Id\":null,\"Value\":\"14/09/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Time\":{\"Id\":null,\"Value\":\"10:05:19\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Name\":{\"Id\":\"3\",\"Value\":\"Desativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"User\":{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"PictureAssociated\":{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}},{\"Items\":[{\"Id\":null,\"Value\":\"00\",\"Key\":\"EVENT_PARTITION\",\"Name\":\"Partição:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":\"2\",\"Value\":\"Ativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"10:05:10\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"14/09/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}],\"Date\":{\"Id\":null,\"Value\":\"14/09/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Time\":{\"Id\":null,\"Value\":\"10:05:10\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Name\":{\"Id\":\"2\",\"Value\":\"Ativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"User\":{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"PictureAssociated\":{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}},{\"Items\":[{\"Id\":null,\"Value\":\"00\",\"Key\":\"EVENT_PARTITION\",\"Name\":\"Partição:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":\"1\",\"Value\":\"Desativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"08:45:22\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"14/09/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}],\"Date\":{\"Id\":null,\"Value\":\"14/09/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Time\":{\"Id\":null,\"Value\":\"08:45:22\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Name\":{\"Id\":\"1\",\"Value\":\"Desativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"User\":{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"PictureAssociated\":{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}},{\"Items\":[{\"Id\":null,\"Value\":\"00\",\"Key\":\"EVENT_PARTITION\",\"Name\":\"Partição:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":\"0\",\"Value\":\"Desativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"00:01:59\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"01/01/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}],\"Date\":{\"Id\":null,\"Value\":\"01/01/18\",\"Key\":\"EVENT_DATE\",\"Name\":\"Data:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Time\":{\"Id\":null,\"Value\":\"00:01:59\",\"Key\":\"EVENT_TIME\",\"Name\":\"Hora:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"Name\":{\"Id\":\"0\",\"Value\":\"Desativação pelo usuário\",\"Key\":\"EVENT_ID\",\"Name\":\"Evento:\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"User\":{\"Id\":null,\"Value\":\"000\",\"Key\":\"EVENT_ZONEORUSER\",\"Name\":\"Zona/usuário\",\"TargetType\":\"DisplayText\",\"HasValue\":true},\"PictureAssociated\":{\"Id\":null,\"Value\":\"0\",\"Key\":\"EVENT_PICTURE_ASSOCIATED\",\"Name\":\"Imagens associadas:\",\"TargetType\":\"DisplayText\",\"HasValue\":true}}]}";
                // A fresh EventsWrapper is deserialized on every call, so callers can change the
                // returned events without affecting later calls.
                returnStatusModel = JsonConvert.DeserializeObject<EventsWrapper>(sample);
                // The fake delay is 3000 ms, six times the 500 ms used by the other fake reads.
                await Task.Delay(3000);
            }

            // Holds the delegated result, the first successful parse, the sample, or null when
            // every direct attempt failed.
            return returnStatusModel;
        }

        /// <summary>
        /// Delegates to EventsInformationAmt8000 for every model, and in fake mode as well, because
        /// no check is made here. eventId and imageId are passed as given, and the returned list of
        /// byte arrays is returned unchanged.
        /// </summary>
        public async Task<List<byte[]>> DownloadImage(int eventId, int imageId)
        {
            EventsInformationAmt8000 eventsInformation = new EventsInformationAmt8000(Central);
            return await eventsInformation.DownloadImage(eventId, imageId);
        }
    }
}
