/*
 * Tests the programmed-activation editors on an AMT 2018 panel. PgmTests.Open navigates to each
 * editor and PgmTests.Save edits and saves it. The test then checks the EEPROM bytes at 0x02C1
 * plus each offset, and checks that reopening the editor shows the new values, or the old ones
 * after a refusal. A further test confirms that AMT 8000 does not offer this entry.
 */
using System;
using System.Linq;
using Amt2k.Core.ViewModels;
using Xunit;

namespace Amt2k.Tests
{
    // Configuration -> programmed activation (AMT 2018 family), saved to the panel stand-in's EEPROM and read back.
    [Collection("PanelExchange")]
    public class ProgramActivTests
    {
        /// <summary>
        /// This text is both tapped by the first test and looked for in the second.
        /// </summary>
        const string Entry = "Ativação/desativação programada";

        // The region at 0x02C1: [0] arm days, [1..16] arm hh mm by day, [17] disarm days, [18..33] disarm hh mm,
        // [34] sync interval, [35..54] holidays DD MM (BCD); `written` is the hex of the bytes `at`.
        [Theory]
        [InlineData(new object[] { "Dias da semana", "Segunda-Feira" }, "0;1=07:30;2;3=18:45", "[loading] Gravando", new[] { 0, 3, 4, 17, 20, 21 }, "02-07-1E-02-12-2D")]
        [InlineData(new object[] { "Dias da semana", "Segunda-Feira" }, "1=07:30;3=25:10", "[error] O horário da auto-desativação", new[] { 3, 4 }, "00-00")]
        [InlineData(new object[] { "Feriados", "Feriado 3" }, "0=25/12;1", "[loading] Gravando", new[] { 41, 42 }, "25-12")]
        [InlineData(new object[] { "Feriados", "Feriado 3" }, "0=31/02;1", "[error] A data informada", new[] { 41, 42 }, "00-00")]
        [InlineData(new object[] { "Sincronismo" }, "0=12", "[loading] Gravando", new[] { 34 }, "0C")]
        [InlineData(new object[] { "Sincronismo" }, "0=300", "[error] O números de horas", new[] { 34 }, "00")]
        public void SavesAnEditorOrRefusesAnInvalidValue(object[] path, string edits, string said, int[] at, string written)
        {
            using var phone = PgmTests.Open(new Phone("AMT 2018 E/EG").Login(), new object[] { "Configurar Central", Entry }.Concat(path).ToArray());
            var shown = phone.Cells.Select(c => ((CellViewModel)c).ItemValue).ToArray();
            Assert.Contains(said, PgmTests.Save(phone, edits, said));
            // Times are stored as binary and holidays as BCD. For example, Monday 07:30 and 18:45
            // become 02, 07 1E, 02, 12 2D, while 25/12 becomes 25 12.
            Assert.Equal(written, BitConverter.ToString(at.Select(i => phone.Panel.State.Eeprom[0x02C1 + i]).ToArray()));
            phone.Back();
            PgmTests.Open(phone, path[^1]);
            // After an error, each edited cell must still show the value it had before the edit.
            foreach (var edit in edits.Split(';').Select(e => e.Split('=')))
                Assert.Equal(said.StartsWith("[error]") ? shown[int.Parse(edit[0])] : edit.Length > 1 ? edit[1] : "true", phone.Cell(int.Parse(edit[0])).ItemValue);
        }

        [Fact]
        public void AnAmt8000ConfigurationDoesNotOfferIt()
        {
            using var phone = PgmTests.Open(new Phone("AMT 8000").Login(), "Configurar Central");
            // Checking for Mensagens first proves the configuration list has loaded before the
            // entry is found absent.
            Assert.Contains("Mensagens", phone.Cells.Select(c => ((CellViewModel)c).CellDisplayText));
            Assert.DoesNotContain(Entry, phone.Cells.Select(c => ((CellViewModel)c).CellDisplayText));
        }
    }
}
