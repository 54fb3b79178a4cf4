/*
 * Reads and writes a central's wireless device table, and adds or deletes single devices. Request
 * and Update first connect if needed, choosing ConnectAsyncRemote or ConnectAsync from
 * IsRemoteConnection. They then move the table as three EEPROM regions through TryToExchangeInfo,
 * using Interpreter to decode reads and WriteInformationBuilder to encode writes. Failures set the
 * inherited _anErrorOccurred flag and add entries from ErrorDictionary to
 * Central.ProtocolErrors.ErrorList. Add and delete are handed to WirelessDevicesInformationAmt8000
 * for the ANM 24 NET and AMT 8000 models.
 */
namespace Amt2k.Protocol
{
    using Amt2k.Protocol.Models;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public partial class WirelessDevicesInformation : InformationBase, IInformation<WirelessDevicesWrapper>
    {
        public WirelessDevicesInformation(ICentralInformation central) : base(central) {}

        #region IInformation implementation
        /// <summary>
        /// Makes up to three attempts and returns the wrapper from the first attempt that decodes
        /// at least one device, or null after three failures. An exception from connecting,
        /// exchanging or decoding counts as a failed attempt and is not rethrown.
        /// </summary>
        public async Task<WirelessDevicesWrapper> Request()
        {
            bool downloadDone = false;
            int downloadTries = 0;

            while (!downloadDone && downloadTries < 3)
            {
                try
                {
                    // Cleared at the start of each attempt, so a flag left by an earlier attempt
                    // or call cannot fail this one.
                    _anErrorOccurred = false;

                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    var myMemory = new EEPROM();
                    var result = new WirelessDevicesWrapper();

                    // The regions are read in order and passed to the interpreter in that same
                    // order; their lengths, 188 + 188 + 136, add up to 512 bytes.
                    var readRegion1Packet = myMemory.ReadEEPROM(RegionToRead.WIRELESS_DEVICES_1, 188);
                    var readWirelessDevicesData1 = await TryToExchangeInfo(readRegion1Packet);

                    var readRegion2Packet = myMemory.ReadEEPROM(RegionToRead.WIRELESS_DEVICES_2, 188);
                    var readWirelessDevicesData2 = await TryToExchangeInfo(readRegion2Packet);

                    var readRegion3Packet = myMemory.ReadEEPROM(RegionToRead.WIRELESS_DEVICES_3, 136);
                    var readWirelessDevicesData3 = await TryToExchangeInfo(readRegion3Packet);

                    var wirelessDevices = Interpreter.ReadWirelessDevicesWrapper(readWirelessDevicesData1,  readWirelessDevicesData2,  readWirelessDevicesData3);

                    // An empty decoded list counts as a failed download, so it is retried rather
                    // than returned.
                    if (wirelessDevices.Count == 0) 
                        _anErrorOccurred = true;

                    result.RfDevices = wirelessDevices;

                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        downloadDone = false;

                        // Code 20 is added once per empty attempt, so three empty reads leave
                        // three entries; the catch path adds none.
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[20]);
                        continue;
                    }

                    downloadDone = true;

                    return result;
                }
                catch (Exception)
                {
                    downloadTries++;
                    downloadDone = false;

                    continue;
                }
            }

            return null;
        }

        /// <summary>
        /// Updates Wireless Devices Information.
        /// </summary>
        public async Task Update(WirelessDevicesWrapper wifiDevicesModel)
        {
            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection)
                    await Central.ConnectAsync();
                else
                    await Central.ConnectAsyncRemote();
            }

            _anErrorOccurred = false;
            var myMemory = new EEPROM();
            // The list must hold one array per region, in order; a shorter list throws
            // ArgumentOutOfRangeException at the missing entry, after the earlier regions have
            // already been written.
            List<Byte[]> wifiDevicesList = base.WriteInformationBuilder.WriteWirelessDevicesWrapper(wifiDevicesModel.RfDevices);

            var region1 = wifiDevicesList[0];
            // Write part 1.
            var writePacket = myMemory.WriteEEPROM(RegionToRead.WIRELESS_DEVICES_1, region1.Length, region1);
            var writeAnswer = await TryToExchangeInfo(writePacket);

            // A failed check only sets the flag, so the later regions are still written.
            if (!myMemory.CheckWriteAnswer(writeAnswer, RegionToRead.WIRELESS_DEVICES_1)) 
                _anErrorOccurred = true;

            var region2 = wifiDevicesList[1];
            // Write part 2.
            var writePacket2 = myMemory.WriteEEPROM(RegionToRead.WIRELESS_DEVICES_2, region2.Length, region2);
            var writeAnswer2 = await TryToExchangeInfo(writePacket2);

            if (!myMemory.CheckWriteAnswer(writeAnswer2, RegionToRead.WIRELESS_DEVICES_2)) 
                _anErrorOccurred = true;

            await Central.ConnectAsync();

            var region3 = wifiDevicesList[2];
            // Write part 3.
            var writePacket3 = myMemory.WriteEEPROM(RegionToRead.WIRELESS_DEVICES_3, region3.Length, region3);
            var writeAnswer3 = await TryToExchangeInfo(writePacket3);

            if (!myMemory.CheckWriteAnswer(writeAnswer3, RegionToRead.WIRELESS_DEVICES_3)) 
                _anErrorOccurred = true;

            if (_anErrorOccurred == true)
            {
                // Code 33 is added at most once per call, however many of the writes failed.
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[33]);
            }
        }
        #endregion

        #region Add, Delete and Reading Device

        /// <summary>
        /// Add new device with default name.
        /// </summary>
        public async Task<CommandTypes> AddDevice(int deviceId, int deviceIndex) 
        {
            
            // Returned unchanged when the reply fails verification, so the caller gets this answer
            // command instead of a status byte.
            CommandTypes answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER;
            // These two models use their own command path, and nothing below runs for them.
            if (Central.Model == "ANM 24 NET" || Central.Model == "AMT 8000")
            {
                var wifiamt8000 = new WirelessDevicesInformationAmt8000(Central);
                answer = await wifiamt8000.AddDevice(deviceId, deviceIndex);
                return answer;
            }

            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection)
                    await Central.ConnectAsync();
                else
                    await Central.ConnectAsyncRemote();
            }

            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER;

            // The payload is the subcommand, the device id cut to its low byte, and then the
            // device index as two bytes, high byte first; for example, index 300 (0x012C) becomes
            // 0x01, 0x2C.
            byte[] data = new byte[4];

            data[0] = (byte)CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE;
            data[1] = (byte)deviceId;
            data[2] = (byte)(deviceIndex >> 8);
            data[3] = (byte)deviceIndex;

            var writePacket = new Packet(CommandTypes.CMD_IP_COMMUNICATION, data);
            var writeAnswer = await TryToExchangeInfo(writePacket);

            // On a verified reply, the status is read from byte 4; on failure only the flag is set
            // and nothing is added to ErrorList.
            if (Interpreter.VerifyExpectedPacket(writeAnswer, CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER))
            {
                answer = (CommandTypes)writeAnswer[4];
            }

            else
            {
                _anErrorOccurred = true;
            }

            return answer;
        }

        /// <summary>
        /// Delete a device with default name.
        /// </summary>
        public async Task<CommandTypes> DeleteDevice(int deviceId, int deviceIndex)
        {
            CommandTypes answer = CommandTypes.CMD_DELETE_WIRELESS_DEVICE_ANSWER;

            if (Central.Model == "ANM 24 NET" || Central.Model == "AMT 8000")
            {
                var wifiamt8000 = new WirelessDevicesInformationAmt8000(Central);
                answer = await wifiamt8000.DeleteDevice(deviceId, deviceIndex);
                return answer;
            }

            if (!Central.IsConnected)
            {
                if (!Central.IsRemoteConnection)
                    await Central.ConnectAsync();
                else
                    await Central.ConnectAsyncRemote();
            }

            answer = CommandTypes.CMD_DELETE_WIRELESS_DEVICE_ANSWER;

            byte[] data = new byte[4];

            // Uses the same four-byte layout as AddDevice, with the delete subcommand in byte 0.
            data[0] = (byte)CommandTypes.CMD_DELETE_NEW_WIRELESS_DEVICE;
            data[1] = (byte)deviceId;
            data[2] = (byte)(deviceIndex >> 8);
            data[3] = (byte)deviceIndex;

            var writePacket = new Packet(CommandTypes.CMD_IP_COMMUNICATION, data);
            var writeAnswer = await TryToExchangeInfo(writePacket);

            if (Interpreter.VerifyExpectedPacket(writeAnswer, CommandTypes.CMD_DELETE_WIRELESS_DEVICE_ANSWER))
                answer = (CommandTypes)writeAnswer[4];
            else
                _anErrorOccurred = true;

            return answer;
        }

        public async Task<int> DeviceSignalLevel(int deviceId, int deviceIndex)
        {
            // Every model except ANM 24 NET gets 0xFF (255); this method opens no connection
            // itself.
            int deviceSignal = 0xFF;

            if (Central.Model == "ANM 24 NET")
            {
                var wifiamt8000 = new WirelessDevicesInformationAmt8000(Central);
                deviceSignal = await wifiamt8000.DeviceSignalLevel(deviceId, deviceIndex);
            }

            return deviceSignal;
        }
        #endregion
    }
}
