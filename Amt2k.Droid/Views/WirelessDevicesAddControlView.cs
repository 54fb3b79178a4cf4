/*
 * Portrait activity for registering a remote-control button as a wireless device, bound to
 * WirelessDevicesAddControlViewModel through BaseView with its layout. The constructor sets the
 * language from the device locale, before OnCreate runs. OnCreate copies the view model's title,
 * configures the action bar, and fills the discard, save and register controls with translated
 * text. The pause, resume and restart overrides only call the base class.
 */
using Android.App;
using Amt2k.Core.DotnetStandard.Presentation.RemoteControl;
using Amt2k.Core.DotnetStandard.Presentation.Virtual.Area;
using RelayCommand = System.Windows.Input.ICommand;
using Amt2k.Core.DotnetStandard.Presentation.WirelessDevices;
using Amt2k.Core.DotnetStandard.Presentation.WirelessDevices.WirelessDevicesAdd;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.Color.Platforms.Android;
using MvvmCross.Text;
using Amt2k.Droid.Views;
using Java.Util;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Core.DotnetStandard;
using Android.Widget;
using Dahua;

using NewDahuaSdk;
using Newtonsoft.Json;

namespace Amt2k.Droid
{
    [Activity(Label = "Registar botao de controle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class WirelessDevicesAddControlView : BaseView<WirelessDevicesAddControlViewModel>
    {
        
        public WirelessDevicesAddControlView() : base(Resource.Layout.WirelessDevicesAddControlView)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.Title = ViewModel.Title;
            this.ShowActionBar(false, true);
            // The casts and the Text assignments below require these ids to exist in this layout;
            // a missing id gives a null view and a throw when its text is set.
            var discard = (TextView)this.FindViewById(Resource.Id.discardChangesLabel);
            var salvar = (TextView)this.FindViewById(Resource.Id.save_changes_label);

            discard.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
            salvar.Text = Translations.TRANSLATIONS[Translations.SAVE];
            // The register button's caption is also taken from the translation table rather than
            // from layout resources.
            Button ativarLink = (Button)this.FindViewById(Resource.Id.wireless_add_card_start_link_button);
            ativarLink.Text = Translations.TRANSLATIONS[Translations.REGISTER];
            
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
