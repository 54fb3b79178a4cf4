/*
 * Reads the AMT 8000 push-event enable flags and turns them into fifteen boolean items. Request
 * connects if needed, sends CMD_READ_BUFFER_EVENTOS_PUSH_AMT_8000 with a one-byte 0xff payload,
 * and checks that the reply carries that same command. It then unpacks bits of reply bytes 9 and
 * 10 into EventPushWrapper.EventsPushList in item order. A wrong reply or an exception is retried
 * up to three times before null is returned.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public class EventsPushInformationAmt8000 : InformationBase, IInformation<EventPushWrapper>
    {
        public EventsPushInformationAmt8000(ICentralInformation central) : base(central)
        {
        }

        /// <summary>
        /// Unlike the other readers there is no fake-connection or model check here, so this runs
        /// against any connected panel.
        /// </summary>
        public async Task<EventPushWrapper> Request()
        {
            EventPushWrapper _events;
            var downloadTries = 0;
            var success = false;

            // At most three attempts: downloadTries rises on a wrong reply or an exception, and
            // success is set only just before returning.
            while (!success && downloadTries < 3)
            {
                try
                {
                    // Connects through the remote or local path matching
                    // Central.IsRemoteConnection, and only when not already connected. An
                    // exception from connecting lands in the catch and uses up an attempt.
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                        {
                            await Central.ConnectAsyncRemote();
                        }
                        else
                        {
                            await Central.ConnectAsync();

                        }
                    }
                    // Reset per attempt so that only this attempt's reply decides whether it
                    // fails.
                    _anErrorOccurred = false;
                    var eventsWrapper = new EventPushWrapper();

                    var tempBytes = new byte[1];
                    tempBytes[0] = 0xff;
                    var commandPacket = new Packet(CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS_PUSH_AMT_8000, tempBytes,
                        Central.IsRemoteConnection);
                    var receivedBytes = await TryToExchangeInfo(commandPacket);

                    // The reply must carry the same command code back; anything else marks the
                    // attempt failed. The reply is indexed up to byte 13 below, so a shorter reply
                    // throws when indexed, and the catch counts that as a failed attempt without
                    // logging it.
                    if (InterpreterAmt8000.VerifyExpectedPacket(receivedBytes, CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS_PUSH_AMT_8000))
                    {
                        // Each flag becomes the string "0" or "1" through Convert.ToString of the
                        // masked bit. Items 1–8 take bits 0–7 of byte 9 in order; for example,
                        // byte 9 = 0x05 (0000 0101) gives item1 "1", item2 "0", item3 "1" and
                        // items 4–8 "0".
                        var item1 = new Item(ItemKeys.Amt8000EventPush01, string.Empty, ItemType.Boolean);
                        item1.Value = Convert.ToString(receivedBytes[9] & 0x01);
                        eventsWrapper.EventsPushList.Add(item1);

                        var item2 = new Item(ItemKeys.Amt8000EventPush02, string.Empty, ItemType.Boolean);
                        item2.Value = Convert.ToString((receivedBytes[9] >> 1) & 0x01);
                        eventsWrapper.EventsPushList.Add(item2);

                        var item3 = new Item(ItemKeys.Amt8000EventPush03, string.Empty, ItemType.Boolean);
                        item3.Value = Convert.ToString((receivedBytes[9] >> 2) & 0x01);
                        eventsWrapper.EventsPushList.Add(item3);

                        var item4 = new Item(ItemKeys.Amt8000EventPush04, string.Empty, ItemType.Boolean);
                        item4.Value = Convert.ToString((receivedBytes[9] >> 3) & 0x01);
                        eventsWrapper.EventsPushList.Add(item4);

                        var item5 = new Item(ItemKeys.Amt8000EventPush05, string.Empty, ItemType.Boolean);
                        item5.Value = Convert.ToString((receivedBytes[9] >> 4) & 0x01);
                        eventsWrapper.EventsPushList.Add(item5);

                        var item6 = new Item(ItemKeys.Amt8000EventPush06, string.Empty, ItemType.Boolean);
                        item6.Value = Convert.ToString((receivedBytes[9] >> 5) & 0x01);
                        eventsWrapper.EventsPushList.Add(item6);

                        var item7 = new Item(ItemKeys.Amt8000EventPush07, string.Empty, ItemType.Boolean);
                        item7.Value = Convert.ToString((receivedBytes[9] >> 6) & 0x01);
                        eventsWrapper.EventsPushList.Add(item7);

                        var item8 = new Item(ItemKeys.Amt8000EventPush08, string.Empty, ItemType.Boolean);
                        item8.Value = Convert.ToString((receivedBytes[9] >> 7) & 0x01);
                        eventsWrapper.EventsPushList.Add(item8);

                        var item9 = new Item(ItemKeys.Amt8000EventPush09, string.Empty, ItemType.Boolean);
                        // Items 9–11 take bits 0–2 of byte 10.
                        item9.Value = Convert.ToString(receivedBytes[10] & 0x01);
                        eventsWrapper.EventsPushList.Add(item9);

                        var item10 = new Item(ItemKeys.Amt8000EventPush10, string.Empty, ItemType.Boolean);
                        item10.Value = Convert.ToString((receivedBytes[10] >> 1) & 0x01);
                        eventsWrapper.EventsPushList.Add(item10);

                        var item11 = new Item(ItemKeys.Amt8000EventPush11, string.Empty, ItemType.Boolean);
                        item11.Value = Convert.ToString((receivedBytes[10] >> 2) & 0x01);
                        eventsWrapper.EventsPushList.Add(item11);

                        // Item 12 takes bit 4, not bit 3, and items 13–15 follow with bits 5–7, so
                        // bit 3 of byte 10 is never read into the list.
                        var item12 = new Item(ItemKeys.Amt8000EventPush12, string.Empty, ItemType.Boolean);
                        item12.Value = Convert.ToString((receivedBytes[10] >> 4) & 0x01);
                        eventsWrapper.EventsPushList.Add(item12);

                        var item13 = new Item(ItemKeys.Amt8000EventPush13, string.Empty, ItemType.Boolean);
                        item13.Value = Convert.ToString((receivedBytes[10] >> 5) & 0x01);
                        eventsWrapper.EventsPushList.Add(item13);

                        var item14 = new Item(ItemKeys.Amt8000EventPush14, string.Empty, ItemType.Boolean);
                        item14.Value = Convert.ToString((receivedBytes[10] >> 6) & 0x01);
                        eventsWrapper.EventsPushList.Add(item14);

                        var item15 = new Item(ItemKeys.Amt8000EventPush15, string.Empty, ItemType.Boolean);
                        item15.Value = Convert.ToString((receivedBytes[10] >> 7) & 0x01);
                        eventsWrapper.EventsPushList.Add(item15);

                        var pushEventStatus = receivedBytes[13];
                        var pushEventStatus1 = receivedBytes[13];

                        var hexModel = "";
                        if (Central.Model == "ANM 24 NET")
                        {
                            hexModel = BitConverter.ToString(new byte[] { receivedBytes[9] }).Replace("-", string.Empty);

                        }
                        else
                        {
                            hexModel = BitConverter.ToString(new byte[] { receivedBytes[9], receivedBytes[10] }).Replace("-", string.Empty);
                        }

                        var view = Convert.ToInt32(hexModel,16);
                    }
                    else
                    {
                        _anErrorOccurred = true;
                    }

                    // A failed attempt logs error dictionary entry 21 and starts over with a fresh
                    // wrapper, so items from a failed attempt never reach the result.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[21]);
                        continue;
                    }

                    success = true;

                    // On success this attempt has added fifteen items, in key order, to the
                    // wrapper it created.
                    return _events = eventsWrapper;
                }
#pragma warning disable CS0168 // Variável declarada, mas nunca usada
                catch (Exception ex)
                {
                    // Exceptions are swallowed and not logged to ErrorList; only the attempt
                    // counter records them.
                    downloadTries++;
                    success = false;
                    continue;
                }
            }
#pragma warning restore CS0168 // Variável declarada, mas nunca usada
            // Reached after three failed attempts.
            return _events = null;
        }

        public Task<bool> Save(bool status)
        {
            throw new NotImplementedException();
        }

        public Task Update(EventsWrapper protocolModel)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This explicit interface implementation forwards to the public Request, so calls through
        /// IInformation&lt;EventPushWrapper&gt; and calls on the class share one code path.
        /// </summary>
        Task<EventPushWrapper> IInformation<EventPushWrapper>.Request()
        {
            return Request();
        }

        public async Task<bool> UpdateSync(EventPushWrapper protocolModel, int index)
        {
            throw new NotImplementedException();
        }

        public Task Update(EventPushWrapper protocolModel)
        {
            throw new NotImplementedException();
        }
    }
}
