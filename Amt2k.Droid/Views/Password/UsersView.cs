/*
 * Portrait activity that shows UsersViewModel on the shared WirelessDevices layout, with the
 * language taken from the device locale at construction. OnCreate copies the title, hides the
 * action bar and sets pan mode for the soft keyboard. The back key is handed to the view model.
 */
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.Passwords;
using Amt2k.Core.DotnetStandard.ViewModels;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using Java.Util;

namespace Amt2k.Droid.Views.Password
{
    [Activity(Label = nameof(UsersView), ScreenOrientation = ScreenOrientation.Portrait)]
    public class UsersView : BaseView<UsersViewModel>
    {
        public UsersView() : base(Resource.Layout.WirelessDevices)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

            ShowActionBar(false);

            // With AdjustPan, the window shifts so the focused field stays visible while the
            // keyboard is open. The layout is not resized.
            this.Window.SetSoftInputMode(SoftInput.AdjustPan);
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so the activity does not finish by itself.
            // Whatever happens on back is left to BackCommand.
            ViewModel.BackCommand.Execute(this);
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
