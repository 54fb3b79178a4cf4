using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Amt2k.Core.ViewModels;
using Xunit;

namespace Amt2k.Tests
{
    // Configuration → Zones through the app, against the panel stand-in.
    [Collection("PanelExchange")]
    public class ZonesTests
    {
        // Presses Save and waits for what it prints: the saving dialog closed, or the screen's refusal.
        internal static void Save(Phone phone)
        {
            // Counts the marks a save prints, done or refused; counting rather than Contains
            // because Output still holds earlier saves' marks.
            int Count() => Regex.Matches(phone.Output, @"\[loading done\] Gravando|\[error\]").Count;
            var before = Count();
            phone.Do("SaveChangesCommand");
            // Up to 300 passes of 100 ms (30 s).
            for (int i = 0; i < 300 && Count() == before; i++)
                Thread.Sleep(100);
            Thread.Sleep(300);
        }

        static Phone OpenZones(string model)
        {
            var phone = new Phone(model).Login();
            phone.Tap("Configurar Central");
            phone.WaitFor<ConfigurationViewModel>();
            phone.Tap("Zonas");
            phone.WaitFor<ZonesViewModel>();
            return phone;
        }

        // From Zonas, taps those cells of Zona 2 and saves; the cells that are on once it is opened again, in order.
        static string[] SaveZone2(Phone phone, params string[] cells)
        {
            phone.Tap("Zonas");
            phone.WaitFor<ZonesListViewModel>();
            // Cell 1 of the list is Zona 2.
            phone.Tap(1);
            phone.WaitFor<ZonesGenericZoneViewModel>();
            foreach (var cell in cells)
                phone.Tap(cell);
            Save(phone);
            phone.Back();
            phone.WaitFor<ZonesListViewModel>();
            phone.Tap(1);
            phone.WaitFor<ZonesGenericZoneViewModel>();
            // Ticked display items, sorted so callers compare them regardless of screen order.
            return phone.Cells.OfType<CellViewModel>().Where(c => c.CellIsDisplayItem && c.ItemValue == "true").Select(c => c.CellDisplayText).OrderBy(t => t).ToArray();
        }

        [Theory]
        [InlineData("AMT 8000", "Partição 2")]
        [InlineData("AMT 2018 E/EG", "Partição B")]
        public void ChangesAZoneAndACommonOptionAndReadsThemBack(string model, string partition)
        {
            using var phone = OpenZones(model);
            phone.Tap("Configurações");
            phone.WaitFor<ZonesConfigViewModel>();
            phone.SetCell(0, "3");
            // Cell 1 is only typed on the AMT 2018 family; AMT 8000 neither sets it nor checks it.
            if (model != "AMT 8000")
                phone.SetCell(1, "60");
            Save(phone);
            phone.Back();
            phone.WaitFor<ZonesViewModel>();
            phone.Tap("Configurações");
            phone.WaitFor<ZonesConfigViewModel>();
            Assert.Equal("3", phone.Cell(0).ItemValue);
            if (model != "AMT 8000")
                Assert.Equal("60", phone.Cell(1).ItemValue);
            phone.Back();
            phone.WaitFor<ZonesViewModel>();

            // Sorted too, to match what SaveZone2 returns.
            Assert.Equal(new[] { "Rápida", "Temporizada", partition }.OrderBy(t => t), SaveZone2(phone, "Temporizada", partition, "Rápida"));

            // what the panel holds: zone 2 (bit 1 / second byte) timed, in partition 2 (B), fast; 3 warnings to cancel a zone
            var state = phone.Panel.State;
            var p = state.Parameters;
            var e = state.Eeprom;
            // On AMT 8000 each value is a byte, zone 2 being the second; on the AMT 2018 family
            // zone 2 is bit 1, so the mask gives 2.
            Assert.Equal(new[] { 3, 2, 2, 2 }, state.IsAmt8000
                ? new[] { p[(0x3530, 0)][0], p[(0x33A0, 0xFF)][1], p[(0x3A10, 0xFF)][1], p[(0x3A20, 0xFF)][0] }.Select(b => (int)b)
                : new[] { e[0x22A], e[0x148] & 2, e[0x108] & 2, e[0x120] & 2 });
            // AMT 8000 writes no EEPROM, so 0x233 stays 0; the AMT 2018 family keeps the 60 there.
            Assert.Equal(state.IsAmt8000 ? 0 : 60, e[0x233]);
        }

        // AMT 4010 Smart: the Entrada Liga options (zone at 0x21FA, bits at 0x223B) and Zona 2 with its named PGM blocks.
        [Fact]
        public void Amt4010SavesTheLeagueEntryAndAZoneAndReadsThemBack()
        {
            using var phone = OpenZones("AMT 4010 Smart");
            phone.Tap("Configurações");
            phone.WaitFor<ZonesConfigViewModel>();
            phone.SetCell(1, "10");
            // an emptied zone is refused by the screen's own rule
            phone.SetCell(10, "");
            Save(phone);
            // Save returns on the refusal too, since its count includes "[error]".
            Assert.Contains("[error] O valor da entrada liga de zona é inválido!", phone.Output);
            // After the refusal the screen is still open and takes the corrected value.
            phone.SetCell(10, "12");
            phone.Tap("Partição B");
            Save(phone);
            phone.Back();
            phone.WaitFor<ZonesViewModel>();
            phone.Tap("Configurações");
            phone.WaitFor<ZonesConfigViewModel>();
            // Only Partição B is ticked.
            Assert.Equal(new[] { "12", "true", "false" }, new[] { phone.Cell(10), phone.Cell("Partição B"), phone.Cell("Partição A") }.Select(c => c.ItemValue));
            phone.Back();
            phone.WaitFor<ZonesViewModel>();

            Assert.Equal(new[] { "Ativa", "Partição B", "Temporizada" }, SaveZone2(phone, "Ativa", "Partição B", "Temporizada"));
            // Cells 24 to 31 are named Bloco 1 to Bloco 8.
            Assert.Equal(Enumerable.Range(1, 8).Select(n => "Bloco " + n), Enumerable.Range(24, 8).Select(i => phone.Cell(i).CellDisplayText));

            // what the panel holds: Entrada Liga zone 12 in partition B; zone 2 (bit 1) active, timed, in partition B
            var e = phone.Panel.State.Eeprom;
            Assert.Equal(new[] { 12, 2, 2, 2, 2 }, new[] { e[0x21FA], e[0x223B], e[0x140] & 2, e[0x148] & 2, e[0x108] & 2 });
        }

        // The common options' own rules refuse a value, and nothing is written.
        [Theory]
        [InlineData("AMT 8000", 0, "12", "O número de disparos deve ser menor ou igual a 9!")]
        [InlineData("AMT 2018 E/EG", 1, "5", "O tempo de zona inteligente deve ser maior ou igual a 10 e menor ou igual a 255!")]
        public void RefusesAnInvalidCommonOption(string model, int cell, string value, string error)
        {
            using var phone = OpenZones(model);
            phone.Tap("Configurações");
            phone.WaitFor<ZonesConfigViewModel>();
            phone.SetCell(cell, value);
            Save(phone);
            Assert.Contains("[error] " + error, phone.Output);
            // No "Gravando" means the save never started.
            Assert.DoesNotContain("Gravando", phone.Output);
            // Neither where AMT 8000 keeps the common options nor EEPROM 0x233 holds anything.
            Assert.Empty(phone.Panel.State.Parameters.Keys.Where(k => k.Command == 0x3530));
            Assert.Equal(0, phone.Panel.State.Eeprom[0x233]);
        }
    }
}
