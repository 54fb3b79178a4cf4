using System;
using System.Linq;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Xunit;

namespace Amt2k.Tests
{
    // Configuration → General through the app, against the panel stand-in: timings, panic, auto-activation, the clock.
    [Collection("PanelExchange")]
    public class GeneralTests
    {
        static Phone Open(string model) => Open(new Phone(model));

        static Phone Open(Phone phone)
        {
            phone.Login();
            phone.Tap("Configurar Central");
            phone.WaitFor<ConfigurationViewModel>();
            phone.Tap("Geral");
            phone.WaitFor<GeneralViewModel>();
            return phone;
        }

        // Opens an editor of the General menu, sets a cell (its index) or a property to each value, and saves.
        static BaseViewModel Edit(Phone phone, string editor, params (string Target, string Value)[] changes)
        {
            if (!(phone.ViewModel is GeneralViewModel))
            {
                phone.Back();
                phone.WaitFor<GeneralViewModel>();
            }
            phone.Tap(editor);
            var screen = phone.WaitFor<BaseViewModel>(v => !(v is GeneralViewModel));
            foreach (var (target, value) in changes)
                if (target == "tap") { if (int.TryParse(value, out var i)) phone.Tap(i); else phone.Tap(value); }
                else if (int.TryParse(target, out var cell)) phone.SetCell(cell, value);
                else phone.Set(target, value);
            if (changes.Length > 0)
                ZonesTests.Save(phone);
            return screen;
        }

        static string Property(object screen, string name) => (string)screen.GetType().GetProperty(name).GetValue(screen);

        // A timing, a panic option and the auto-activation changed, saved, and read back from the panel.
        [Theory]
        [InlineData("AMT 8000")]
        [InlineData("AMT 2018 E/EG")]
        public void ChangesATimingAPanicOptionAndTheAutoActivation(string model)
        {
            using var phone = Open(model);
            var amt8000 = model == "AMT 8000";
            if (amt8000)
            {
                Edit(phone, "Temporizações", ("3", "45"), ("20", "0"));
                Edit(phone, "Pânico", ("tap", "Pânico silencioso"), ("tap", "1"));
                Edit(phone, "Auto-ativação", ("InativityValue", "15"));
            }
            else
            {
                // the five-cell screen validates its siren time too
                Edit(phone, "Temporizações", ("3", "150"));
                Assert.Contains("[error] O tempo de sirene deve ser numérico, maior que 0 e menor que 100!", phone.Output);
                Edit(phone, "Temporizações", ("0", "40"), ("3", "7"));
                Edit(phone, "Auto-ativação", ("TimeValue", "23:45"), ("InativityValue", "20"), ("tap", "0"));
            }

            Edit(phone, "Temporizações");
            Assert.Equal(amt8000 ? new[] { "Tempo entrada 2 (segundos)=45", "Tempo saída 2 (segundos)=0" } : new[] { "Tempo entrada A (segundos)=40", "Tempo sirene (minutos)=7" },
                (amt8000 ? new[] { 3, 20 } : new[] { 0, 3 }).Select(i => phone.Cell(i).CellDisplayText + "=" + phone.Cell(i).ItemValue));
            var autoActivation = Edit(phone, "Auto-ativação");
            Assert.Equal(amt8000 ? "15" : "20", Property(autoActivation, "InativityValue"));
            var state = phone.Panel.State;
            if (amt8000)
            {
                Edit(phone, "Pânico");
                Assert.Equal(new[] { "Pânico silencioso" }, phone.Cells.OfType<CellViewModel>().Where(c => c.CurrentItemModel?.Id != null && c.ItemValue == "true").Select(c => c.CellDisplayText));
                Assert.Equal("true", phone.Cell(1).ItemValue);
                // entry 2 and exit 2 (after the index FF), panic key function 2, panic option bit 1, inactivity
                var p = state.Parameters;
                Assert.Equal(new[] { 45, 0, 2, 2, 15 }, new[] { p[(0x3420, 0xFF)][1], p[(0x3440, 0xFF)][1], p[(0x354A, 0)][0], p[(0x3511, 0)][0], p[(0x346A, 0)][0] }.Select(b => (int)b));
            }
            else
            {
                Assert.Equal("23:45", Property(autoActivation, "TimeValue"));
                Assert.Equal("true", phone.Cell(0).ItemValue);
                // entry A, siren (0x022B), auto-activation hour and minute, inactivity, auto-activation of partition A (bit 5)
                var e = state.Eeprom;
                Assert.Equal(new[] { 40, 7, 23, 45, 20, 0x20 }, new[] { e[0x22C], e[0x22B], e[0x220], e[0x221], e[0x222], e[0x2A3] & 0x20 });
                SaysASaveFailed(phone, "Bloqueios");
            }
        }

        // The panel gone, a save on that editor fails and says so.
        static void SaysASaveFailed(Phone phone, string editor)
        {
            Edit(phone, editor);
            phone.Panel.Stop();
            Assert.Contains("[error]", PgmTests.Save(phone, "0", "[error]"));
        }

        // AMT 4010 Smart: its own options, the bus AB devices, the siren current and the timings (siren after a gap, as the
        // screen validates it) are written to the panel and read back; every cell of those screens has its name.
        [Fact]
        public void SavesTheAmt4010SmartOptions()
        {
            using var phone = Open("AMT 4010 Smart");
            Edit(phone, "Configurações gerais", ("tap", "DTMF mestre"), ("10", "1"));
            Edit(phone, "Bloqueios", ("tap", "10"));
            Edit(phone, "Dispositivos do barramento AB (485)", ("tap", "XAR 4000 Smart 4"));
            Edit(phone, "Temporizações", ("3", "45"), ("5", "7"));
            Edit(phone, "Seleção da corrente das saídas auxiliar e sirene ", ("tap", "3"));
            // electrifier sensitivity (0x2A6 b4), DTMF (0x2A8 b6), bus AB (0x2AA b7), remote control blockade (0x2AB b0),
            // entry D, siren time, siren current
            var e = phone.Panel.State.Eeprom;
            Assert.Equal(new[] { 0x10, 0x40, 0x80, 1, 45, 7, 3 }, new[] { e[0x2A6] & 0x10, e[0x2A8] & 0x40, e[0x2AA], e[0x2AB] & 1, e[0x216B], e[0x22B], e[0x2C0] });
            foreach (var (editor, cell, value) in new[] { ("Configurações gerais", 10, "1"), ("Bloqueios", 10, "true"), ("Dispositivos do barramento AB (485)", 7, "true"), ("Temporizações", 5, "7") })
            {
                Edit(phone, editor);
                Assert.Equal(value, phone.Cell(cell).ItemValue);
                Assert.All(phone.Cells.OfType<CellViewModel>().Where(c => c.CurrentItemModel != null), c => Assert.NotEmpty(c.CellDisplayText));
            }
            SaysASaveFailed(phone, "Sensores");
        }

        // ANM 24 NET: Configurações gerais shows the panel's tamper and partitions options (0x6001), and the options as the
        // app writes them (0x5001) are the panel's next answer.
        [Fact]
        public void ShowsAndWritesTheAnm24NetOptions()
        {
            using var phone = new Phone("ANM 24 NET");
            phone.Panel.State.Parameters[(0x6001, 0)] = new byte[] { 0x02, 0x05 };   // partitions, time sync 5
            Open(phone);
            Edit(phone, "Configurações gerais");
            string Value(ItemKeysAmt8000 key) => phone.Cells.OfType<CellViewModel>().First(c => c.CurrentItemModel?.Key == (ItemKeys)key).ItemValue;
            Assert.Equal(("false", "true"), (Value(ItemKeysAmt8000.AppliesTamper), Value(ItemKeysAmt8000.HasPartitions)));
            // tamper tapped and saved: the time sync, which the screen shows no cell for, is written back as read
            phone.Tap(phone.Cells.OfType<CellViewModel>().First(c => c.CurrentItemModel?.Key == (ItemKeys)ItemKeysAmt8000.AppliesTamper));
            ZonesTests.Save(phone);
            Assert.Equal(new byte[] { 0x03, 0x05 }, phone.Panel.State.Parameters[(0x6001, 0)]);
        }

        // DateSet sets the panel's clock; the screens read it back from the panel (AMT 8000: also Online → Data/Hora).
        [Theory]
        [InlineData("AMT 8000", "22:15:30", "HH:mm:ss")]
        [InlineData("AMT 2018 E/EG", "07:08", "HH:mm")]
        public void SetsThePanelClock(string model, string time, string format)
        {
            using var phone = Open(model);
            var screen = Edit(phone, "Configurações de data/hora", ("DateValue", "24/12/2031"), ("TimeValue", time));
            Assert.Contains("[success] Atualizado com Sucesso!", phone.Output);
            var now = phone.Panel.State.Now;
            Assert.InRange((now - DateTime.ParseExact("24/12/2031 " + time, "dd/MM/yyyy " + format, null)).TotalSeconds, 0, 60);
            Assert.Equal("24/12/2031", Property(screen, "DateValue"));
            Assert.StartsWith(time.Substring(0, 4), Property(screen, "TimeValue"));
            if (model != "AMT 8000")
                return;
            phone.Back();
            phone.WaitFor<GeneralViewModel>();
            phone.Back();
            phone.WaitFor<ConfigurationViewModel>();
            phone.Back();
            phone.WaitFor<MenuViewModel>();
            phone.Tap("Online");
            phone.WaitFor<OnlineMainViewModel>();
            phone.Tap("Data/Hora");
            phone.WaitFor<OnlineDateTimeViewModel>();
            Assert.Equal("24/12/2031", phone.Cell("Data").ItemValue);
            Assert.StartsWith("22:1", phone.Cell("Horário").ItemValue);
        }

        // The editors' own rules refuse a value, and nothing reaches the panel.
        [Theory]
        [InlineData("AMT 8000", "Configurações de data/hora", "TimeValue", "25:10:00", "A hora informada é inválida, deve seguir o seguinte exemplo: 10:25:32!")]
        [InlineData("AMT 8000", "Configurações de data/hora", "TimeValue", "10:25", "A hora informada é inválida, deve seguir o seguinte exemplo: 10:25:32!")]
        [InlineData("AMT 2018 E/EG", "Configurações de data/hora", "TimeValue", "24:61", "A hora informada é inválida, deve seguir o seguinte exemplo: 10:25!")]
        [InlineData("AMT 2018 E/EG", "Configurações de data/hora", "DateValue", "31/02/2030", "A data informada é inválida")]
        [InlineData("AMT 8000", "Temporizações", "3", "0", "O Tempo entrada 2 (segundos) deve ser numérico e estar entre 1 e 99!")]
        [InlineData("AMT 8000", "Temporizações", "20", "256", "O Tempo saída 2 (segundos) deve ser numérico e estar entre 0 e 255!")]
        [InlineData("AMT 8000", "Auto-ativação", "InativityValue", "100", "O tempo de inatividade deve ser menor ou igual a 99!")]
        [InlineData("AMT 2018 E/EG", "Auto-ativação", "TimeValue", "25:00", "A hora informada não é válida")]
        public void RefusesAnInvalidValue(string model, string editor, string target, string value, string error)
        {
            using var phone = Open(model);
            var state = phone.Panel.State;
            var (parameters, eeprom) = (state.Parameters.Count, state.Eeprom.ToArray());
            Edit(phone, editor, (target, value));
            Assert.Contains("[error] " + error, phone.Output);
            Assert.DoesNotContain("Gravando", phone.Output);
            Assert.Equal(parameters, state.Parameters.Count);
            Assert.Equal(eeprom, state.Eeprom);
            Assert.Equal(TimeSpan.Zero, state.ClockOffset);
        }
    }
}
