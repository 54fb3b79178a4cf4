using System.Linq;
using Amt2k.Core.ViewModels;
using Xunit;

namespace Amt2k.Tests
{
    // Configuration → Event codes through the app, against the panel stand-in.
    [Collection("PanelExchange")]
    public class EventCodesTests
    {
        static void Edit(Phone phone, string category, int cell, string value)
        {
            phone.Tap(category);
            phone.WaitFor<BaseCellViewModel>(v => !(v is EventCodesViewModel) && phone.Cells.Length > 0);
            // A null value only opens the category to read its cells.
            if (value != null)
            {
                phone.SetCell(cell, value);
                ZonesTests.Save(phone);
            }
        }

        static Phone Open(string model, byte master)
        {
            var phone = new Phone(model);
            // the master's activation code at the panel before the app reads it: AMT 8000 "401" sent as 04 A1 (0 as A), else one byte
            if (phone.Panel.State.IsAmt8000)
                phone.Panel.State.Parameters[(0x3913, 0xFF)] = new byte[] { 0x04, master }.Concat(new byte[198]).ToArray();
            else
                phone.Panel.State.Eeprom[0x1700] = master;
            // Planted before Login so the app reads it. On AMT 8000 it is 04, master, then 198
            // zero bytes: 200 bytes, that is 100 users of 2 bytes each.
            phone.Login().Tap("Configurar Central");
            phone.WaitFor<ConfigurationViewModel>();
            phone.Tap("Códigos de eventos");
            phone.WaitFor<EventCodesViewModel>();
            return phone;
        }

        // A user's activation code and a zone's trigger code changed, saved, and read back from the panel.
        [Theory]
        [InlineData("AMT 8000", "401", "1C3", "130", new byte[] { 0x01, 0xC3 }, new byte[] { 0x01, 0x3A })]
        [InlineData("AMT 2018 E/EG", "12", "A5", "3C", new byte[] { 0xA5 }, new byte[] { 0x3C })]
        public void ChangesTwoCategoriesAndReadsThemBack(string model, string master, string user, string zone, byte[] userBytes, byte[] zoneBytes)
        {
            // 04 A1 shows as "401" on AMT 8000; 0x12 shows as "12" on the 2018.
            using var phone = Open(model, model == "AMT 8000" ? (byte)0xA1 : (byte)0x12);
            Edit(phone, "Ativação pelo usuário", 1, user);
            // The master cell shows what was planted, untouched by the save of user 1.
            Assert.Equal(master, phone.Cell(0).ItemValue);
            phone.Back();
            Edit(phone, "Disparo", 1, zone);
            phone.Back();
            Edit(phone, "Ativação pelo usuário", 0, null);
            Assert.Equal(user, phone.Cell(1).ItemValue);
            phone.Back();
            Edit(phone, "Disparo", 0, null);
            Assert.Equal(zone, phone.Cell(1).ItemValue);

            // users 2 bytes each from user 0 (8000) or 1 byte from user 1 (2018); zone 2 after 64 users' codes (2018: 82)
            var state = phone.Panel.State;
            // AMT 8000 skips user 0's two bytes, so "1C3" is read at bytes 2–3 as 01 C3. The 2018
            // reads one byte for user 1 at 0x1701.
            Assert.Equal(userBytes, state.IsAmt8000 ? state.Parameters[(0x3913, 0xFF)].Skip(2).Take(2) : state.Eeprom.Skip(0x1701).Take(1));
            // "130" is held as 01 3A, since the digit 0 is written as A.
            Assert.Equal(zoneBytes, state.IsAmt8000 ? state.Parameters[(0x39A1, 0xFF)].Skip(2).Take(2) : state.Eeprom.Skip(0x1700 + 83).Take(1));
        }

        // A code the screen's rule refuses is not written (AMT 8000: 100 users, three digits 0-9, B-F; else up to three hex digits).
        [Theory]
        [InlineData("AMT 8000", "Ativação pelo usuário", "4A1", "deve ser um valor de 0 a 9 e de B a F no Ativação pelo usuário 01")]
        [InlineData("AMT 8000", "Disparo", "41", "deve ser um valor de 0 a 9 e de B a F no Disparo zona  02")]
        [InlineData("AMT 2018 E/EG", "Ativação pelo usuário", "4G", "deve ser em Hexadecimal no Ativação pelo usuário 02")]
        public void RefusesAnInvalidCode(string model, string category, string value, string error)
        {
            // The same master 0x12 is used for both models; AMT 8000 holds it as 04 12.
            using var phone = Open(model, 0x12);
            Edit(phone, category, 1, value);
            Assert.Contains("[error] Código de evento " + error, phone.Output);
            Assert.DoesNotContain("Gravando", phone.Output);
            // Nothing is written to the trigger codes' parameter.
            Assert.DoesNotContain(phone.Panel.State.Parameters.Keys, k => k.Command == 0x39A1);
            // User 1's byte stays zero; the EEPROM started at zero and nothing was saved.
            Assert.Equal(0, phone.Panel.State.Eeprom[0x1701]);
        }
    }
}
