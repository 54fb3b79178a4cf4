using System.Linq;
using Amt2k.Core.ViewModels;
using Xunit;

namespace Amt2k.Tests
{
    // Configuration → Password through the app, against the panel stand-in.
    [Collection("PanelExchange")]
    public class PasswordsTests
    {
        // Opens the default passwords (menu cell 0), user 2 (1) or the PGM passwords (2, AMT 4010 Smart).
        static Phone Open(string model, int menu)
        {
            var phone = new Phone(model).Login();
            phone.Tap("Configurar Central");
            phone.WaitFor<ConfigurationViewModel>();
            phone.Tap("Senhas");
            phone.WaitFor<PasswordViewModel>();
            // For menu 1, the users list opens next and its cell 1 is then tapped.
            phone.Tap(menu);
            if (menu == 1)
            {
                phone.WaitFor<PasswordUsersViewModel>();
                phone.Tap(1);
                phone.WaitFor<PasswordGenericUserViewModel>();
            }
            else if (menu == 2)
                phone.WaitFor<PasswordPgmViewModel>();
            else
                phone.WaitFor<PasswordDefaultsViewModel>();
            return phone;
        }

        /// <summary>
        /// Only display-item cells are kept, in order, so gap and heading cells do not shift the
        /// indices compared.
        /// </summary>
        static string[] Values(Phone phone) => phone.Cells.OfType<CellViewModel>().Where(c => c.CellIsDisplayItem).Select(c => c.ItemValue).ToArray();

        [Theory]
        [InlineData("AMT 8000")]
        [InlineData("AMT 2018 E/EG")]
        public void ChangesTheMasterPasswordAndAUserAndReadsThemBack(string model)
        {
            using var phone = Open(model, 0);
            // Three 4-digit passwords and one 6-digit one fill cells 0 to 3.
            var defaults = new[] { "1234", "5678", "9012", "135790" };
            for (int i = 0; i < 4; i++)
                phone.SetCell(i, defaults[i]);
            ZonesTests.Save(phone);
            phone.Back();
            phone.WaitFor<PasswordViewModel>();
            phone.Tap(0);
            phone.WaitFor<PasswordDefaultsViewModel>();
            Assert.Equal(defaults, Values(phone));
            phone.Back();
            phone.WaitFor<PasswordViewModel>();

            // user 2: password, partition 2 (B) and the last permission (AMT 8000 stay arming, AMT 2018 no password needed)
            phone.Tap(1);
            phone.WaitFor<PasswordUsersViewModel>();
            phone.Tap(1);
            phone.WaitFor<PasswordGenericUserViewModel>();
            phone.SetCell(0, "4321");
            phone.Tap(2);
            // The last cell is found from the cell count, so the same tap works for both models'
            // permission lists.
            phone.Tap(phone.Cells.Length - 1);
            var user = Values(phone);
            ZonesTests.Save(phone);
            phone.Back();
            phone.WaitFor<PasswordUsersViewModel>();
            phone.Tap(1);
            phone.WaitFor<PasswordGenericUserViewModel>();
            Assert.Equal(user, Values(phone));
            // The flags read back as lowercase text: partition 1 unticked and partition 2 ticked.
            Assert.Equal(new[] { "4321", "false", "true" }, user.Take(3));
            Assert.Equal("true", user.Last());

            // what the panel holds: master 1234 and user 2's 4321 (AMT 8000: users 0 and 2; AMT 2018: 3 bytes each from 0), partition
            var state = phone.Panel.State;
            var p = state.Parameters;
            var e = state.Eeprom;
            // Passwords are stored as BCD, so "1234" becomes 0x12 0x34 and "4321" becomes 0x43
            // 0x21. On AMT 2018, user 2 starts at byte 6 because each entry takes 3 bytes from 0.
            // Partition B is bit 0x02.
            Assert.Equal(new[] { 0x12, 0x34, 0x43, 0x21, 0x02 }, state.IsAmt8000
                ? new[] { p[(0x32A0, 0)][0], p[(0x32A0, 0)][1], p[(0x32A0, 2)][0], p[(0x32A0, 2)][1], p[(0x3210, 1)][0] }.Select(b => (int)b)
                : new[] { e[0], e[1], e[6], e[7], e[0xC8] & 2 });
        }

        // A password of the wrong length or not a number is refused and nothing is written; a user may have none.
        [Theory]
        [InlineData("AMT 8000", 0, "12", "Campo Master deve ser numérico e conter 4 dígitos!")]
        [InlineData("AMT 2018 E/EG", 0, "12345", "Campo Master deve ser numérico e conter 4 dígitos!")]
        [InlineData("AMT 8000", 1, "123", "Senha deve conter 4 dígitos numéricos!")]
        [InlineData("AMT 2018 E/EG", 1, "12a4", "Senha deve conter 4 dígitos numéricos!")]
        [InlineData("AMT 2018 E/EG", 1, "", null)]
        [InlineData("AMT 4010 Smart", 2, "12", "A senha da PGM 1 deve conter 4 dígitos(números)!")]
        public void RefusesAPasswordOfTheWrongLength(string model, int menu, string password, string error)
        {
            using var phone = Open(model, menu);
            // The other three cells are filled with valid values so that the master cell alone is
            // what gets refused.
            if (menu == 0)
                for (int i = 1; i < 4; i++)
                    phone.SetCell(i, i < 3 ? "1111" : "111111");
            phone.SetCell(0, password);
            ZonesTests.Save(phone);
            // A null error marks an empty user password, which is accepted and goes on to be
            // written.
            if (error == null)
            {
                Assert.Contains("[loading done] Gravando", phone.Output);
                return;
            }
            Assert.Contains("[error] " + error, phone.Output);
            Assert.DoesNotContain("Gravando", phone.Output);
            // Nothing reached the panel: there is no 0x32A0 parameter, and the first 0x100 EEPROM
            // bytes are all zero.
            Assert.Empty(phone.Panel.State.Parameters.Keys.Where(k => k.Command == 0x32A0));
            Assert.All(phone.Panel.State.Eeprom.Take(0x100), b => Assert.Equal(0, b));
        }
    }
}
