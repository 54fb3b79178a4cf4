/*
 * Portrait activity showing remote-control details, bound to RemoteControlInformationViewModel
 * through BaseView. The language is set from the device locale in the constructor. OnCreate fills
 * the discard and save labels with translated text. Unlike the list screens, it passes true as the
 * first ShowActionBar argument.
 */
using Android.App;
using Amt2k.Core.DotnetStandard.Presentation.RemoteControl;
using Amt2k.Droid.Views;
using Java.Util;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Core.DotnetStandard;
using Android.Widget;

namespace Amt2k.Droid
{
    [Activity(Label = "RemoteControlInformationView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class RemoteControlInformationView : BaseView<RemoteControlInformationViewModel>
    {
        
        public RemoteControlInformationView() : base(Resource.Layout.RemoteControlInformationView)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.Title = ViewModel.Title;
            this.ShowActionBar(true, true);
            // Both label ids must exist in this layout; otherwise FindViewById returns null and
            // setting Text throws.
            var discard = (TextView)this.FindViewById(Resource.Id.discardChangesLabel);
            var salvar = (TextView)this.FindViewById(Resource.Id.save_changes_label);

            // The labels are filled in code from the translation table, not from layout resources.
            discard.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
            salvar.Text = Translations.TRANSLATIONS[Translations.SAVE];
            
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
