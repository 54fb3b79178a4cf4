/*
 * Portrait activity that shows the control-buttons list bound to ControlButtonsViewModel; BaseView
 * receives the layout resource and supplies ViewModel. The language is set from the device locale
 * in the constructor, before any lifecycle callback runs. On restart, after the activity was
 * stopped and is shown again, the view model reloads its data so the list does not keep what it
 * held before.
 */
using Android.App;
using Amt2k.Core.DotnetStandard.Presentation.RemoteControl;
using Amt2k.Droid.Views;
using Java.Util;
using Amt2k.Core.DotnetStandard.ViewModels;

namespace Amt2k.Droid
{
    [Activity(Label = "ControlButtonsView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ControlButtonsView : BaseView<ControlButtonsViewModel>
    {
        
        public ControlButtonsView() : base(Resource.Layout.ControlButtonsView)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.Title = ViewModel.Title;
            this.ShowActionBar(false, true);
            // ItemsCanFocus lets focusable widgets inside list rows take focus instead of the row
            // taking it.
            this.FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxListView>(Resource.Id.controlList).ItemsCanFocus = true;
            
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
            ViewModel.LoadData();
        }
    }
}
