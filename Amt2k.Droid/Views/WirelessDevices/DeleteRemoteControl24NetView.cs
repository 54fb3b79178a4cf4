/*
 * Portrait activity that shows DeleteRemoteControl24NetViewModel on the shared WirelessDevices
 * layout. Its constructor sets the translation language from the device locale. OnCreate then
 * copies the view model title, hides the action bar and writes translated texts into the discard
 * and save labels. The pause, resume and restart overrides only defer to the base class.
 */
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.WirelessDevices.WirelessDevicesRemove;
using Amt2k.Core.DotnetStandard.ViewModels;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Util;
using MvvmCross;

namespace Amt2k.Droid.Views.WirelessDevices
{
    [Activity(Label = nameof(DeleteRemoteControl24NetView), ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeleteRemoteControl24NetView : BaseView<DeleteRemoteControl24NetViewModel>
    {
        public DeleteRemoteControl24NetView() : base(Resource.Layout.WirelessDevices)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

            ShowActionBar(false);

            // Both casts require the layout to contain these ids as TextViews. A missing id makes
            // FindViewById return null, and the Text assignment below then throws.
            var voltarTxtView = (TextView)FindViewById(Resource.Id.tv_discard_changes);
            var salvarTxtView = (TextView)FindViewById(Resource.Id.tv_save);

            // The label texts are looked up by key in the translation table each time OnCreate
            // runs, so they follow the language set in the constructor.
            voltarTxtView.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
            salvarTxtView.Text = Translations.TRANSLATIONS[Translations.SAVE];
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
