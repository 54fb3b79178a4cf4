/*
 * Reads live status from an alarm panel and sends it control commands (disarm, PGM switching, zone
 * bypass, partition arming). Every method builds a Packet from a command type and a payload byte
 * array. It sends the packet through the inherited TryToExchangeInfo and hands the reply to
 * InterpreterAmt8000, either to parse it or to check for ACK/NACK. Most methods first connect,
 * remotely or locally depending on Central.IsRemoteConnection. Request and RequestBootloader write
 * the panel model and version back onto Central, where later calls read them. The static
 * _partitioning flag is shared by every instance; ReadPartitioning and the whole-panel path of
 * EnablePartition write it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Sockets.Plugin;

namespace Amt2k.Protocol
{
    public class OnlineInformationAmt8000 : InformationBase, IOnlineInformation
    {
        
        /// <summary>
        /// Static, so one value is shared by all instances. ReadPartitioning sets it from the info
        /// reply, and EnablePartition sets it from status bits 0x20/0x40. EnablePartition then
        /// reads it to choose the payload for automatic arming without delay.
        /// </summary>
        private static bool _partitioning;

        public OnlineInformationAmt8000(ICentralInformation central) : base(central) {}

        public bool Partitioning { get { return _partitioning; } }

        public async Task<bool> DisableAlarm()
        {
            // Desligar sirene disarms the whole panel (as the AMT 2018 family's does); it never arms it
            var disarm = new Packet(CommandTypesAmt8000.CMD_EXEC_ARMA_DESARMA_CENTRAL_ALARME, new byte[] { 0xFF, 0x00 }, Central.IsRemoteConnection);
            // True only when the reply verifies as an ACK. Unlike the other commands in this
            // class, no connection is opened here first.
            return InterpreterAmt8000.VerifyExpectedPacket(await TryToExchangeInfo(disarm), CommandTypesAmt8000.CMD_ACK);
        }

        /// <summary>
        /// Sends only the info request and parses the firmware data into a new wrapper. It then
        /// copies the model and version items onto Central. A null parse sets _anErrorOccurred.
        /// </summary>
        public async Task<OnlineWrapper> RequestBootloader()
        {
            if (!Central.IsConnected)
            {
                if (Central.IsRemoteConnection)
                {
                await Central.ConnectAsyncRemote();
                }
                else
                    await Central.ConnectAsync();
            }

            var liveInfo = new OnlineWrapper();
           
            var data = new byte[] { };
            var loaderData = new Packet(CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME, data,Central.IsRemoteConnection);
            
            var dataLoader = await TryToExchangeInfo(loaderData);


            if ((liveInfo = InterpreterAmt8000.ReadOnlineWrapper(dataLoader)) == null)
            {
                _anErrorOccurred = true;
            }
            Central.Model = liveInfo.Firmware.FirmwareList.Find(x => x.Key == ItemKeys.Modelo_central_alarme).Value;
            Central.Version = liveInfo.Firmware.FirmwareList.Find(x => x.Key == ItemKeys.Versao_central_alarme).Value;

            return liveInfo;
        }

        /// <summary>
        /// Builds the live wrapper through a fixed sequence of exchanges: info, panel status, then
        /// device signal level. Next come either the full AMT 8000 status, or PGM status, clock,
        /// date and three zone reads. The MAC address is always read last. Each interpreter call
        /// receives the current wrapper and returns the updated one, which is reassigned; a null
        /// return sets _anErrorOccurred. This method never clears the flag.
        /// </summary>
        public async Task<OnlineWrapper> Request()
        {
            if (!Central.IsConnected)
            {
                if (Central.IsRemoteConnection)
                {
                    await  Central.ConnectAsyncRemote();
                }
                else
                    await Central.ConnectAsync();
            }

            var liveInfo = new OnlineWrapper();
            //ask for firmware and so on
            var data = new byte[] { };
            var packetFirm = new Packet(CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME, data, Central.IsRemoteConnection);
            var dataFirm = await TryToExchangeInfo(packetFirm);
            
            if ((liveInfo = InterpreterAmt8000.ReadOnlineWrapper(dataFirm)) == null)
            {
                _anErrorOccurred = true;
            }

            //ask for online state and close and so on
            data = new byte[] { };
            var statusPanel = new Packet(CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME, data, Central.IsRemoteConnection);
            var alarmPanelStatusData = await TryToExchangeInfo(statusPanel);

            // The first firmware item holds the model string. Exactly "AMT 8000" selects the AMT
            // 8000 parser; any other value uses the generic status parser.
            if (liveInfo.Firmware.FirmwareList[0].Value == "AMT 8000")
            {
                if ((liveInfo = InterpreterAmt8000.ReadAlarmStatusAmt8000(alarmPanelStatusData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }
            }
            else
            {
                if ((liveInfo = InterpreterAmt8000.ReadAlarmStatus(alarmPanelStatusData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }
            }

            
            // Sent with payload byte 0x06, whereas the sensor reader sends 0x01 with the same
            // command.
            data = new byte[] { 0x06 };
            var signalDevice = new Packet(CommandTypesAmt8000.CMD_DEVICE_SIGNAL_LEVEL,data, Central.IsRemoteConnection);
            var dataSignalDevice= await TryToExchangeInfo(signalDevice);

            if (liveInfo.Firmware.FirmwareList[0].Value == "AMT 8000")
            {
                if ((liveInfo = InterpreterAmt8000.ReadSinalDevice(dataSignalDevice,liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }
            }
            else
            {
                if ((liveInfo = InterpreterAmt8000.ReadAlarmStatus(alarmPanelStatusData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }

            }

            // The model check is repeated on the current liveInfo because each parser may have
            // returned a different wrapper. Only the AMT 8000 branch asks for the full status.
            if (liveInfo.Firmware.FirmwareList[0].Value == "AMT 8000")
            {
                data = new byte[] { };
                var statusPanelFull = new Packet(CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME_COMPLETO_AMT8000, data, Central.IsRemoteConnection);
                var statusPanelFullAmt8000 = await TryToExchangeInfo(statusPanelFull);

                if ((liveInfo = InterpreterAmt8000.ReadStatusFull(statusPanelFullAmt8000, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }
            }
            // Models other than "AMT 8000" read PGM state, then the panel clock and date, then the
            // zone lists.
            if (liveInfo.Firmware.FirmwareList[0].Value != "AMT 8000")
            {
                data = new byte[] {0x01 };
                var statusPgm = new Packet(CommandTypesAmt8000.CMD_READ_STATUS_PGM, data, Central.IsRemoteConnection);
                var pgmStatus = await TryToExchangeInfo(statusPgm);

                if ((liveInfo = InterpreterAmt8000.ReadPgmStatus(pgmStatus, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }
            }
            //ask for the alarm time and so on
            if (liveInfo.Firmware.FirmwareList[0].Value != "AMT 8000")
            {
                data = new byte[] { 0x00 };
                var hourPanel = new Packet(CommandTypesAmt8000.CMD_READ_HORA_CENTRAL_ALARME, data, Central.IsRemoteConnection);
                var hourPanelData = await TryToExchangeInfo(hourPanel);

                if ((liveInfo = InterpreterAmt8000.ReadOnlineAlarmHour(hourPanelData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }

                data = new byte[] { 0x00 };
                var datePanel = new Packet(CommandTypesAmt8000.CMD_READ_DATA_CENTRAL_ALARME, data, Central.IsRemoteConnection);
                var datePanelData = await TryToExchangeInfo(datePanel);

                if ((liveInfo = InterpreterAmt8000.ReadOnlineAlarmDate(datePanelData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }

                //ask for zones and so on
                data = new byte[] { 0xFF };
                var openedZonesLoader = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_ABERTAS, data, Central.IsRemoteConnection);
                var openedZonesData = await TryToExchangeInfo(openedZonesLoader);

                if ((liveInfo = InterpreterAmt8000.ReadOnlineOpenZones(openedZonesData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }

                data = new byte[] { 0xFF };
                var alarmZonesLoader = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_DISPARO, data, Central.IsRemoteConnection);
                var alarmZonesData = await TryToExchangeInfo(alarmZonesLoader);

                if ((liveInfo = InterpreterAmt8000.ReadOnlineAlarmZones(alarmZonesData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }

                data = new byte[] { 0xFF };
                var bypassedZonesLoader = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_BYPASS, data, Central.IsRemoteConnection);
                var bypassedZonesData = await TryToExchangeInfo(bypassedZonesLoader);

                if ((liveInfo = InterpreterAmt8000.ReadOnlineBypassedZones(bypassedZonesData, liveInfo)) == null)
                {
                    _anErrorOccurred = true;
                }
            }
            //ask for ethernet MAC
            data = new byte[] { 0x00 };
            var macPacket = new Packet(CommandTypesAmt8000.CMD_READ_ENDERECO_MAC, data, Central.IsRemoteConnection);
            var macData = await TryToExchangeInfo(macPacket);

            // ReadMac signals failure with an empty string, not null. The Mac item is appended
            // even when the string is empty.
            var mac = "";
            if ((mac = InterpreterAmt8000.ReadMac(macData)) == "")
            {
                _anErrorOccurred = true;
            }
            var macString = new Item(ItemKeys.Mac, mac, ItemType.String);
            liveInfo.Firmware.FirmwareList.Add(macString);

            // Model and version are read back from the firmware items, so later calls can branch
            // on Central.Model, as the sensor reader does with "AMT 8000".
            Central.Model = liveInfo.Firmware.FirmwareList.Find(x => x.Key == ItemKeys.Modelo_central_alarme).Value;
            Central.Version = liveInfo.Firmware.FirmwareList.Find(x => x.Key == ItemKeys.Versao_central_alarme).Value;

            return liveInfo;
        }

        /// <summary>
        /// Sends the same info command as Request and lets the interpreter extract the partitioning
        /// flag. The flag is stored in the shared static field before it is returned. No connection
        /// is opened here.
        /// </summary>
        public async Task<bool> ReadPartitioning()
        {
            var data = new byte[] { };
            var statusPanel = new Packet(CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME, data, Central.IsRemoteConnection);
            var alarmPanelStatusData = await TryToExchangeInfo(statusPanel);
            _partitioning = InterpreterAmt8000.ReadPartitioning(alarmPanelStatusData);
            return _partitioning;
        }

        /// <summary>
        /// Switches a PGM output. The id is 1-based and is sent zero-based, so id 1 goes out as
        /// 0x00, and id 0 wraps to 0xFF under the default unchecked cast. currentStatus is sent as
        /// given (true → 0x01, false → 0x00), not inverted. Any exception, including a failed
        /// connect, is swallowed: error dictionary entry 41 is logged and false is returned.
        /// </summary>
        public async Task<bool> EnablePgm(int id, bool currentStatus)
        {
            try
            {
                if (!Central.IsConnected)
                {
                    if (!Central.IsRemoteConnection)
                    {
                        await Central.ConnectAsync();
                    }
                    else
                    {
                        await Central.ConnectAsyncRemote();
                    }
                }
                
                var data = new byte[2];
                data[0] = (byte) (id - 1);
                data[1] = Convert.ToByte(currentStatus);

                var enableDisablePgm = new Packet(CommandTypesAmt8000.CMD_EXEC_LIGA_DESLIGA_PGM, data, Central.IsRemoteConnection);
                var data1 = await TryToExchangeInfo(enableDisablePgm);
                // Any reply that does not verify as an ACK makes the call return false without
                // logging an error.
                if (!InterpreterAmt8000.VerifyExpectedPacket(data1, CommandTypesAmt8000.CMD_ACK))
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[41]);
                return false;
            }
        }

        /// <summary>
        /// Sends one bypass command covering every zone in the list, and returns true only on ACK.
        /// </summary>
        public async Task<bool> ZonesCancelling(List<Zone> zonesList)
        {
            try
            {
                if (!Central.IsConnected)
                {
                    if (!Central.IsRemoteConnection)
                    {
                        await Central.ConnectAsync();
                    }
                    else
                    {
                        await Central.ConnectAsyncRemote();
                    }
                }

                // The payload is 0xFF followed by one byte per zone in list order, 0x01 when
                // CancelledZone.Value converts to true. For example, zones cancelled, not
                // cancelled, cancelled give FF 01 00 01, and an empty list sends FF alone.
                var data = new byte[zonesList.Count + 1];
                var i = 0;
                data[i++] = 0xFF;
                foreach (var zone in zonesList)
                {
                    data[i++] = Convert.ToByte(Convert.ToBoolean(zone.CancelledZone.Value));
                }

                var cancelZone = new Packet(CommandTypesAmt8000.CMD_EXEC_BYPASS_ZONA, data, Central.IsRemoteConnection);
                var exchange = await TryToExchangeInfo(cancelZone);
                if (!InterpreterAmt8000.VerifyExpectedPacket(exchange, CommandTypesAmt8000.CMD_ACK))
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // This is reached by a failed connect, a value that Convert.ToBoolean cannot
                // convert, or an exchange failure. Entry 43 is logged.
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[43]);
                return false;
            }
        }

        /// <summary>
        /// Toggles arming of one sector or of the whole panel. It first reads the current state,
        /// then sends the arm/disarm command with the opposite value.
        /// </summary>
        public async Task<bool> EnablePartition(PartitionType partition)
        {
            try
            {
                if (!Central.IsConnected)
                {
                    if (!Central.IsRemoteConnection)
                    {
                        await Central.ConnectAsync();
                    }
                    else
                    {
                        await Central.ConnectAsyncRemote();
                    }
                }
                var status = true;
                var partitionIndex = 0;
                // Sectors One to Sixteen map to 1..16. System and AutomaticArmingWithoutDelay both
                // map to 0xFF and so take the whole-panel status path. Any other enum value leaves
                // status false, and the method returns false without sending anything.
                switch (partition)
                {
                    case PartitionType.SectorOne:
                        partitionIndex = 1;
                        break;
                    case PartitionType.SectorTwo:
                        partitionIndex = 2;
                        break;
                    case PartitionType.SectorThree:
                        partitionIndex = 3;
                        break;
                    case PartitionType.SectorFour:
                        partitionIndex = 4;
                        break;
                    case PartitionType.SectorFive:
                        partitionIndex = 5;
                        break;
                    case PartitionType.SectorSix:
                        partitionIndex = 6;
                        break;
                    case PartitionType.SectorSeven:
                        partitionIndex = 7;
                        break;
                    case PartitionType.SectorEight:
                        partitionIndex = 8;
                        break;
                    case PartitionType.SectorNine:
                        partitionIndex = 9;
                        break;
                    case PartitionType.SectorTen:
                        partitionIndex = 10;
                        break;
                    case PartitionType.SectorEleven:
                        partitionIndex = 11;
                        break;
                    case PartitionType.SectorTwelve:
                        partitionIndex = 12;
                        break;
                    case PartitionType.SectorThirteen:
                        partitionIndex = 13;
                        break;
                    case PartitionType.SectorFourteen:
                        partitionIndex = 14;
                        break;
                    case PartitionType.SectorFifteen:
                        partitionIndex = 15;
                        break;
                    case PartitionType.SectorSixteen:
                        partitionIndex = 16;
                        break;
                    case PartitionType.System:
                        partitionIndex = 0xFF;
                        break;
                    case PartitionType.AutomaticArmingWithoutDelay:
                        partitionIndex = 0xFF;
                        break;
                    default:
                        status = false;
                        break;
                }
                if (status)
                {
                    var data = new byte []{new byte()};
                    var statusPartition = false;
                    var statusGeral = false;
                    
                    if (partitionIndex <= 16)
                    {
                        // The partition status request is zero-based, so SectorThree asks for
                        // index 2, while the arm command below uses the 1-based index 3.
                        data[0] = (byte) (partitionIndex - 1);
                        var statusPanel =
                            new Packet(CommandTypesAmt8000.CMD_READ_PARTICOES_STATUS, data, Central.IsRemoteConnection);
                        var datas = await TryToExchangeInfo(statusPanel);
                        if (InterpreterAmt8000.VerifyExpectedPacket(datas, CommandTypesAmt8000.CMD_READ_PARTICOES_STATUS))
                        {
                            // Boolean.Parse throws on any string other than true or false
                            // (case-insensitive), which ends in the catch block and logs error 42.
                            statusPartition = Boolean.Parse(InterpreterAmt8000.ReadBitAsString(datas, 8, 0));
                        }
                        else
                        {
                            return false;
                        }

                    }
                    else
                    {
                        data = new byte[] {};
                        var statusPanel = new Packet(CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME, data,
                            Central.IsRemoteConnection);
                        var datas = await TryToExchangeInfo(statusPanel);
                        if (InterpreterAmt8000.VerifyExpectedPacket(datas, CommandTypesAmt8000.CMD_READ_STATUS_CENTRAL_ALARME))
                        {
                            // Decodes reply byte 8. With 0x60, both bits are set: statusGeral is
                            // true and notPartical false. With 0x20 alone, statusGeral is false
                            // and notPartical true. With neither bit set, both are false. This
                            // also overwrites the shared _partitioning.
                            statusGeral = (Convert.ToBoolean(datas[8] & 0x40) && (Convert.ToBoolean(datas[8] & 0x20)));
                            var notPartical = (!Convert.ToBoolean(datas[8] & 0x40) && (Convert.ToBoolean(datas[8] & 0x20)));

                            _partitioning = notPartical;
                            statusPartition = statusGeral;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // The payload is [index, new state]. Sending !statusPartition flips the state
                    // read above, so an armed sector gets 0x00 and a disarmed one gets 0x01.
                    data = new byte[] {new byte(),new byte()};
                    data[0] = (byte) partitionIndex;
                    data[1] = Convert.ToByte(!statusPartition);
                    //verify if the partition are enable or not to apply the correct type of command to do a partial arming
                    if (partition == PartitionType.AutomaticArmingWithoutDelay)
                    {
                        // This case always passes through the 0xFF branch, so _partitioning here
                        // comes from the status bits just read. 0x02 is sent when it is false and
                        // 0x00 when it is true, replacing the toggled value.
                        if (!_partitioning)
                            data[1] = 0x02;
                        else
                            data[1] = 0x00;

                    }


                    var enableDisablePartition = new Packet(CommandTypesAmt8000.CMD_EXEC_ARMA_DESARMA_CENTRAL_ALARME, data, Central.IsRemoteConnection);
                    var dataHour = await TryToExchangeInfo(enableDisablePartition);
                    
                    // Only an explicit NACK counts as failure: its byte 8 is cast to
                    // ErrorsTypeAmt8000 and the resulting name is logged. Any other reply returns
                    // true.
                    if (InterpreterAmt8000.VerifyExpectedPacket(dataHour, CommandTypesAmt8000.CMD_NACK))
                    {
                        Central.ProtocolErrors.ErrorList.Add(ErrorsNameAmt8000.GiveMeTheName((ErrorsTypeAmt8000)(int)(dataHour[8])));
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // A connect failure, parse failure or exchange exception lands here and logs error
                // dictionary entry 42.
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[42]);
                return false;
            }
        }
    }
}
