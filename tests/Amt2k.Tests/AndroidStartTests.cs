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
            Assert.IsType<MvxAndroidViewPresenter>(Mvx.Resolve<IMvxViewPresenter>());
            Assert.IsType<LoginViewModel>(WaitFor<LoginView>(phone).ViewModel);
        }

        static T WaitFor<T>(ActivityManager phone, Func<Activity, bool> shown = null) where T : Activity
        {
            for (int i = 0; i < 300 && !(phone.Top is T top && (shown == null || shown(top))); i++)
                System.Threading.Thread.Sleep(100);
            return Assert.IsAssignableFrom<T>(phone.Top);
        }

        static CellViewModel[] Cells(Activity view) =>
            ((System.Collections.IEnumerable)((MvxActivity)view).ViewModel.GetType().GetProperty("CellsVMs").GetValue(((MvxActivity)view).ViewModel)).Cast<CellViewModel>().ToArray();

        // Login, Initializing, Menu, Configuration, and each section menu of Configuration opens its screen.
        [Theory]
        [InlineData("AMT 8000")]
        [InlineData("AMT 2018 E/EG")]
        public void WalksFromLoginThroughEachSectionMenu(string model)
        {
            var panel = new PanelServer(new PanelState(model));
            panel.Start(0);
            try
            {
                var phone = Launch();
                var login = (LoginViewModel)WaitFor<LoginView>(phone).ViewModel;
                phone.RunOnUiThread(() =>
                {
                    login.IpAddress = "127.0.0.1";
                    login.PortAddress = panel.Port.ToString();
                    login.Password = "123456";
                    login.ClickloginCommand.Execute(null);
                });
                var menu = WaitFor<MenuView>(phone, v => Cells(v).Length > 0);
                phone.RunOnUiThread(() => Cells(menu)[0].ItemCommand.Execute(null));
                var configuration = WaitFor<ConfigurationView>(phone, v => Cells(v).Length > 0);
                foreach (var cell in Cells(configuration))
                {
                    phone.RunOnUiThread(() => cell.ItemCommand.Execute(null));
                    var section = WaitFor<MvxActivity>(phone, v => v != configuration);
                    Assert.Equal(((BaseViewModel)section.ViewModel).Title, section.Title);
                    phone.Back();
                    WaitFor<ConfigurationView>(phone);
                }
            }
            finally { panel.Stop(); }
        }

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
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
                Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(viewModel, null)));

            var top = Assert.IsAssignableFrom<MvxActivity>(phone.Top);
            Assert.IsType(view, top);
            Assert.IsType(viewModel, top.ViewModel);
            Assert.Equal(((BaseViewModel)top.ViewModel).Title, top.Title);
            if (lookedUp != null)
            {
                var found = top.FindViewById(top.Resources.GetIdentifier(lookedUp, "id", null));
                Assert.True(found is MvxListView { ItemsCanFocus: true } || found.Visibility == ViewStates.Gone);
            }
        }
    }
}
