/*
 * Portrait activity for the remote-control list, bound to RemoteControlViewModel through BaseView
 * with its layout. The language is set from the device locale in the constructor. OnCreate copies
 * the title, configures the action bar and enables focus inside list rows. Each restart makes the
 * view model prepare itself again.
 */
using Android.App;
using Amt2k.Core.DotnetStandard.Presentation.RemoteControl;
using MvvmCross.ViewModels;
using Java.Util;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Views;

namespace Amt2k.Droid
{
    [Activity(Label = "RemoteControlView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class RemoteControlView : BaseView<RemoteControlViewModel>
    {
        public RemoteControlView() : base(Resource.Layout.RemoteControlView)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.Title = ViewModel.Title;
            this.ShowActionBar(false, true);
            // Lets focusable widgets inside remote-control rows receive focus rather than the row.
            this.FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxListView>(Resource.Id.remote_control_array).ItemsCanFocus = true;
            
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
            // Prepare is called before base.OnRestart, so the view model is prepared before the
            // base class handles the restart.
            ViewModel.Prepare();
            base.OnRestart();
        }
    }
}
