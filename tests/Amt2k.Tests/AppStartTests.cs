/*
 * Starts the core App through an MvxSetup subclass that writes into a per-test temporary folder,
 * which Dispose deletes. The first test checks that startup shows only the login screen. The
 * second logs in locally against a PanelServer and checks the outcome: either the menu plus one
 * stored file per section, or the login screen plus an authentication error. ConnectionTests
 * reuses Setup.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amt2k.Core;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Platform;
using Cirrious.MvvmCross.Plugins.Json;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
    // The core's App started through the MvvmCross replacement as the platform setup does it, then a login against
    // the panel stand-in.
    [Collection("PanelExchange")]
    public class AppStartTests : IDisposable
    {
        /// <summary>
        /// CreateApp supplies the core App, and InitializeFirstChance registers the JSON converter
        /// as a singleton.
        /// </summary>
        internal class Setup : MvxSetup
        {
            public Setup(string folder) : base(folder) { }
            protected override MvxApplication CreateApp() => new App();
            protected override void InitializeFirstChance() => Mvx.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());
        }

        // what CentralSyncService queues and DownloadService stores for an AMT 8000, one file a section (it has no
        // programmed activation; remote update comes from the cloud)
        static readonly string[] Sections = { "online", "general", "communication", "ethernet", "ip_monitoring", "gprs",
            "events_codes", "zones", "pgm", "pwd", "sensors", "controls", "keypads", "sirens" };

        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own folder.
        /// </summary>
        readonly string _folder = Directory.CreateTempSubdirectory("amt2k").FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Data is cleaned, setup runs, and only then is the app started, so the presenter's Stack
        /// lists the screens shown.
        /// </summary>
        MvxStackViewPresenter Start()
        {
            DataService.Instance.CleanAll();
            new Setup(_folder).Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
            return (MvxStackViewPresenter)Mvx.Resolve<IMvxViewPresenter>();
        }

        [Fact]
        public void StartShowsLogin()
        {
            Assert.IsType<LoginViewModel>(Assert.Single(Start().Stack));
        }

        [Theory]
        [InlineData("123456", true)]
        [InlineData("654321", false)]
        public async Task LocalLoginSyncsIntoTheMenuOrStaysOnLogin(string password, bool accepted)
        {
            var panel = new PanelServer(new PanelState("AMT 8000"));
            // The server is started with 0, and the port it listens on is read back from
            // panel.Port.
            panel.Start(0);
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is captured to detect the authentication error. It is synchronized so
            // that writes from other threads do not interleave.
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                var screens = Start();
                var login = (LoginViewModel)screens.Top;
                login.ConnectionMode = 0;
                login.IpAddress = "127.0.0.1";
                login.PortAddress = panel.Port.ToString();
                login.Password = password;
                login.RememberFlag = true;
                login.ClickloginCommand.Execute(null);
                // This waits at most 600 × 100 ms, about 60 seconds, and stops early at the menu
                // or the error.
                for (int i = 0; i < 600 && !(screens.Top is MenuViewModel || output.ToString().Contains(WordsAndPhrases.ErrorAuthentication)); i++)
                    await Task.Delay(100);

                Assert.IsType(accepted ? typeof(MenuViewModel) : typeof(LoginViewModel), Assert.Single(screens.Stack));
                Assert.Equal(!accepted, output.ToString().Contains(WordsAndPhrases.ErrorAuthentication));
                // RememberFlag is set, so the remember file exists whether or not the password was
                // accepted.
                Assert.True(File.Exists(Path.Combine(_folder, "remember_data.json")));
                // Section files are written only after an accepted login.
                Assert.All(Sections, s => Assert.Equal(accepted, File.Exists(Path.Combine(_folder, s + "_data.json"))));
            }
            finally
            {
                // The console and the server are restored even when an assertion fails.
                Console.SetOut(console);
                panel.Stop();
            }
        }
    }
}
