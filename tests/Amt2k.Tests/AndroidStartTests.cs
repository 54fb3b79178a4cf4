using System;
using System.Diagnostics;
using System.IO;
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
using Xunit;

namespace Amt2k.Tests
{
    // The app as Android runs it: its launcher activity started through the Android stand-in, its views opened.
    [Collection("PanelExchange")]
    public class AndroidStartTests
    {
        class Log : TraceListener
        {
            public readonly StringWriter Text = new StringWriter();
            public override void Write(string message) => Text.Write(message);
            public override void WriteLine(string message) => Text.WriteLine(message);
        }

        static ActivityManager Launch()
        {
            var phone = new ActivityManager(typeof(SplashScreen).Assembly, Directory.CreateTempSubdirectory("amt2k").FullName);
            phone.Launch();
            return phone;
        }

        [Fact]
        public void LaunchRunsSetupAndStartsTheAppWithLogin()
        {
            var log = new Log();
            Trace.Listeners.Add(log);
            try
            {
                var phone = Launch();
                Assert.IsType<MvxAndroidViewPresenter>(Mvx.Resolve<IMvxViewPresenter>());
                // LoginViewModel has no view yet: its request reaches the presenter, which finds none to start
                Assert.IsType<SplashScreen>(phone.Top);
                Assert.Contains("LoginViewModel", log.Text.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(log);
            }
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
