using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Amt2k.Core;
using Amt2k.Core.ViewModels;
using Xunit;

namespace Amt2k.Tests
{
    // Configuration → Messages: names edited on their screens (0 general, 1 zones, 2 users), saved to the panel and
    // downloaded again from it.
    [Collection("PanelExchange")]
    public class MessagesTests
    {
        // The screen on top once it and the panel are quiet (the keep-alive of the screen below is over).
        internal static T Settle<T>(Phone phone, System.Func<T, bool> ready = null) where T : class
        {
            // Polls every 700 ms until the output length is unchanged between two reads, at most
            // 100 rounds; seen starts at -1 so the first round always waits.
            var screen = phone.WaitFor(ready);
            for (int seen = -1, i = 0; i < 100 && seen != phone.Output.Length; i++)
            {
                seen = phone.Output.Length;
                Thread.Sleep(700);
            }
            return screen;
        }

        static Phone OpenMessages(Phone phone)
        {
            phone.Tap("Mensagens");
            Settle<MessagesViewModel>(phone);
            return phone;
        }

        static Phone Start(string model)
        {
            var phone = new Phone(model).Login();
            phone.Tap("Configurar Central");
            Settle<ConfigurationViewModel>(phone);
            return OpenMessages(phone);
        }

        /// <summary>
        /// Saves are counted, not looked for, because earlier saves have already printed the same
        /// message.
        /// </summary>
        static int Saves(Phone phone) => Regex.Matches(phone.Output, Regex.Escape("[loading done] " + WordsAndPhrases.SavingMessage)).Count;

        // Types the name into the cell of that screen and saves; back on Messages once the save is over (or refused).
        static void Save(Phone phone, int screen, int cell, string name)
        {
            phone.Tap(screen);
            Settle<BaseCellViewModel>(phone);
            int saves = Saves(phone);
            phone.SetCell(cell, name);
            phone.Do("SaveChangesCommand");
            // Up to 300 × 100 ms, 30 s; it ends on a new save or on any "[error]", which is how a
            // refused save shows.
            for (int i = 0; i < 300 && Saves(phone) == saves && !phone.Output.Contains("[error]"); i++)
                Thread.Sleep(100);
            phone.Back();
            Settle<MessagesViewModel>(phone);
        }

        static string Read(Phone phone, int screen, int cell)
        {
            phone.Tap(screen);
            Settle<BaseCellViewModel>(phone);
            // Compared trimmed so padding in the value read back does not count.
            var name = phone.Cell(cell).ItemValue.Trim();
            phone.Back();
            Settle<MessagesViewModel>(phone);
            return name;
        }

        static void Reopen(Phone phone)
        {
            phone.Back();
            Settle<ConfigurationViewModel>(phone);
            OpenMessages(phone);
        }

        [Theory]
        [InlineData("AMT 8000")]
        [InlineData("ANM 24 NET")]
        [InlineData("AMT 2018 E/EG")]
        [InlineData("AMT 4010 Smart")]
        public void NamesAreSavedAndReadBackFromThePanel(string model)
        {
            using var phone = Start(model);
            // (screen, cell, name): screen 1 cell 2 is zone 3, screen 2 cell 0 the first user,
            // screen 0 cell 0 the panel name.
            var names = new[] { (1, 2, "Cozinha"), (2, 0, "Joana"), (0, 0, "Casa da praia") };
            foreach (var (screen, cell, name) in names)
                Save(phone, screen, cell, name);
            // Leaving and reopening Messages makes the names come from the panel again, not from
            // what the screens kept.
            Reopen(phone);
            Assert.Equal(names.Select(n => n.Item3), names.Select(n => Read(phone, n.Item1, n.Item2)));
            if (model == "AMT 8000")
                Assert.Equal("", Read(phone, 3, 4));   // the 5th partition name, never typed (read and saved with the others)
            if (model == "AMT 4010 Smart")
            {
                phone.Tap(2);
                // 62 is the count the panel is read with, unchanged by the three saves.
                Assert.Equal(62, Settle<BaseCellViewModel>(phone).CellsVMs.Count);   // after three saves, as many users as read
            }
            Assert.DoesNotContain("[error]", phone.Output);
        }

        // A name over 14 characters is refused with the screen's message; accents are dropped from one that fits.
        [Theory]
        [InlineData(1, 2, "Cozinha do fundo", "O nome da Zona  3 deve conter 14 dígitos!", "")]
        [InlineData(0, 0, "Casa da praia 2", "Nome da central de alarme deve conter 14 dígitos!", "")]
        [InlineData(2, 1, "Sônia Araújo", null, "Sonia Araujo")]
        public void LongNamesAreRefusedAndAccentsDropped(int screen, int cell, string name, string error, string saved)
        {
            using var phone = Start("AMT 8000");
            Save(phone, screen, cell, name);
            // With error null the text is "[error] " alone, so this asserts that no error was
            // printed at all.
            Assert.Equal(error != null, phone.Output.Contains("[error] " + error));
            Reopen(phone);
            // A refused name leaves the cell empty after the download.
            Assert.Equal(saved, Read(phone, screen, cell));
        }
    }
}
