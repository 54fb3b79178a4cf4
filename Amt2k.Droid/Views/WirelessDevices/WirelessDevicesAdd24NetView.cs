/*
 * Portrait activity that shows WirelessDevicesAdd24NetViewModel on the shared WirelessDevices
 * layout. It sets the translation language from the device locale in its constructor. On creation
 * it copies the view model's title, hides the action bar and fills the discard and save labels
 * with translated texts. OnPause only calls the base class.
 */
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.WirelessDevices.WirelessDevicesAdd;
using Amt2k.Core.DotnetStandard.ViewModels;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Java.Util;

namespace Amt2k.Droid.Views.WirelessDevices
{
    [Activity(Label = nameof(WirelessDevicesAdd24NetView), ScreenOrientation = ScreenOrientation.Portrait)]
    public class WirelessDevicesAdd24NetView : BaseView<WirelessDevicesAdd24NetViewModel>
    {
        public WirelessDevicesAdd24NetView() : base(Resource.Layout.WirelessDevices)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

            ShowActionBar(false);

            // The layout must supply both ids as TextViews. A missing one leaves null here, and
            // the Text assignment throws.
            var voltarTxtView = (TextView)FindViewById(Resource.Id.tv_discard_changes);
            var salvarTxtView = (TextView)FindViewById(Resource.Id.tv_save);

            // Translated texts are fetched by key, in the language chosen in the constructor.
            voltarTxtView.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
            salvarTxtView.Text = Translations.TRANSLATIONS[Translations.SAVE];
        }

        protected override void OnPause()
        {
            base.OnPause();
        }
    }
}
