/*
 * Tests launch the app the way Android does and check the screens it opens. Launch clears the
 * shared DataService singleton, then starts an ActivityManager over the assembly that holds
 * SplashScreen, using a new temporary folder, and each test reads whichever activity is on top.
 * The first test waits for the login view. The theory signs in through Phone and opens every
 * Configuration section in turn. The last test shows a view model through the presenter and checks
 * which activity and view model end up on top.
 */
using System;
using System.IO;
using System.Linq;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Droid;
using Amt2k.Droid.Views;
using Amt2k.Protocol.Models;
using Android.App;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
    // The app as Android runs it: its launcher activity started through the Android stand-in, its views opened.
    [Collection("PanelExchange")]
    public class AndroidStartTests
    {
        /// <summary>
        /// DataService.Instance is static and shared by every test in the collection, so it is
        /// cleaned before each launch.
        /// </summary>
        static ActivityManager Launch()
        {
            DataService.Instance.CleanAll();
            var phone = new ActivityManager(typeof(SplashScreen).Assembly, Directory.CreateTempSubdirectory("amt2k").FullName);
            phone.Launch();
            return phone;
        }

        [Fact]
        public void LaunchRunsSetupAndStartsTheAppWithLogin()
        {
            var phone = Launch();
            // Launching registers the Android presenter as the IMvxViewPresenter.
            Assert.IsType<MvxAndroidViewPresenter>(Mvx.Resolve<IMvxViewPresenter>());
            // The login view can appear after Launch returns, so this polls up to 100 times at 100
            // ms, about 10 seconds, before the assertion runs.
            for (int i = 0; i < 100 && !(phone.Top is LoginView); i++)
                System.Threading.Thread.Sleep(100);
            // This checks both that the top activity is a LoginView and that it is bound to a
            // LoginViewModel.
            Assert.IsType<LoginViewModel>(Assert.IsType<LoginView>(phone.Top).ViewModel);
        }

        // Login, Initializing, Menu, Configuration, and each section menu of Configuration opens its screen.
        [Theory]
        [InlineData("AMT 8000")]
        [InlineData("AMT 2018 E/EG")]
        public void WalksFromLoginThroughEachSectionMenu(string model)
        {
            using var phone = new Phone(model).Login();
            phone.Tap("Configurar Central");
            var configuration = phone.WaitFor<ConfigurationViewModel>();
            foreach (var cell in phone.Cells)
            {
                // the user taps once the menu's own refresh is over (a section's first request would meet it)
                phone.Do("CancelPeriodicRefreshCommand");
                // This pause, after the refresh is cancelled, gives the menu time to settle before
                // the cell is tapped.
                System.Threading.Thread.Sleep(300);
                phone.Tap(cell);
                // Any view model other than the Configuration one counts as the opened section.
                var section = phone.WaitFor<BaseViewModel>(v => v != configuration);
                // The activity's title must come from the section view model's Title.
                Assert.Equal(section.Title, phone.Manager.Top.Title);
                // each cell shows its name (a separator may have none), not blank nor only its number
                Assert.All(phone.Cells.OfType<CellViewModel>().Where(c => !c.CellIsGap), c => Assert.True((c.CellDisplayText ?? c.CurrentItemModel?.Name ?? "").Any(char.IsLetter), section.Title));
                phone.Back();
                phone.WaitFor<ConfigurationViewModel>();
            }
        }

        /// <summary>
        /// MenuView has no view to look up, OnlineMainView looks up two ids, and ConfigurationView
        /// looks up its list.
        /// </summary>
        [Theory]
        [InlineData(typeof(MenuViewModel), typeof(MenuView), null)]
        [InlineData(typeof(OnlineMainViewModel), typeof(OnlineMainView), "rl_unset_all")]
        [InlineData(typeof(OnlineMainViewModel), typeof(OnlineMainView), "v_divider_unset")]
        [InlineData(typeof(ConfigurationViewModel), typeof(ConfigurationView), "config_list")]
        public void ShownViewModelOpensItsView(Type viewModel, Type view, string lookedUp)
        {
            var phone = Launch();
            // what a session with an AMT 8000 panel leaves in the online service
            Mvx.Resolve<IOnlineService>().OnlineWrapper = new OnlineWrapper { Firmware = new Firmware { FirmwareList = { new Item { Value = "AMT 8000" } } } };
            // The request goes through the main-thread dispatcher before the presenter shows it.
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
                Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(viewModel, null)));

            var top = Assert.IsAssignableFrom<MvxActivity>(phone.Top);
            Assert.IsType(view, top);
            Assert.IsType(viewModel, top.ViewModel);
            Assert.Equal(((BaseViewModel)top.ViewModel).Title, top.Title);
            if (lookedUp != null)
            {
                // The view id is resolved by name as an "id" resource.
                var found = top.FindViewById(top.Resources.GetIdentifier(lookedUp, "id", null));
                // This passes when the view is a focusable-items MvxListView, or when it is hidden
                // with Gone.
                Assert.True(found is MvxListView { ItemsCanFocus: true } || found.Visibility == ViewStates.Gone);
            }
        }
    }
}
