using System;
using System.Linq;
using System.Threading;
using Amt2k.Core.ViewModels;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
    // Configuration -> PGM -> PGM 2 and its editors, saved to the panel stand-in and read back.
    [Collection("PanelExchange")]
    public class PgmTests
    {
        // Taps each cell of the path (its text or number), each time waiting for the next screen and its cells.
        internal static Phone Open(Phone phone, params object[] path)
        {
            foreach (var step in path)
            {
                // Taken before the tap so the wait below can tell the next screen from the one the
                // tap left.
                var shown = phone.ViewModel;
                if (step is int i) phone.Tap(i); else phone.Tap((string)step);
                // The cell count matters too: a screen that has not loaded its cells yet would
                // make the next tap index an empty list.
                phone.WaitFor<BaseViewModel>(v => v != shown && phone.Cells.Length > 0);
            }
            return phone;
        }

        // Edits the cells ("2" taps cell 2, "1=07:30" types into cell 1), saves (again if the screen's periodic refresh
        // held the save off) and waits until the dialogs said `said` and, unless refused, the screen reloaded.
        internal static string Save(Phone phone, string edits, string said)
        {
            // "0;1=07:30" becomes ["0"] and ["1", "07:30"]; a lone number taps the cell, a pair
            // types into it.
            foreach (var edit in edits.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split('=')))
                if (edit.Length == 1) phone.Tap(int.Parse(edit[0])); else phone.SetCell(int.Parse(edit[0]), edit[1]);
            // Kept so that a finished reload shows up as a new CellsVMs list, compared by
            // reference with `cells`.
            var screen = (BaseCellViewModel)phone.ViewModel;
            var cells = screen.CellsVMs;
            // Only output after this point counts, so an earlier step's "[success]" is not taken
            // for this save.
            int start = phone.Output.Length;
            string Said() => phone.Output.Substring(start);
            // Up to 300 passes of 100 ms (30 s); a refusal ends on its message alone, a success
            // also needs the reload.
            for (int i = 0; i < 300 && !(Said().Contains(said) && (said.StartsWith("[error]") || screen.CellsVMs != cells)); i++)
            {
                // Every 20 passes (2 s) the save is pressed again, but only while the screen is
                // idle and nothing has started or failed, so an ongoing save is never doubled.
                if (i % 20 == 0 && !screen.IsBusy && !Said().Contains("Gravando") && !Said().Contains("[error]"))
                    phone.Do("SaveChangesCommand");
                Thread.Sleep(100);
            }
            return Said();
        }

        static Phone OpenPgm2(string model, params object[] path)
        {
            var phone = new Phone(model);
            PanelConsole.PgmEnroll(phone.Panel.State, new[] { "1" });
            // Cell 1 of the PGM list is the second one, PGM 2.
            return Open(phone.Login(), new object[] { "Configurar Central", "PGM", 1 }.Concat(path).ToArray());
        }

        [Theory]
        [InlineData("AMT 8000")]
        [InlineData("AMT 2018 E/EG")]
        [InlineData("AMT 4010 Smart")]
        public void SavesModeAndEventOfAPgmAndReadsThemBack(string model)
        {
            using var phone = OpenPgm2(model, "Modo");
            Assert.Contains("[success] Salvo com sucesso.", Save(phone, "2", "[success]"));
            phone.Back();
            Open(phone, "Evento");
            Assert.Contains("[success] Salvo com sucesso.", Save(phone, "3", "[success]"));
            var state = phone.Panel.State;
            // AMT 8000 keeps mode and event at bytes 2 and 3 of (0x35A0, 0xFF); the others pack
            // both into EEPROM 0x235 with mode in the high nibble, so mode 2 and event 3 read
            // 0x23.
            Assert.Equal(new byte[] { 2, 3 }, state.IsAmt8000 ? state.Parameters[(0x35A0, 0xFF)][2..4] : new[] { (byte)(state.Eeprom[0x235] >> 4), (byte)(state.Eeprom[0x235] & 15) });
            if (model == "AMT 4010 Smart")
            {
                // and its partitions (a bit each, PGM 2 at 0x22F1)
                phone.Back();
                Assert.Contains("[success] Salvo com sucesso.", Save(Open(phone, "Partições"), "1", "[success]"));
                // Ticking cell 1 sets bit 1, value 2.
                Assert.Equal(2, state.Eeprom[0x22F1]);
                phone.Back();
                // Reopened, the screen reads from the panel again, so the tick comes back from
                // what was stored.
                Assert.Equal("true", Open(phone, "Partições").Cell(1).ItemValue);
            }
            phone.Back();
            Assert.Equal("true", Open(phone, "Modo").Cell(2).ItemValue);
        }

        // AMT 8000: on-time (0x356A), partition (0x3563), scheduled on time (0x3561) and holiday (0x3564) of PGM 2, each
        // kept by the panel at [index] as `written` (hex), or refused and not written (null).
        [Theory]
        [InlineData(new object[] { "Tempo" }, "0=30", "[success] Salvo", 0x356A, 0xFF, 1, "1E")]
        [InlineData(new object[] { "Tempo" }, "0=300", "[error] Erro ao salvar", 0x356A, 0xFF, 1, null)]
        [InlineData(new object[] { "Partição" }, "2", "[success] Salvo", 0x3563, 0xFF, 1, "02")]
        [InlineData(new object[] { "Hora Ligar/Desligar", "Segunda-Feira" }, "0;1=08:15;2;3=19:40", "[success] Configurações de PGM salvas", 0x3561, 9, 0, "08-15")]
        [InlineData(new object[] { "Hora Ligar/Desligar", "Segunda-Feira" }, "1=25:10", "[error] Erro ao enviar configurações de PGM", 0x3561, 9, 0, null)]
        [InlineData(new object[] { "Feriados", "Feriado 2" }, "0=07/09;1", "[success] Salvo", 0x3564, 12, 0, "07-09")]
        [InlineData(new object[] { "Feriados", "Feriado 2" }, "0=31/02;1", "[error] A data informada", 0x3564, 12, 0, null)]
        public void SavesAnAmt8000PgmEditorOrRefusesAnInvalidValue(object[] path, string edits, string said, int command, int index, int at, string written)
        {
            using var phone = OpenPgm2("AMT 8000", path);
            // The values before editing, which a refused save must leave on the screen.
            var shown = phone.Cells.Select(c => ((CellViewModel)c).ItemValue).ToArray();
            Assert.Contains(said, Save(phone, edits, said));
            // A refused value is never written, so `kept` stays null.
            phone.Panel.State.Parameters.TryGetValue((command, (byte)index), out var kept);
            // The byte count comes from the hex text: "1E" gives 2 / 3 + 1 = 1 byte, "08-15" gives
            // 5 / 3 + 1 = 2.
            Assert.Equal(written, kept == null ? null : BitConverter.ToString(kept, at, written.Length / 3 + 1));
            phone.Back();
            Open(phone, path[^1]);
            foreach (var edit in edits.Split(';').Select(e => e.Split('=')))
                Assert.Equal(written == null ? shown[int.Parse(edit[0])] : edit.Length > 1 ? edit[1] : "true", phone.Cell(int.Parse(edit[0])).ItemValue);
            if (written == "07-09")
            {
                // unticked, the holiday is cleared
                Assert.Contains(said, Save(phone, "1", said));
                // Day and month are two bytes, both zero once cleared.
                Assert.Equal("00-00", BitConverter.ToString(phone.Panel.State.Parameters[(command, (byte)index)], at, 2));
            }
        }
    }
}
