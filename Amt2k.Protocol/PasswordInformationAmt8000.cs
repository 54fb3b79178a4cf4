/*
 * Reads and writes user password settings on an alarm panel by sending command packets through the
 * inherited TryToExchangeInfo. Replies are decoded by InterpreterAmt8000, and write payloads come
 * from WriteInformationBuilder. Request downloads the password blocks and, on every model except
 * "ANM 24 NET", the partition, no-disarm, bypass and stay groups. It retries the whole sequence up
 * to three times. Update connects if needed, writes passwords, then on models other than "ANM 24
 * NET" writes the partition and group tables. Both methods record failure in the inherited
 * _anErrorOccurred flag, and Update reports rejected writes only through that flag and the
 * protocol error list.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public class PasswordInformationAmt8000 : InformationBase, IInformation<PasswordWrapper>
    {
        public PasswordInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        /// <summary>
        /// Returns the filled wrapper on the first attempt in which every read succeeds, or null
        /// after three failed attempts. statusNotOk only becomes true right before returning, so
        /// the loop ends either by return or by downloadTries reaching 3.
        /// </summary>
        public async Task<PasswordWrapper> Request()
        {
            var downloadTries = 0;
            var statusNotOk = false;

            while (!statusNotOk && downloadTries < 3)
            {
                try
                {
                    // A new wrapper per attempt keeps data from a failed attempt out of the next
                    // one.
                    var passwords = new PasswordWrapper();
                    // Clearing the shared flag here stops an earlier failure, including one left
                    // by Update, from forcing a retry.
                    _anErrorOccurred = false;

                    byte[] data;
                    if (Central.Model != "ANM 24 NET")
                    {
                        data = new byte[50];
                        var shift = 0;
                        // Two requests of 50 entries each, where the payload lists consecutive
                        // indices. The first request carries 0..49; shift then becomes 50, so the
                        // second carries 50..99.
                        for (var i = 0; i < 2; i++)
                        {
                            data = new byte[50];
                            var index = 0;
                            for (var j = 0; j < data.Length; j++)
                            {
                                data[index++] = (byte) (j + shift);
                            }
                            var packet = new Packet(CommandTypesAmt8000.CMD_READ_USUARIO_SENHA, data,
                                Central.IsRemoteConnection);
                            var result = await TryToExchangeInfo(packet);

                            // The interpreter's return value replaces the wrapper. A null return
                            // marks the attempt failed, but the remaining requests in this attempt
                            // are still sent.
                            var f = passwords = InterpreterAmt8000.ReadPasswords(result, data.Length, passwords);
                            if (f == null)
                            {
                                _anErrorOccurred = true;
                            }
                            shift += data.Length;
                        }
                    }
                    else
                    {
                        // This model is read with a single request whose payload lists indices
                        // 0..29, decoded by a separate interpreter method.
                        data = new byte[30];
                        var shift = 0;
                        var index = 0;
                        for (var j = 0; j < data.Length; j++)
                        {
                            data[index++] = (byte) (j + shift);
                        }
                        var packet = new Packet(CommandTypesAmt8000.CMD_READ_USUARIO_SENHA, data,
                            Central.IsRemoteConnection);
                        var result = await TryToExchangeInfo(packet);

                        var f = passwords = InterpreterAmt8000.ReadPasswordsAnm24Net(result, data.Length, passwords);
                        if (f == null)
                        {
                            _anErrorOccurred = true;
                        }
                        shift += data.Length;
                    }


                    // The group reads below run only on models other than "ANM 24 NET".
                    if (Central.Model != "ANM 24 NET")
                    {
                        data = new byte[1];
                        // The same one-byte payload of 255 is reused for all four group read
                        // commands.
                        data[0] = 255;

                        var cmdPacket = new Packet(CommandTypesAmt8000.CMD_READ_USUARIO_PARTICAO, data,
                            Central.IsRemoteConnection);
                        var partitionResult = await TryToExchangeInfo(cmdPacket);
                        // Each group reader receives the wrapper produced by the previous step and
                        // returns the updated one, or null on failure.
                        var c = passwords = InterpreterAmt8000.ReadPasswordsPartition(partitionResult, passwords);
                        if (c == null)
                        {
                            _anErrorOccurred = true;
                        }

                        cmdPacket = new Packet(CommandTypesAmt8000.CMD_READ_USUARIO_NAO_DESARMA, data,
                            Central.IsRemoteConnection);
                        var activeOnlyResult = await TryToExchangeInfo(cmdPacket);
                        c = passwords = InterpreterAmt8000.ReadPasswordsActiveOnly(activeOnlyResult, passwords);
                        if (c == null)
                        {
                            _anErrorOccurred = true;
                        }

                        cmdPacket = new Packet(CommandTypesAmt8000.CMD_READ_USUARIO_PERMITIDO_BYPASS,
                            data, Central.IsRemoteConnection);
                        var bypassResult = await TryToExchangeInfo(cmdPacket);
                        c = passwords = InterpreterAmt8000.ReadPasswordsByPass(bypassResult, passwords);
                        if (c == null)
                        {
                            _anErrorOccurred = true;
                        }

                        cmdPacket = new Packet(CommandTypesAmt8000.CMD_READ_USUARIO_ARME_STAY, data,
                            Central.IsRemoteConnection);
                        var stayResult = await TryToExchangeInfo(cmdPacket);
                        c = passwords = InterpreterAmt8000.ReadPasswordsStay(stayResult, passwords);
                        if (c == null)
                        {
                            _anErrorOccurred = true;
                        }
                    }

                    // A failure in any step of the attempt retries the whole sequence and adds
                    // ErrorDictionary entry 12 to the error list once for that attempt.
                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        statusNotOk = false;
                        Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[12]);
                    }
                    else
                    {
                        statusNotOk = true;
                        return passwords;
                    }
                }
                catch (Exception)
                {
                    // An exception counts as a failed attempt and is swallowed. Unlike a decoding
                    // failure, it adds no entry to the error list.
                    downloadTries++;
                    statusNotOk = false;
                }
            }
            // Reached only after three failed attempts.
            return null;
        }

        #region UpdateSaveSync

        /// <summary>
        /// Connects first if the panel is offline, using the remote or local connect method
        /// according to IsRemoteConnection. Exceptions from connecting or exchanging are not caught
        /// here.
        /// </summary>
        public async Task Update(PasswordWrapper passwordModel)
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

            byte[] data;
            var changeduserPassword = passwordModel;

            // With a changedUser list, one password packet is built for the model; without one, a
            // list of default-password packets is written instead.
            if (changeduserPassword.changedUser != null)
            {
                if (Central.Model != "ANM 24 NET")
                {
                    data = WriteInformationBuilder.WriteUsersPasswordsAmt8000(changeduserPassword);
                }
                else
                {
                    data = WriteInformationBuilder.WriteUsersPasswordsAnm24Net(changeduserPassword);
                }

                var packet = new Packet(CommandTypesAmt8000.CMD_WRITE_USUARIO_SENHA, data, Central.IsRemoteConnection);
                var result = await TryToExchangeInfo(packet);

                // A reply that is not ACK sets the failure flag. Only a NACK also adds a named
                // error, taken from the code in byte 8 of the reply.
                if (!InterpreterAmt8000.VerifyExpectedPacket(result, CommandTypesAmt8000.CMD_ACK))
                {
                    if (InterpreterAmt8000.VerifyExpectedPacket(result, CommandTypesAmt8000.CMD_NACK))
                    {
                        Central.ProtocolErrors.ErrorList.Add(ErrorsNameAmt8000.GiveMeTheName((ErrorsTypeAmt8000) result[8]));
                    }
                    _anErrorOccurred = true;
                }
            }
            else
            {
                var defaultPwList = WriteInformationBuilder.WriteUsersDefaultPasswordsAmt8000(changeduserPassword, Central);

                // Every default-password packet is sent even after an earlier one fails, so the
                // flag reflects any failure in the batch.
                foreach (var password in defaultPwList)
                {
                    var packet = new Packet(CommandTypesAmt8000.CMD_WRITE_USUARIO_SENHA, password, Central.IsRemoteConnection);
                    var result = await TryToExchangeInfo(packet);

                    if (!InterpreterAmt8000.VerifyExpectedPacket(result, CommandTypesAmt8000.CMD_ACK))
                    {
                        if (InterpreterAmt8000.VerifyExpectedPacket(result, CommandTypesAmt8000.CMD_NACK))
                        {
                            Central.ProtocolErrors.ErrorList.Add(ErrorsNameAmt8000.GiveMeTheName((ErrorsTypeAmt8000) result[8]));
                        }
                        _anErrorOccurred = true;
                    }

                }
            }
            
            if (Central.Model != "ANM 24 NET")
            {
                // The partition table is written only when more than one user changed. When no
                // users changed, this block is skipped.
                if (changeduserPassword.changedUser != null)
                    if (changeduserPassword.changedUser.Count > 1)
                    {
                        data = WriteInformationBuilder.WriteUsersPasswordsPartitionAmt8000(changeduserPassword);

                        var packet = new Packet(CommandTypesAmt8000.CMD_WRITE_USUARIO_PARTICAO, data, Central.IsRemoteConnection);
                        var result = await TryToExchangeInfo(packet);

                        if (!InterpreterAmt8000.VerifyExpectedPacket(result, CommandTypesAmt8000.CMD_ACK))
                        {
                            _anErrorOccurred = true;
                        }

                        // changedUser is cleared before the group payloads are built, so the group
                        // builders receive the wrapper with that list set to null.
                        changeduserPassword.changedUser = null;
                    }

                // The three group tables use the same builder with a different selector argument
                // for each command.
                data = WriteInformationBuilder.WriteUsersPasswordsGroupsAmt8000(changeduserPassword, 17);

                var noDisarmPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_USUARIO_NAO_DESARMA, data, Central.IsRemoteConnection);
                var noDisarmResult = await TryToExchangeInfo(noDisarmPacket);

                // Group writes check only for ACK and record no NACK error name, unlike the
                // password writes above.
                if (!InterpreterAmt8000.VerifyExpectedPacket(noDisarmResult, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                data = WriteInformationBuilder.WriteUsersPasswordsGroupsAmt8000(changeduserPassword, 18);

                var bypassPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_USUARIO_PERMITIDO_BYPASS, data, Central.IsRemoteConnection);
                var bypassResult = await TryToExchangeInfo(bypassPacket);

                if (!InterpreterAmt8000.VerifyExpectedPacket(bypassResult, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }

                data = WriteInformationBuilder.WriteUsersPasswordsGroupsAmt8000(changeduserPassword, 19);

                var stayPacket = new Packet(CommandTypesAmt8000.CMD_WRITE_USUARIO_ARME_STAY, data, Central.IsRemoteConnection);
                var stayResult = await TryToExchangeInfo(stayPacket);

                if (!InterpreterAmt8000.VerifyExpectedPacket(stayResult, CommandTypesAmt8000.CMD_ACK))
                {
                    _anErrorOccurred = true;
                }
            }
        }

        #endregion
    }
}
