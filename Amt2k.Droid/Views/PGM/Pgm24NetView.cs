/*
 * Portrait Android activity that shows Pgm24NetViewModel on the shared WirelessDevices layout. The
 * constructor sets the translation language from the device locale. OnCreate then copies the view
 * model's title, puts translated texts into the discard and save labels, and hides the action bar.
 */
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.Pgms.PgmEvent;
using Amt2k.Core.DotnetStandard.ViewModels;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Util;

namespace Amt2k.Droid.Views.PGM
{
    [Activity(Label = nameof(Pgm24NetView), ScreenOrientation = ScreenOrientation.Portrait)]
    public class Pgm24NetView : BaseView<Pgm24NetViewModel>
    {
        public Pgm24NetView() : base(Resource.Layout.WirelessDevices)
        {
            // This runs in the constructor, before OnCreate reads any text from the translation
            // table.
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

            var voltarTxtView = (TextView)FindViewById(Resource.Id.tv_discard_changes);
            var salvarTxtView = (TextView)FindViewById(Resource.Id.tv_save);

            // Both casts require the layout to hold these ids as TextViews. A missing id gives
            // null, and the Text assignment then throws.
            voltarTxtView.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
            salvarTxtView.Text = Translations.TRANSLATIONS[Translations.SAVE];

            ShowActionBar(false);
        }
    }
}
