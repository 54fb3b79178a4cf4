/*
 * Portrait activity for the online connections list, bound to OnlineConnectionsViewModel through
 * BaseView with its layout. The language is set from the device locale in the constructor, before
 * any lifecycle callback runs. Unlike the control-buttons screen, a restart reloads nothing; the
 * pause, resume and restart overrides only call the base class.
 */
using Android.App;
using Amt2k.Core.DotnetStandard.Presentation.Online.Connections;
using Amt2k.Droid.Views;
using Java.Util;
using MvvmCross.Platforms.Android;
using Amt2k.Core.DotnetStandard.ViewModels;

namespace Amt2k.Droid
{
    [Activity(Label = "Conexões", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class OnlineConnectionsView : BaseView<OnlineConnectionsViewModel>
    {
        public OnlineConnectionsView() : base(Resource.Layout.OnlineConnectionsView)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.Title = ViewModel.Title;
            this.ShowActionBar(false, true);
            // Lets focusable widgets inside each connection row receive focus rather than the
            // whole row.
            this.FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxListView>(Resource.Id.onlineConnectionsList).ItemsCanFocus = true;
            
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }
    }
}
