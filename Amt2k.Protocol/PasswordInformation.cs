/*
 * Reads and writes the panel's user, master, coercion, installer and remote passwords, and on the
 * "AMT 4010 Smart" also its PGM passwords, as fixed-size EEPROM regions exchanged through
 * TryToExchangeInfo. Request and Update hand "AMT 8000" and "ANM 24 NET" panels to
 * PasswordInformationAmt8000, and Request answers a fake connection with sample data before
 * anything else. Otherwise Request repeats the whole read sequence up to three times and returns
 * null after the third failure. Update writes each region once in a fixed order through Write,
 * which only raises the inherited _anErrorOccurred flag, so a failed write doesn't stop the ones
 * after it.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public class PasswordInformation : InformationBase, IInformation<PasswordWrapper>
    {
        // Users, master, coercion and installer passwords of the AMT 2018 family have 4 digits, the remote one 6.
        private const int NumberOfDigits = 4;
        private const int NumberOfUsers = 60;
        private const int NumberOfPgms = 19;

        public PasswordInformation(ICentralInformation central)
            : base(central)
        {
        }

        public async Task<PasswordWrapper> Request()
        {
            if (Central.IsFakeConnection)
            {
                // Demo mode: the passwords of the sample AMT 2018 E/EG, read from its zeroed answers.
                await Task.Delay(500);
                // The access list is read as model "AMT 2018 E/EG" whatever Central.Model says,
                // and it has to exist before AddUsersPasswords on the next line, which indexes
                // into it.
                var sample = new PasswordWrapper { NumberOfDigits = NumberOfDigits, UsersPasswords = Interpreter.ReadUsersAccess(SampleAnswer(48), "AMT 2018 E/EG") };
                AddUsersPasswords(sample, SampleAnswer(NumberOfUsers * 3));
                // The chained assignment gives master, coercion and installer the same value, read
                // from one sample answer.
                sample.MasterPassword.Value = sample.Coercion.Value = sample.Installer.Value = Interpreter.ReadOnePassword(SampleAnswer(3), NumberOfDigits);
                sample.RemoteConfiguration.Value = Interpreter.ReadSixDigitsPassword(SampleAnswer(3));
                return sample;
            }

            // Checked before any connection is made, so these models never reach the EEPROM reads
            // below.
            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                return await new PasswordInformationAmt8000(Central).Request();
            }

            // A try fails when one of the four single passwords comes back null or when anything
            // in it throws.
            var downloadTries = 0;
            while (downloadTries < 3)
            {
                try
                {
                    // Connects again at the start of a try only when the link is down, remotely or
                    // locally as the central was set up.
                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    var readMem = new EEPROM();
                    var passwords = new PasswordWrapper { NumberOfDigits = NumberOfDigits };

                    // Partitions A-D, arm only and no password needed: 6 blocks of 8 bytes from USERS_ACCESS.
                    var accessData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.USERS_ACCESS, 48));
                    // ReadUsersAccess builds the UsersPasswords list and AddUsersPasswords then
                    // inserts into its entries, so this order is needed.
                    passwords.UsersPasswords = Interpreter.ReadUsersAccess(accessData, Central.Model);

                    // Three bytes per password: 60 users ask for 60 × 3 = 180 bytes.
                    AddUsersPasswords(passwords, await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.USERS_PASSWORDS, NumberOfUsers * 3)));

                    passwords.MasterPassword.Value = Interpreter.ReadOnePassword(await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.MASTER_PASSWORD, 3)), NumberOfDigits);
                    passwords.Coercion.Value = Interpreter.ReadOnePassword(await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.COERCION_PASSWORD, 3)), NumberOfDigits);
                    passwords.Installer.Value = Interpreter.ReadOnePassword(await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.INSTALLER_PASSWORD, 3)), NumberOfDigits);
                    passwords.RemoteConfiguration.Value = Interpreter.ReadSixDigitsPassword(await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.REMOTE_PASSWORD, 3)));

                    if (Central.Model == "AMT 4010 Smart")
                    {
                        var pgmData = await TryToExchangeInfo(readMem.ReadEEPROM(RegionToRead.PGMS_PASSWORDS, NumberOfPgms * 3));
                        foreach (var pgmPassword in Interpreter.ReadPasswords(pgmData, NumberOfPgms, NumberOfDigits))
                        {
                            // Count is read before Add, so the Ids run "1" to "19" in read order.
                            passwords.PgmsPasswords.Add(new Item(ItemKeys.Password, pgmPassword, ItemType.Text) { Id = (passwords.PgmsPasswords.Count + 1).ToString() });
                        }
                    }

                    // Only these four values decide success; the users' and PGM passwords are not
                    // checked here.
                    if (passwords.MasterPassword.Value != null && passwords.Coercion.Value != null &&
                        passwords.Installer.Value != null && passwords.RemoteConfiguration.Value != null)
                    {
                        return passwords;
                    }

                    downloadTries++;
                    // Each failed try adds error 12, so three failed tries leave three entries; a
                    // try that throws adds none.
                    Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[12]);
                }
                catch (Exception)
                {
                    downloadTries++;
                }
            }

            return null;
        }

        /// <summary>
        /// Puts each user's password first in that user's UserInfo list. It needs at least 60
        /// entries both in UsersPasswords and in the read result; calling it twice on one wrapper
        /// inserts a second password item per user.
        /// </summary>
        private void AddUsersPasswords(PasswordWrapper passwords, byte[] usersData)
        {
            var usersPasswords = Interpreter.ReadPasswords(usersData, NumberOfUsers, NumberOfDigits);
            for (var i = 0; i < NumberOfUsers; i++)
            {
                passwords.UsersPasswords[i].UserInfo.Insert(0, new Item(ItemKeys.Password, usersPasswords[i], ItemType.Text));
            }
        }

        /// <summary>
        /// Unlike Request there is no retry and no catch here: each region is written once.
        /// </summary>
        public async Task Update(PasswordWrapper passwordModel)
        {
            if (Central.Model == "AMT 8000" || Central.Model == "ANM 24 NET")
            {
                await new PasswordInformationAmt8000(Central).Update(passwordModel);
                return;
            }

            if (!Central.IsConnected)
            {
                if (Central.IsRemoteConnection)
                    await Central.ConnectAsyncRemote();
                else
                    await Central.ConnectAsync();
            }

            // The flag is shared with Write and may still hold an earlier call's result, so it is
            // cleared before the first write.
            _anErrorOccurred = false;
            var memory = new EEPROM();

            await Write(memory, RegionToRead.USERS_ACCESS, WriteInformationBuilder.WriteUsersAccess(passwordModel.UsersPasswords, Central.Model));
            await Write(memory, RegionToRead.USERS_PASSWORDS, WriteInformationBuilder.WritePasswords(passwordModel.UsersPasswords, NumberOfUsers, NumberOfDigits, ItemKeys.Password));
            await Write(memory, RegionToRead.MASTER_PASSWORD, WriteInformationBuilder.WriteOnePassword(passwordModel.MasterPassword, NumberOfDigits));
            await Write(memory, RegionToRead.COERCION_PASSWORD, WriteInformationBuilder.WriteOnePassword(passwordModel.Coercion, NumberOfDigits));
            await Write(memory, RegionToRead.INSTALLER_PASSWORD, WriteInformationBuilder.WriteOnePassword(passwordModel.Installer, NumberOfDigits));
            // The remote password is written with 6 digits, matching ReadSixDigitsPassword on the
            // read side, while the others use 4.
            await Write(memory, RegionToRead.REMOTE_PASSWORD, WriteInformationBuilder.WriteOnePassword(passwordModel.RemoteConfiguration, 6));

            if (Central.Model == "AMT 4010 Smart")
            {
                await Write(memory, RegionToRead.PGMS_PASSWORDS, WriteInformationBuilder.WritePgmPasswords(passwordModel.PgmsPasswords, NumberOfPgms, NumberOfDigits));
            }

            if (_anErrorOccurred)
            {
                Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[25]);
            }
        }

        /// <summary>
        /// Sends the whole array as one write, its length taken from data. A null answer or one
        /// CheckWriteAnswer rejects sets the flag instead of throwing, so Update goes on with the
        /// next region.
        /// </summary>
        private async Task Write(EEPROM memory, RegionToRead region, byte[] data)
        {
            var answer = await TryToExchangeInfo(memory.WriteEEPROM(region, data.Length, data));
            if (answer == null || !memory.CheckWriteAnswer(answer, region))
                _anErrorOccurred = true;
        }
    }
}
