/*
 * Reads and writes the zone configuration of an alarm central through packet exchanges with
 * Central. Request connects if needed, sends a series of read commands and decodes each reply
 * through InterpreterAmt8000 into a ZonesWrapper, retrying the whole sequence up to three times.
 * Update takes such a wrapper back, encodes each setting with WriteInformationBuilder and sends
 * the matching write commands, checking each reply for an ACK. Both methods use the
 * _anErrorOccurred flag and Central's error list, and both branch on Central.Model: one model
 * string gets a smaller command set plus a smart-zone-time setting that the other models lack.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public partial class ZonesInformationAmt8000 : InformationBase, IInformation<ZonesWrapper>
    {
        /// <summary>
        /// Keeps no state of its own; the central is only handed to the base constructor.
        /// </summary>
        public ZonesInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Returns a filled ZonesWrapper, or null once three attempts have failed. An attempt fails
        /// in one of two ways. If a decoder returns null, error-dictionary entry 11 is logged and
        /// the attempt is retried. If a step throws, the exception is swallowed and counted as a
        /// try without logging. A fresh wrapper is built on every attempt, so values from a failed
        /// try never reach the result.
        /// </summary>
        public async Task<ZonesWrapper> Request()
        {
            // Tries 0, 1 and 2 run; when the counter reaches 3 the loop ends and the method falls
            // through to return null.
            var downloadSuccessfulfuly = false;
            var downloadTries = 0;
            while ((!downloadSuccessfulfuly) && (downloadTries < 3))
            {
                try
                {
                    // Cleared at the start of each attempt so an error from an earlier try cannot
                    // fail a later one. Decoders set it instead of stopping, so an attempt that
                    // does not throw runs all its reads before the check.
                    _anErrorOccurred = false;
                    // Connects on demand, choosing the remote or local route from
                    // Central.IsRemoteConnection; if connecting throws, the catch counts it as a
                    // used try.
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    var zonesInformation = new ZonesWrapper();

                    Debug.WriteLine("Request Read Zone config Packet");
                    // One-byte payload sent with the read command; the connection-type flag is
                    // passed to every Packet built in this method.
                    var expectedPacket = new byte[] {0x00};
                    var packet = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_NUMERO_DISPARO_AUTO_BYPASS, expectedPacket, Central.IsRemoteConnection);
                    var zonesInformationPacket = await TryToExchangeInfo(packet);

                    zonesInformation.WarningsToCancelZone = new Item(ItemKeys.WarningsToCancelZone, string.Empty, ItemType.Enumerable);
                    // Assignment and null test are combined: the string decoded from byte 9 of the
                    // reply is stored, and a null result marks the attempt as failed. The same
                    // pattern is used for every read below.
                    if (
                        (zonesInformation.WarningsToCancelZone.Value =
                         InterpreterAmt8000.ReadByteToString(zonesInformationPacket, 9, CommandTypesAmt8000.CMD_READ_ZONAS_NUMERO_DISPARO_AUTO_BYPASS)) == null)
                        _anErrorOccurred = true;

                    // Only the special-cased model reads the smart-zone time, and only the other
                    // models read the panic options. A wrapper from one side therefore leaves the
                    // other side's item unset.
                    if (Central.Model == "ANM 24 NET")
                    {
                        Debug.WriteLine("Request Read Zone config Smart Time Packet");
                        var zoneSmartTimeExpectedPacket = new byte[] {0x00};
                        var zoneSmartTimeTypePacket = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_INTELIGENTES_TEMPO, zoneSmartTimeExpectedPacket, Central.IsRemoteConnection);
                        var zoneSmartTimeInformationPacket = await TryToExchangeInfo(zoneSmartTimeTypePacket);
                        zonesInformation.SmartZoneTime = new Item(ItemKeys.SmartZoneTime, string.Empty, ItemType.Enumerable);
                        if (
                            (zonesInformation.SmartZoneTime.Value =
                                InterpreterAmt8000.ReadByteToString(zoneSmartTimeInformationPacket, 9, CommandTypesAmt8000.CMD_READ_ZONAS_INTELIGENTES_TEMPO)) == null)
                            _anErrorOccurred = true;
                    }

                    if (Central.Model != "ANM 24 NET")
                    {
                        Debug.WriteLine("Request Read Automatic Opening Cancel Packet");
                        var autoOpeningCancelExpectedPacket = new byte[] {0x00};
                        var autoOpeningCancelPacket = new Packet(CommandTypesAmt8000.CMD_READ_OPCOES_PANICO, autoOpeningCancelExpectedPacket, Central.IsRemoteConnection);
                        var autoOpeningCancelNfoPacket = await TryToExchangeInfo(autoOpeningCancelPacket);

                        zonesInformation.AutomaticCancellingByZoneOpening = new Item(ItemKeys.AutomaticCancellingByZoneOpening,
                            string.Empty, ItemType.CheckedOrNot);
                        // Takes bit 7 of byte 9 of the panic-options reply as a checked-or-not
                        // string; Update later writes this same bit back.
                        if (
                            (zonesInformation.AutomaticCancellingByZoneOpening.Value =
                             InterpreterAmt8000.ReadBitAsString(autoOpeningCancelNfoPacket, 9, 7, CommandTypesAmt8000.CMD_READ_OPCOES_PANICO)) == null)
                            _anErrorOccurred = true;
                    }

                    Debug.WriteLine("Request Read Zone Type Packet");
                    // The zone reads from here on send a different payload byte than the general
                    // reads above.
                    var zoneTypeExpectedPacket = new byte[] {0xFF};
                    var zoneTypePacket = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_TIPO, zoneTypeExpectedPacket, Central.IsRemoteConnection);
                    var zoneTypeInformationPacket = await TryToExchangeInfo(zoneTypePacket);

                    // Zone types build the Zones list, sized from Central.NumberOfZones, with the
                    // decoder chosen per model. Every later zone read takes this list and returns
                    // it updated, so zone types must be read first.
                    if (Central.Model != "ANM 24 NET")
                    {
                        if ((zonesInformation.Zones = InterpreterAmt8000.ReadZonesTypes(zoneTypeInformationPacket, Central.NumberOfZones)) == null)
                            _anErrorOccurred = true;
                    }
                    else
                    {
                        if ((zonesInformation.Zones = InterpreterAmt8000.ReadZonesTypes24Net(zoneTypeInformationPacket, Central.NumberOfZones)) == null)
                            _anErrorOccurred = true;
                    }

                    if (Central.Model != "ANM 24 NET")
                    {
                        Debug.WriteLine("Request Read Zone Partition Packet");
                        var zonePartitionExpectedPacket = new byte[] {0xFF};
                        var zonePartitionPacket = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_PARTICAO, zonePartitionExpectedPacket, Central.IsRemoteConnection);
                        var zonePartitionInformationPacket = await TryToExchangeInfo(zonePartitionPacket);

                        // Each of these decoders receives the list from the previous step, and its
                        // return value replaces Zones. A null from any of them marks the attempt
                        // failed, and on retry the whole sequence is repeated.
                        if ((zonesInformation.Zones = InterpreterAmt8000.ReadZonesPartition(zonePartitionInformationPacket, zonesInformation.Zones)) == null)
                            _anErrorOccurred = true;

                        Debug.WriteLine("Request Read Zone Fast Packet");
                        var zoneFastExpectedPacket = new byte[] {0xFF};
                        var zoneFastPacket = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_ARME_STAY, zoneFastExpectedPacket, Central.IsRemoteConnection);
                        var zoneFastInformationPacket = await TryToExchangeInfo(zoneFastPacket);

                        if ((zonesInformation.Zones = InterpreterAmt8000.ReadZonesFast(zoneFastInformationPacket, zonesInformation.Zones)) == null)
                            _anErrorOccurred = true;

                        Debug.WriteLine("Request Read Zone Silent Packet");
                        var zoneSilentExpectedPacket = new byte[] {0xFF};
                        var zoneSilentPacket = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_SILENCIOSAS, zoneSilentExpectedPacket, Central.IsRemoteConnection);
                        var zoneSilentInformationPacket = await TryToExchangeInfo(zoneSilentPacket);
                        
                        if ((zonesInformation.Zones = InterpreterAmt8000.ReadZonesSilent(zoneSilentInformationPacket, zonesInformation.Zones)) == null)
                            _anErrorOccurred = true;
                        
                        Debug.WriteLine("Request Read Zone Normal Open Packet");
                        var zoneNaExpectedPacket = new byte[] {0xFF};
                        var zoneNaPacket = new Packet(CommandTypesAmt8000.CMD_READ_ZONAS_NORMALMENTE_ABERTAS, zoneNaExpectedPacket, Central.IsRemoteConnection);
                        var zoneNaInformationPacket = await TryToExchangeInfo(zoneNaPacket);

                        if ((zonesInformation.Zones = InterpreterAmt8000.ReadZonesNa(zoneNaInformationPacket, zonesInformation.Zones)) == null)
                            _anErrorOccurred = true;
                    }

                    // Decoder failures add error-dictionary entry 11 to Central's error list once
                    // per failed attempt, so three failed attempts add it three times.
                    if (_anErrorOccurred)
                    {
                        downloadTries += 1;
                        downloadSuccessfulfuly = false;
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[11]);
                        continue;
                    }

                    downloadSuccessfulfuly = true;

                    return zonesInformation;
                }
                catch (Exception)
                {
                    // Exceptions from connecting, exchanging or decoding are discarded here; the
                    // attempt counts as a try, but no entry goes to the error list.
                    downloadTries += 1;
                    downloadSuccessfulfuly = false;
                }
            }

            return null; //AMT2K failed to return zone information 
        }

        /// <summary>
        /// Writes the settings of the given wrapper to the central, one command per setting,
        /// without retries. Failures do not stop it: a missing ACK or a failed read only sets the
        /// flag, and at the end a single error-dictionary entry 24 is added if the flag is set.
        /// Exceptions are not caught here and reach the caller.
        /// </summary>
        public async Task Update(ZonesWrapper zonesWrapper)
        {
            if (!Central.IsConnected)
            {
                if (Central.IsRemoteConnection)
                    await Central.ConnectAsyncRemote();
                else
                    await Central.ConnectAsync();
            }

            var zonesInfo = zonesWrapper;

            Debug.WriteLine("Update General Information Zones Packet");
            // Two-byte write payload: the first byte stays zero and the converted setting goes
            // into the second.
            var dataPacket = new byte[] { 0x00, 0x00 };

            dataPacket[1] = WriteInformationBuilder.ConvertStringHex(zonesInfo.WarningsToCancelZone);

            var packet = new Packet(CommandTypesAmt8000.CMD_WRITE_ZONAS_NUMERO_DISPARO_AUTO_BYPASS, dataPacket, Central.IsRemoteConnection);
            var zonesInformationPacket = await TryToExchangeInfo(packet);

            if (!InterpreterAmt8000.VerifyExpectedPacket(zonesInformationPacket, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            // The special-cased model writes the smart-zone time; the other models instead do the
            // panic-options read-modify-write below.
            if (Central.Model == "ANM 24 NET")
            {
                Debug.WriteLine("Update Zones Smart Time Information Packet");
                dataPacket = new byte[] {0x00, 0x00};
                dataPacket[1] = WriteInformationBuilder.ConvertStringHex(zonesInfo.SmartZoneTime);
                var smartZoneTimePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_ZONAS_INTELIGENTES_TEMPO, dataPacket, Central.IsRemoteConnection);
                var smartZoneTimeInformationPacket = await TryToExchangeInfo(smartZoneTimePacket);

                if (!InterpreterAmt8000.VerifyExpectedPacket(smartZoneTimeInformationPacket, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;
            }

            if (Central.Model != "ANM 24 NET")
            {
                Debug.WriteLine("Update Zones Auto Opening Cancel General Information Packet");
                // Panic options are read first so the other bits of that byte are kept, and only
                // bit 7 is replaced before the byte is written back. If the read reply is not the
                // expected response, nothing is written and the flag is set.
                dataPacket = new byte[] {0x00};
                var infoPacket = new Packet(CommandTypesAmt8000.CMD_READ_OPCOES_PANICO, dataPacket, Central.IsRemoteConnection);
                var infoResponsePacket = await TryToExchangeInfo(infoPacket);

                if (InterpreterAmt8000.VerifyExpectedPacket(infoResponsePacket, CommandTypesAmt8000.CMD_READ_OPCOES_PANICO))
                {
                    var dataByte = infoResponsePacket[9];
                    // Byte 9 is the same offset Request decodes this bit from. Convert.ToBoolean
                    // parses the stored string, so the value must be "True" or "False" in any
                    // case, or null, which gives false; other text throws.
                    dataByte = WriteInformationBuilder.InsertBitIntoByte(dataByte, 7, Convert.ToBoolean(zonesInfo.AutomaticCancellingByZoneOpening.Value));

                    dataPacket = new byte[] { 0x00, 0x00 };
                    dataPacket[1] = dataByte;
                    var automaticCancellingPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_OPCOES_PANICO, dataPacket, Central.IsRemoteConnection);
                    var automaticCancellingInformationPacket = await TryToExchangeInfo(automaticCancellingPacket);

                    if (!InterpreterAmt8000.VerifyExpectedPacket(automaticCancellingInformationPacket, CommandTypesAmt8000.CMD_ACK))
                        _anErrorOccurred = true;
                }
                else
                    _anErrorOccurred = true;
            }

            Debug.WriteLine("Update Zones Type Information Packet");
            if (Central.Model != "ANM 24 NET")
            {
                // 65 bytes: a leading byte, then one type byte per zone, so slot i + 1 holds zone
                // i. Slots past Zones.Count stay zero.
                dataPacket = new byte[65];
                dataPacket[0] = 0xFF;

                for (var i = 0; i < zonesInfo.Zones.Count; i++)
                    dataPacket[i + 1] = WriteInformationBuilder.ConvertStringHex(zonesInfo.Zones[i].ZoneType);
            }
            else
                dataPacket = WriteInformationBuilder.WriteZonesTypes24Net(zonesInfo);

            // Both branches feed the same write command; only the payload layout differs per
            // model.
            var zonesTypePacket = new Packet(CommandTypesAmt8000.CMD_WRITE_ZONAS_TIPO, dataPacket, Central.IsRemoteConnection);
            var zonesTypeData = await TryToExchangeInfo(zonesTypePacket);

            if (!InterpreterAmt8000.VerifyExpectedPacket(zonesTypeData, CommandTypesAmt8000.CMD_ACK))
                _anErrorOccurred = true;

            if (Central.Model != "ANM 24 NET")
            {
                Debug.WriteLine("Update Zones Partition Information Packet");
                dataPacket = new byte[65];
                dataPacket[0] = 0xFF;

                // The loop runs for exactly 64 zones whatever Zones.Count is, so the list needs at
                // least 64 entries here.
                for (var i = 0; i < 64; i++)
                {
                    dataPacket[i + 1] = WriteInformationBuilder.ConvertStringHex(zonesInfo.Zones[i].Partition);
                }

                var zonesPartitionPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_ZONAS_PARTICAO, dataPacket, Central.IsRemoteConnection);
                var zonesPartitionData = await TryToExchangeInfo(zonesPartitionPacket);

                if (!InterpreterAmt8000.VerifyExpectedPacket(zonesPartitionData, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;

                Debug.WriteLine("Update Zones Fast Information Packet");
                // Nine bytes pack one flag per zone. After the leading byte, byte i + 1 holds
                // zones 8*i to 8*i + 7, with zone j + k in bit k. For example, zone 10 lands in
                // byte 2 (i = 1), bit 2. The new array starts zeroed, so each bit goes into a
                // cleared byte, and the loops cover zones 0 to 63, again needing 64 entries.
                dataPacket = new byte[9];
                dataPacket[0] = 0xFF;
                // j is the first zone of the current byte; its highest value is 56, and adding k =
                // 7 gives 63, which stays within a byte.
                byte j = 0;
                for (var i = 0; i < 8; i++)
                {
                    for (var k = 0; k < 8; k++)
                    {
                        dataPacket[i + 1] = WriteInformationBuilder.InsertBitIntoByte(dataPacket[i + 1], k, Convert.ToBoolean(zonesInfo.Zones[j + k].FastZone.Value));
                    }
                    j += 8;
                }

                var zoneFastPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_ZONAS_ARME_STAY, dataPacket, Central.IsRemoteConnection);
                var zoneFastInformationPacket = await TryToExchangeInfo(zoneFastPacket);

                if (!InterpreterAmt8000.VerifyExpectedPacket(zoneFastInformationPacket, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;

                Debug.WriteLine("Update Zones Silent Information Packet");
                // Same packing as the fast-zone payload, using each zone's silent flag; j is reset
                // so the walk restarts at zone 0.
                dataPacket = new byte[9];
                dataPacket[0] = 0xFF;
                j = 0;
                for (var i = 0; i < 8; i++)
                {
                    for (var k = 0; k < 8; k++)
                    {
                        dataPacket[i + 1] = WriteInformationBuilder.InsertBitIntoByte(dataPacket[i + 1], k, Convert.ToBoolean(zonesInfo.Zones[j + k].SilentZone.Value));
                    }
                    j += 8;
                }

                var zoneSilentPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_ZONAS_SILENCIOSAS, dataPacket, Central.IsRemoteConnection);
                var zoneSilentInformationPacket = await TryToExchangeInfo(zoneSilentPacket);

                if (!InterpreterAmt8000.VerifyExpectedPacket(zoneSilentInformationPacket, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;

                Debug.WriteLine("Update Zones NA Information Packet");
                // Same packing again for the normally-open flag; a fresh array keeps bits from the
                // silent payload out.
                dataPacket = new byte[9];
                dataPacket[0] = 0xFF;
                j = 0;
                for (var i = 0; i < 8; i++)
                {
                    for (var k = 0; k < 8; k++)
                    {
                        dataPacket[i + 1] = WriteInformationBuilder.InsertBitIntoByte(dataPacket[i + 1], k, Convert.ToBoolean(zonesInfo.Zones[j + k].NAZone.Value));
                    }
                    j += 8;
                }

                var zoneNaPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_ZONAS_NORMALMENTE_ABERTAS, dataPacket, Central.IsRemoteConnection);
                var zoneNaInformationPacket = await TryToExchangeInfo(zoneNaPacket);

                if (!InterpreterAmt8000.VerifyExpectedPacket(zoneNaInformationPacket, CommandTypesAmt8000.CMD_ACK))
                    _anErrorOccurred = true;
            }

            // One entry covers the whole update, however many steps failed. Update returns no
            // value, so the caller must read the error list to learn of a failure.
            if (_anErrorOccurred)
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[24]);
        }
    }
}
