/*
 * Portrait-only activity for GeneralConfigsElcViewModel on the shared page_cells_view layout. It
 * localizes the discard and save buttons and removes the list dividers. It also counts taps on the
 * title and, at the tenth, asks the view model to confirm showing advanced settings.
 */
using System;
using Android.App;
using Android.Content.PM;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.General.GeneralConfig;
using Amt2k.Core.DotnetStandard.ViewModels;
using MvvmCross.Platforms.Android.Views;


namespace Amt2k.Droid
{
    [Activity(Label = "GeneralConfigsElcView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class GeneralConfigsElcView : BaseView<GeneralConfigsElcViewModel>
    {
        /// <summary>
        /// Title tap counter, kept between 0 and 10 by Title_Click.
        /// </summary>
        private int _clicks;


        public GeneralConfigsElcView()
         : base(Resource.Layout.page_cells_view)
        {
            BaseViewModel.SettingLanguage(Java.Util.Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = ViewModel.Title;

            var btnCancelar = (Android.Widget.TextView)FindViewById(Resource.Id.id_general_cancelar);
            var btnOk = (Android.Widget.TextView)FindViewById(Resource.Id.id_general_ok);

            btnCancelar.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
            btnOk.Text = Translations.TRANSLATIONS[Translations.SAVE];

            //LISTVIEW
            var list = FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxListView>(Resource.Id.idListView);
            var title = FindViewById<Android.Widget.TextView>(Resource.Id.id_title);

            // The title doubles as a hidden tap target for advanced settings.
            title.Click += Title_Click;

            // A null divider removes the separator lines between list rows.
            list.Divider = null;

            ShowActionBar(false, true);
            Window.SetSoftInputMode(Android.Views.SoftInput.AdjustResize);


        }


        /// <summary>
        /// Only defers to the base class, with no extra behavior.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Trace: tap 10 sets _clicks to 10 and shows the prompt; tap 11 reaches 11 and resets to
        /// 0. Taps 12 through 21 then count 1 to 10, so prompts come at taps 10, 21, 32 and so on.
        /// </summary>
        private void Title_Click(object sender, EventArgs e)
        {
            _clicks++;
            if (_clicks > 10)
                _clicks = 0;

            if (_clicks == 10)
            {
                // The prompt text is the localized SHOW_ADVANCED_CONFIGS string.
                ViewModel.ShowTitleClicksConfirm(Translations.TRANSLATIONS[Translations.SHOW_ADVANCED_CONFIGS]);
            }
        }
    }
}
