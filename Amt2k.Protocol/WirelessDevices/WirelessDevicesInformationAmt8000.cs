/*
 * Adds, removes and reads the signal level of wireless devices on a central through request and
 * reply packets. Each public method first connects if Central reports no connection, choosing the
 * local or remote connect call by IsRemoteConnection. It then builds a Packet whose payload starts
 * with the device slot and hands it to the inherited TryToExchangeInfo. Replies are checked with
 * InterpreterAmt8000.VerifyExpectedPacket, and single bytes at fixed offsets are turned into
 * CommandTypes results or returned as numbers. AddDevice and DeleteDevice split on Central.Model:
 * one model string uses a remapped type code and a shared command, and every other model uses a
 * separate command per device type.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Newtonsoft.Json;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Has no fields besides the constants below; connection state, the model string and the remote
    /// flag are all read from Central on each call, so the same instance follows whatever
    /// connection Central currently has.
    /// </summary>
    public class WirelessDevicesInformationAmt8000 : InformationBase, IInformation<WirelessDevicesWrapper>
    {
        /// <summary>
        /// Device type codes that callers pass as deviceId, matched by the per-type switch
        /// statements. On the single-model path of AddDevice and DeleteDevice only DEVICE_ID_SENSOR
        /// is compared; other codes there go through a separate literal table.
        /// </summary>
        private const int DEVICE_ID_CONTROLE = 0;
        private const int DEVICE_ID_SENSOR = 1;
        /// <summary>
        /// The value 6 also appears as a literal case in the remapping tables, so deviceId 6 is
        /// sent as code 2 on the remapped paths but takes the PGM commands on the per-type path.
        /// </summary>
        private const int DEVICE_ID_PGM = 6;
        private const int DEVICE_ID_TECLADO = 9;
        private const int DEVICE_ID_SIRENE = 10;
        private const int DEVICE_ID_REPETIDOR = 11;


        public WirelessDevicesInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Returns one status read from the central, not a final result: in progress, done,
        /// invalid-RF error, or the initial value when no branch sets one. On the per-type path the
        /// add command's own reply is discarded and the status comes from a second, empty
        /// sync-status request.
        /// </summary>
        public async Task<CommandTypes> AddDevice(int deviceId, int deviceIndex)
        {
            // The connect step runs only when IsConnected is false; an already open link is reused
            // as is, and the same IsRemoteConnection flag is later passed to each Packet.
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

            // Returned unchanged when the reply is not an ACK, when a status byte matches no case,
            // or when deviceId matches none of the per-type cases (for example 2 or 12).
            CommandTypes answer = CommandTypes.CMD_DELETE_WIRELESS_DEVICE_ANSWER;

            // Exact, case-sensitive string comparison; any other model value, including null,
            // takes the per-type branch.
            if (Central.Model == "ANM 24 NET")
            {
                if (deviceId != DEVICE_ID_SENSOR)
                {
                    var newId = 0;
                    // Maps the caller's code to the code sent in the payload: 2→3, 3→4, 5→5, 6→2,
                    // 7→0, 8→1. Any other value, such as 0, 9, 10 or 11, leaves newId at 0, which
                    // is the same code sent for 7.
                    switch (deviceId)
                    {
                        case 2://ASSAAB1
                            newId = 3;
                            break;
                        case 3://ASSALE1
                            newId = 4;
                            break;
                        case 5://ASSAIVP1
                            newId = 5; break;
                        case 6://ASSAKP1
                            newId = 2; break;
                        case 7://ASSAPG1
                            newId = 0; break;
                        case 8://ASSAPG2
                            newId = 1; break;
                    }

                    // Payload is slot, remapped code and a trailing 0. DeleteDevice sends the same
                    // bytes with a trailing 0x01, so the third byte alone picks add or remove. The
                    // (byte) casts keep only the low eight bits, so slot 300 is sent as 44.
                    var content = new byte[]{(byte)deviceIndex,
                                             (byte)newId,
                                             0};
                    var packetWirelessListRemote = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_CONTROL, content, Central.IsRemoteConnection);
                    // The reply is indexed directly at offset 8 once it verifies, so its length
                    // and content come from TryToExchangeInfo and the verifier.
                    var responseAdd = await TryToExchangeInfo(packetWirelessListRemote);

                    // Only an ACK reply is read; any other reply leaves the initial answer in
                    // place.
                    if (InterpreterAmt8000.VerifyExpectedPacket(responseAdd, CommandTypesAmt8000.CMD_ACK))
                    {
                        // Offset 8 of the ACK carries the status here: 0 means in progress, 1
                        // means done, and every other value, 2 through 255, is reported as the
                        // invalid-RF error.
                        if (responseAdd[8] == 0)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (responseAdd[8] == 1)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                    }
                }
                else
                {
                    // Sensors on this model use their own command with a two-byte payload: slot
                    // then 0x00. DeleteDevice sends 0x01 in the second byte, which is the only
                    // difference between the two payloads.
                    byte[] tipo_cadastro = new byte[2];
                    tipo_cadastro[0] = (byte)deviceIndex;
                    tipo_cadastro[1] = 0x00;
                    var packetAdicionarSensorEmergencia = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR, tipo_cadastro, Central.IsRemoteConnection);
                    var responseAddEmergencia = await TryToExchangeInfo(packetAdicionarSensorEmergencia);
                    // Same ACK check and offset-8 mapping as the non-sensor branch above: 0 in
                    // progress, 1 done, anything else invalid-RF.
                    if (InterpreterAmt8000.VerifyExpectedPacket(responseAddEmergencia, CommandTypesAmt8000.CMD_ACK))
                    {
                        if (responseAddEmergencia[8] == 0)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (responseAddEmergencia[8] == 1)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                    }

                }
            }
            else
            {
                // Each case sends a type-specific add command carrying only the slot, then polls
                // once with CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000. The same status mapping
                // is applied for every type.
                switch (deviceId)
                {
                    case DEVICE_ID_SENSOR: //SENSORES

                        // The slot sent is one less than the caller's index, for example
                        // deviceIndex 3 goes out as byte 2. Index 0 becomes -1, which the
                        // unchecked byte cast sends as 255. The control case below does not
                        // subtract.
                        deviceIndex -= 1;
                        var index = new byte[] { (byte)deviceIndex };
                        var adicionarSensorPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_8000, index, Central.IsRemoteConnection);
                        // The reply to the add command is not inspected; whether the request was
                        // taken is learned only from the status query that follows.
                        await TryToExchangeInfo(adicionarSensorPacket);


                        var statusAdd = new byte[0];
                        // The status request has an empty payload, so it carries no slot; the
                        // status it returns is the central's own state and is not tied to a slot
                        // in the payload.
                        var statusAddPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000, statusAdd, Central.IsRemoteConnection);
                        var statusResponse = await TryToExchangeInfo(statusAddPacket);

                        // Status mapping shared by every per-type case: 0x00 or 0x01 means in
                        // progress, 0x02 done, 0x03 or 0x04 invalid-RF, and any value above 0x04
                        // keeps the initial answer. The reply is read without a
                        // VerifyExpectedPacket check.
                        if (statusResponse[8] == 0x00 || statusResponse[8] == 0x01)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (statusResponse[8] == 0x04)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        else if (statusResponse[8] == 0x02)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else if (statusResponse[8] == 0x03)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        break;
                    case DEVICE_ID_PGM://PGMS

                        // Same two-step sequence as sensors, with the PGM add command; the slot is
                        // again sent as deviceIndex minus one.
                        deviceIndex -= 1;
                        var pgm = new byte[] { (byte)deviceIndex };
                        var adicionarPgmPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_PGM_8000, pgm, Central.IsRemoteConnection);
                        await TryToExchangeInfo(adicionarPgmPacket);

                        var statusAddPgm = new byte[0];
                        var statusAddPacketPgm = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000, statusAddPgm, Central.IsRemoteConnection);
                        var statusResponsePgm = await TryToExchangeInfo(statusAddPacketPgm);

                        if (statusResponsePgm[8] == 0x00 || statusResponsePgm[8] == 0x01)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (statusResponsePgm[8] == 0x04)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        else if (statusResponsePgm[8] == 0x02)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else if (statusResponsePgm[8] == 0x03)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }

                        break;
                    case DEVICE_ID_TECLADO://TECLADOS

                        // Keyboard slots follow the same minus-one rule, for example index 1 is
                        // sent as 0.
                        deviceIndex -= 1;
                        var teclado = new byte[] { (byte)deviceIndex };
                        var adicionarTecladoPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_KEYBOARD_8000, teclado, Central.IsRemoteConnection);
                        await TryToExchangeInfo(adicionarTecladoPacket);


                        var statusAddTeclado = new byte[0];
                        var statusAddTecladoPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000, statusAddTeclado, Central.IsRemoteConnection);
                        var statusResponseTeclado = await TryToExchangeInfo(statusAddTecladoPacket);

                        if (statusResponseTeclado[8] == 0x00 || statusResponseTeclado[8] == 0x01)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (statusResponseTeclado[8] == 0x04)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        else if (statusResponseTeclado[8] == 0x02)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else if (statusResponseTeclado[8] == 0x03)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }

                        break;

                    case DEVICE_ID_SIRENE://SIRENE

                        // Siren slots follow the same minus-one rule before the add command.
                        deviceIndex -= 1;
                        var sirena = new byte[] { (byte)deviceIndex };
                        var adicionarSirenePacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SIREN_8000, sirena, Central.IsRemoteConnection);
                        await TryToExchangeInfo(adicionarSirenePacket);


                        var statusAddsirena = new byte[0];
                        var statusAddTecladosirena = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000, statusAddsirena, Central.IsRemoteConnection);
                        var statusResponsesirena = await TryToExchangeInfo(statusAddTecladosirena);

                        if (statusResponsesirena[8] == 0x00 || statusResponsesirena[8] == 0x01)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (statusResponsesirena[8] == 0x04)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        else if (statusResponsesirena[8] == 0x02)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else if (statusResponsesirena[8] == 0x03)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        break;
                    case DEVICE_ID_REPETIDOR://REPETIDORES
                        // Repeater slots follow the same minus-one rule before the add command.
                        deviceIndex -= 1;
                        var repetidor = new byte[] { (byte)deviceIndex };
                        var adicionarRepetidorPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_REPEATER_8000, repetidor, Central.IsRemoteConnection);
                        await TryToExchangeInfo(adicionarRepetidorPacket);

                        var statusAddrepetidor = new byte[0];
                        var statusAddRepetidorpacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000, statusAddrepetidor, Central.IsRemoteConnection);
                        var statusResponseRepetidor = await TryToExchangeInfo(statusAddRepetidorpacket);

                        if (statusResponseRepetidor[8] == 0x00 || statusResponseRepetidor[8] == 0x01)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (statusResponseRepetidor[8] == 0x04)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        else if (statusResponseRepetidor[8] == 0x02)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else if (statusResponseRepetidor[8] == 0x03)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                        break;
                    case DEVICE_ID_CONTROLE:
                        {
                            // Control slots are sent as given, without the minus-one used by the
                            // other types, so deviceIndex 3 goes out as byte 3.
                            var index2 = new byte[] { (byte)deviceIndex };
                            var adicionarControlePacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_CONTROL_8000, index2, Central.IsRemoteConnection);
                            await TryToExchangeInfo(adicionarControlePacket);


                            var statusAddControle = new byte[0];
                            var statusAddControlePacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000, statusAddControle, Central.IsRemoteConnection);
                            var statusResponseControle = await TryToExchangeInfo(statusAddControlePacket);

                            if (statusResponseControle[8] == 0x00 || statusResponseControle[8] == 0x01)
                            {
                                answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                            }
                            else if (statusResponseControle[8] == 0x04)
                            {
                                answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                            }
                            else if (statusResponseControle[8] == 0x02)
                            {
                                answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                            }
                            else if (statusResponseControle[8] == 0x03)
                            {
                                answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                            }
                        }
                        break;
                }
            }

            return answer;
        }

        /// <summary>
        /// Mirrors AddDevice's dispatch. On the single-model path it sends the same commands with a
        /// 0x01 flag and reads the same status byte. On the per-type path it sends one
        /// type-specific delete command and reports success from whether the reply is an ACK. The
        /// returned values reuse the add-status members of CommandTypes.
        /// </summary>
        public async Task<CommandTypes> DeleteDevice(int deviceId, int deviceIndex)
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

            // Returned when the reply fails the ACK check on the single-model path, or when
            // deviceId matches none of the per-type cases.
            CommandTypes answer = CommandTypes.CMD_DELETE_WIRELESS_DEVICE_ANSWER;

            if (Central.Model == "ANM 24 NET")
            {
                if (deviceId != DEVICE_ID_SENSOR)
                {
                    // Same remapping table as in AddDevice, so both methods address a device with
                    // the same code.
                    var newId = 0;
                    switch (deviceId)
                    {
                        case 2://ASSAAB1
                            newId = 3;
                            break;
                        case 3://ASSALE1
                            newId = 4;
                            break;
                        case 5://ASSAIVP1
                            newId = 5; break;
                        case 6://ASSAKP1
                            newId = 2; break;
                        case 7://ASSAPG1
                            newId = 0; break;
                        case 8://ASSAPG2
                            newId = 1; break;
                    }

                    // Slot, remapped code, then 0x01. This differs from the add payload only in
                    // the last byte.
                    var content = new byte[]{(byte)deviceIndex,
                                              (byte)newId,
                                              0x01};
                    var packetWirelessListRemote = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_CONTROL, content, Central.IsRemoteConnection);
                    var responseAdd = await TryToExchangeInfo(packetWirelessListRemote);

                    if (InterpreterAmt8000.VerifyExpectedPacket(responseAdd, CommandTypesAmt8000.CMD_ACK))
                    {
                        // The status mapping matches AddDevice's single-model path: 0 in progress,
                        // 1 done, anything else invalid-RF.
                        if (responseAdd[8] == 0)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (responseAdd[8] == 1)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                    }
                }
                else
                {
                    byte[] tipo_cadastro = new byte[2];
                    tipo_cadastro[0] = (byte)deviceIndex;
                    // 0x01 in the second byte picks removal for a sensor on this model; AddDevice
                    // sends 0x00 here.
                    tipo_cadastro[1] = 0x01;


                    var packetAdicionarSensorEmergencia = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR, tipo_cadastro, Central.IsRemoteConnection);
                    var responseAddEmergencia = await TryToExchangeInfo(packetAdicionarSensorEmergencia);
                    if (InterpreterAmt8000.VerifyExpectedPacket(responseAddEmergencia, CommandTypesAmt8000.CMD_ACK))
                    {
                        if (responseAddEmergencia[8] == 0)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS;
                        }
                        else if (responseAddEmergencia[8] == 1)
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF;
                        }
                    }

                }
            }
            else
            {
                switch (deviceId)
                {
                    case DEVICE_ID_SENSOR: //SENSORES

                        // Delete commands use the same slot rule as adds: minus one for every type
                        // except control.
                        deviceIndex -= 1;
                        var index = new byte[] { (byte)deviceIndex };
                        var adicionarSensorPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_DELETE_SENSOR_8000, index, Central.IsRemoteConnection);
                        // The delete is a single exchange with no status poll, so the result
                        // reflects only the reply to this packet.
                        var response = await TryToExchangeInfo(adicionarSensorPacket);

                        // The result is two-valued: an ACK gives the done status, any other reply
                        // gives CMD_REMOTE_LINK_SET. No byte inside the reply is read.
                        if (InterpreterAmt8000.VerifyExpectedPacket(response, CommandTypesAmt8000.CMD_ACK))
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_REMOTE_LINK_SET;
                        }
                        break;
                    case DEVICE_ID_PGM://PGMS

                        deviceIndex -= 1;
                        var pgm = new byte[] { (byte)deviceIndex };
                        var adicionarPgmPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_DELETE_PGM_8000, pgm, Central.IsRemoteConnection);
                        var responsePgm = await TryToExchangeInfo(adicionarPgmPacket);

                        if (InterpreterAmt8000.VerifyExpectedPacket(responsePgm, CommandTypesAmt8000.CMD_ACK))
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_REMOTE_LINK_SET;
                        }
                        break;
                    case DEVICE_ID_TECLADO://TECLADOS
                        deviceIndex -= 1;
                        var teclado = new byte[] { (byte)deviceIndex };
                        var adicionarTecladoPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_DELETE_KEYBOARD_8000, teclado, Central.IsRemoteConnection);
                        var responseTeclado = await TryToExchangeInfo(adicionarTecladoPacket);

                        if (InterpreterAmt8000.VerifyExpectedPacket(responseTeclado, CommandTypesAmt8000.CMD_ACK))
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_REMOTE_LINK_SET;
                        }

                        break;

                    case DEVICE_ID_SIRENE://SIRENE
                        deviceIndex -= 1;
                        var sirena = new byte[] { (byte)deviceIndex };
                        var adicionarSirenePacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_DELETE_SIREN_8000, sirena, Central.IsRemoteConnection);
                        var responseSirena = await TryToExchangeInfo(adicionarSirenePacket);

                        if (InterpreterAmt8000.VerifyExpectedPacket(responseSirena, CommandTypesAmt8000.CMD_ACK))
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_REMOTE_LINK_SET;
                        }
                        break;
                    case DEVICE_ID_REPETIDOR://REPETIDORES
                        deviceIndex -= 1;
                        var repetidor = new byte[] { (byte)deviceIndex };
                        var adicionarRepetidorPacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_DELETE_REPEATER_8000, repetidor, Central.IsRemoteConnection);
                        var responseRepetidor = await TryToExchangeInfo(adicionarRepetidorPacket);

                        if (InterpreterAmt8000.VerifyExpectedPacket(responseRepetidor, CommandTypesAmt8000.CMD_ACK))
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_REMOTE_LINK_SET;
                        }
                        break;
                    case DEVICE_ID_CONTROLE:
                        // Control slots are sent without subtracting one, matching the control add
                        // command.
                        var index2 = new byte[] { (byte)deviceIndex };
                        var adicionarControlePacket = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_DELETE_CONTROL_8000, index2, Central.IsRemoteConnection);
                        var responseAdd = await TryToExchangeInfo(adicionarControlePacket);

                        if (InterpreterAmt8000.VerifyExpectedPacket(responseAdd, CommandTypesAmt8000.CMD_ACK))
                        {
                            answer = CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE;
                        }
                        else
                        {
                            answer = CommandTypes.CMD_REMOTE_LINK_SET;
                        }
                        break;
                }
            }

            return answer;
        }

        /// <summary>
        /// Returns a signal level read from a single reply byte, or 0 when the reply does not
        /// verify. Unlike AddDevice and DeleteDevice there is no model check, and the slot is sent
        /// as given, with no minus-one.
        /// </summary>
        public async Task<int> DeviceSignalLevel(int deviceId, int deviceIndex)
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

            int answer = 0;

            // Non-sensor types use the remapped code; sensors send only their slot.
            if (deviceId != DEVICE_ID_SENSOR)
            {
                int x = 0;
                // Same mapping as the add and delete tables: 2→3, 3→4, 5→5, 6→2, 7→0, 8→1, and
                // anything else gives 0.
                switch (deviceId)
                {
                    case 2://ASSAAB1
                        x = 3;
                        break;
                    case 3://ASSALE1
                        x = 4;
                        break;
                    case 5://ASSAIVP1
                        x = 5; break;
                    case 6://ASSAKP1
                        x = 2; break;
                    case 7://ASSAPG1
                        x = 0; break;
                    case 8://ASSAPG2
                        x = 1; break;
                }

                // Two bytes, slot and remapped code, with no trailing flag. For example deviceId 6
                // at slot 4 sends {4, 2}.
                var content = new byte[]{(byte)deviceIndex,
                                          (byte)x};
                var packetWirelessSignalLevelDeviceRemote = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_CONTROL_SIGNAL_LEVEL, content, Central.IsRemoteConnection);
                var responseSignal = await TryToExchangeInfo(packetWirelessSignalLevelDeviceRemote);

                // The reply must carry the same command that was sent, not an ACK.
                if (InterpreterAmt8000.VerifyExpectedPacket(responseSignal, CommandTypesAmt8000.CMD_WIRELESS_DEVICE_CONTROL_SIGNAL_LEVEL))
                {
                    // Reads the reply byte at offset 10, the value of DEVICE_ID_SIRENE used as the
                    // index; the value returned lies between 0 and 255.
                    answer = responseSignal[DEVICE_ID_SIRENE];
                }
            }
            else
            {
                // The sensor request carries only the slot, as a one-byte payload.
                var content = new byte[1];
                content[0] = (byte)deviceIndex;
                var packetAdicionarSensorEmergencia = new Packet(CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SIGNAL_LEVEL, content, Central.IsRemoteConnection);
                var responseAddEmergencia = await TryToExchangeInfo(packetAdicionarSensorEmergencia);
                if (InterpreterAmt8000.VerifyExpectedPacket(responseAddEmergencia, CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SIGNAL_LEVEL))
                {
                    // For sensors the level comes from offset 9 of the reply, one byte earlier
                    // than on the non-sensor path.
                    answer = responseAddEmergencia[9];
                }

            }

            // Zero is returned both for a reply that fails verification and for a device that
            // reports level 0, so callers cannot tell the two apart from this value alone.
            return answer;
        }

        public Task<WirelessDevicesWrapper> Request()
        {
            throw new NotImplementedException();
        }

        public Task<bool> Save(bool status)
        {
            throw new NotImplementedException();
        }

        public Task Update(WirelessDevicesWrapper protocolModel)
        {
            throw new NotImplementedException();
        }

        public async Task<bool> UpdateSync(WirelessDevicesWrapper protocolModel, int index)
        {
            throw new NotImplementedException();
        }
    }
}
