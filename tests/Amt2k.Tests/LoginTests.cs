/*
 * Drives the login screen as a user would, against a panel simulator: fields are set by property
 * name, commands are run by name, and each step waits for the next view model. Until is the shared
 * polling helper. Walk recursively opens the screens of the demo connection. The LAN search test
 * starts a second PanelServer on another loopback address so that the found panel is distinct from
 * the phone's own. xUnit runs the tests of one collection one after another, so the static
 * DataService and MvvmCross state are not shared between tests running at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Amt2k.Core;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Android.Net.Wifi;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
    // Log in (local, remote, cloud, demo), remembered data, logout, LAN search and About, as the user does them on the phone.
    [Collection("PanelExchange")]
    public class LoginTests
    {
        /// <summary>
        /// Polls done every 100 ms, at most 100 times (about 10 s), and returns silently on
        /// timeout. The assertion that follows each call is what reports a failure.
        /// </summary>
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void AboutThenRememberedLoginSyncsAndSairDeletesTheSectionsForTheNextStart()
        {
            // A new temporary folder is shared by both phones, so the second start sees exactly
            // what the first one saved and deleted.
            var folder = Directory.CreateTempSubdirectory("amt2k").FullName;
            var files = Path.Combine(folder, "files");
            string port;
            using (var phone = new Phone("AMT 8000", folder))
            {
                phone.Do("GotoAboutCommand");
                phone.WaitFor<AboutViewModel>();
                phone.Back();
                phone.WaitFor<LoginViewModel>();
                // Back while initializing stops the sync and shows Login; the Menu does not open later
                foreach (var (property, value) in new[] { ("IpAddress", "127.0.0.1"), ("PortAddress", phone.Panel.Port.ToString()), ("Password", "123456") })
                    phone.Set(property, value);
                phone.Do("ClickloginCommand");
                // Back is pressed only once the Initializing screen is up, so it interrupts the
                // sync rather than the login.
                Until(() => phone.ViewModel is InitializingViewModel);
                phone.Back();
                phone.WaitFor<LoginViewModel>();
                // The 3 s wait, followed by the check that Login is still on top, shows that the
                // interrupted sync does not later push the Menu.
                Thread.Sleep(3000);
                Assert.IsType<LoginViewModel>(phone.ViewModel);
                phone.Set("RememberFlag", true);
                phone.Login();
                // The port is kept because the panel goes away with this phone, and the next start
                // must show this same value.
                port = phone.Panel.Port.ToString();
                // With RememberFlag set, the login leaves one JSON file per section in the files
                // folder.
                Assert.All(new[] { "central", "online", "general", "zones", "pwd" }, s => Assert.True(File.Exists(Path.Combine(files, s + "_data.json"))));

                phone.Manager.SelectOptionsItem("Sair");
                phone.WaitFor<LoginViewModel>();
                // The files are deleted after Sair returns to Login, so this waits for the first
                // file to disappear before checking all five.
                Until(() => !File.Exists(Path.Combine(files, "central_data.json")));
                Assert.All(new[] { "central", "online", "general", "zones", "pwd" }, s => Assert.False(File.Exists(Path.Combine(files, s + "_data.json"))));
                // A single remaining activity means Sair left only the Login screen on the stack.
                Assert.Single(phone.Manager.Activities);
            }
            using var next = new Phone("AMT 8000", folder);
            var login = next.WaitFor<LoginViewModel>();
            // The next start restores the address, port and remember flag, but the password comes
            // back empty.
            Assert.Equal(("127.0.0.1", port, "", true), (login.IpAddress, login.PortAddress, login.Password, login.RememberFlag));
        }

        [Theory]
        [InlineData("AMT 8000", 1)]
        [InlineData("AMT 2018 E/EG", 1)]
        [InlineData("AMT 8000", 2)]
        [InlineData("AMT 2018 E/EG", 2)]
        public void RemoteByAccountAndCloudByMacReachTheMenu(string model, int mode)
        {
            // Mode 1 logs in remotely by account and mode 2 through the cloud by MAC.
            using var phone = new Phone(model).Login(mode);
            Assert.Equal(model, DataService.Instance.CentralInformation.Model);
            // the cloud login tries the AMT 8000 relay with the "AMT8000-" prefix first, then the cloud by the bare MAC
            if (mode == 2)
                Assert.Equal(model == "AMT 8000", BaseViewModel.CentralModel.MacAddress.StartsWith("AMT8000-"));
        }

        [Fact]
        public void TheDemoOpensTheMenuOnItsSamplesAndSairLeavesIt()
        {
            using var phone = new Phone("AMT 8000");
            // Cloud mode with this MAC and password gives the demo connection, which
            // IsFakeConnection confirms without any panel answering.
            phone.Set("ConnectionMode", 2);
            phone.Set("MacAddress", "123456123456");
            phone.Set("Password", "07536");
            phone.Do("ClickloginCommand");
            phone.WaitFor<MenuViewModel>();
            Assert.True(Mvx<ICentralService>().IsFakeConnection);
            phone.Tap("Configurar Central");
            phone.WaitFor<ConfigurationViewModel>();
            Assert.Contains("Ativação/desativação programada", phone.Cells.Cast<CellViewModel>().Select(c => c.CellDisplayText));
            // each section, each of its editors and the first item of each; Online and each of its cells; Eventos and one event
            foreach (var section in phone.Cells)
                Walk(phone, section, 2);
            phone.Back();
            phone.WaitFor<MenuViewModel>();
            phone.Tap("Online");
            phone.WaitFor<OnlineMainViewModel>();
            // Depth 0 opens each Online cell and returns without walking the cells of the opened
            // screen.
            foreach (var cell in phone.Cells)
                Walk(phone, cell, 0);
            Thread.Sleep(1000); // the Online screen's refresh on its return
            phone.Back();
            phone.WaitFor<MenuViewModel>();
            phone.Tap("Eventos");
            phone.WaitFor<EventsViewModel>();
            Walk(phone, phone.Cells[0], 0);
            phone.Back();
            phone.WaitFor<MenuViewModel>();
            phone.Manager.SelectOptionsItem("Sair");
            phone.WaitFor<LoginViewModel>();
            // The fake connection is cleared only after Login is shown, so its state is polled
            // before the assertion.
            Until(() => !Mvx<ICentralService>().IsFakeConnection);
            Assert.False(Mvx<ICentralService>().IsFakeConnection);
        }

        /// <summary>
        /// Resolves a registered service from the CrossCore Mvx container.
        /// </summary>
        static T Mvx<T>() where T : class => Cirrious.CrossCore.Mvx.Resolve<T>();

        // Taps the cell; when it opens a screen, that screen shows its items, its cells are walked (all of them two
        // levels up, the first one level up) and Back returns.
        static void Walk(Phone phone, object cell, int depth)
        {
            var from = phone.ViewModel;
            // A cell without an ItemCommand cannot navigate, so there is nothing to open.
            if (cell is CellViewModel { ItemCommand: null })
                return;
            phone.Tap(cell);
            Thread.Sleep(300);
            // If the view model is unchanged after 300 ms, the tap edited a value instead of
            // opening a screen, so there is nothing to walk and no Back to press.
            if (phone.ViewModel == from)
                return;
            Until(() => phone.Cells.Length > 0);
            Assert.NotEmpty(phone.Cells);
            // depth > 1 takes all cells, 1 takes the first, and 0 takes none. For example, a
            // section walked at 2 walks each editor at 1, and each of those opens only its first
            // item at 0.
            foreach (var item in phone.Cells.Take(depth > 1 ? int.MaxValue : depth))
                Walk(phone, item, depth - 1);
            phone.Back();
            // Waits for the previous screen so that the caller's next tap lands on it.
            Until(() => phone.ViewModel == from);
        }

        [Fact]
        public void BuscaRedeFindsThePanelOnTheLoopbackNetworkAndHandsIpAndMacToLogin()
        {
            // The phone's Wi-Fi address is set to loopback, so the search looks on 127.0.0.x,
            // where the second panel answers at 127.0.0.5.
            WifiManager.Address = "127.0.0.1";
            // A panel of another model, with its own MAC, so the model and MAC seen after login
            // prove they came from the found panel.
            var found = new PanelServer(new PanelState("AMT 2018 E/EG") { Mac = "00AABBCCDD05" });
            found.Start(9009, "127.0.0.5");
            try
            {
                using var phone = new Phone("AMT 8000");
                phone.Set("ConnectionMode", 0);
                phone.Do("ClickBuscaRedeCommand");
                phone.WaitFor<BuscaRedeViewModel>(vm => phone.Cells.Cast<CellViewModel>().Any(c => c.CellDisplayText.StartsWith("IP: 127.0.0.5")));
                phone.Tap(phone.Cells.Cast<CellViewModel>().First(c => c.CellDisplayText.StartsWith("IP: 127.0.0.5")));
                var login = phone.WaitFor<LoginViewModel>(vm => vm.IpAddress == "127.0.0.5");
                Assert.Equal("00AABBCCDD05", login.MacAddress);
                phone.Set("Password", "123456");
                phone.Do("ClickloginCommand");
                phone.WaitFor<MenuViewModel>();
                Assert.Equal("AMT 2018 E/EG", DataService.Instance.CentralInformation.Model);
            }
            finally
            {
                // Stopped in finally so that port 9009 is released even when an assertion fails.
                found.Stop();
            }
        }

        // The login screen's own checks, and the panel's refusal (unknown account, wrong password).
        [Theory]
        [InlineData(0, "", "", "123456", "O Endereço está em branco!")]
        [InlineData(1, "127.0.0.1", "", "123456", "Você deve informar o número da conta")]
        [InlineData(1, "127.0.0.1", "12G4", "123456", "A conta deve conter digitos de 0 a 9 e letras de B a F.")]
        [InlineData(2, "", "", "123456", "O MAC informado é inválido!")]
        [InlineData(0, "127.0.0.1", "", "", "A senha é inválida!")]
        [InlineData(1, "127.0.0.1", "9999", "123456", "[alert] Erro!: Ocorreu uma falha no processo de autenticação")]
        [InlineData(0, "127.0.0.1", "", "654321", "[alert] Erro!: Ocorreu uma falha no processo de autenticação")]
        public void LoginRefusesWithTheAppsOwnMessage(int mode, string ip, string account, string password, string message)
        {
            // Every field is set in each case, so only the chosen mode decides which one is
            // checked. The MAC "12345" is the one refused in mode 2.
            using var phone = new Phone("AMT 2018 E/EG");
            phone.Set("ConnectionMode", mode);
            phone.Set("IpAddress", ip);
            phone.Set("PortAddress", phone.Panel.Port.ToString());
            phone.Set("Account", account);
            phone.Set("MacAddress", "12345");
            phone.Set("Password", password);
            phone.Do("ClickloginCommand");
            // The last two cases depend on the panel's answer, so the message may arrive well
            // after the command.
            Until(() => phone.Output.Contains(message));
            Assert.Contains(message, phone.Output);
            // After a short wait, Login must still be on top, showing that the refusal does not
            // navigate later.
            Thread.Sleep(300);
            Assert.IsType<LoginViewModel>(phone.ViewModel);
        }
    }
}
