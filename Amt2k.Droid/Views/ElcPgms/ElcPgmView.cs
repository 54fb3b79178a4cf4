using Android.App;
using Android.Content.PM;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.Pgms.ElcPgm;
using Amt2k.Core.DotnetStandard.ViewModels;
using MvvmCross.Platforms.Android.Views;


namespace Amt2k.Droid
{
    /// <summary>
    /// Portrait-only activity for ElcPgmViewModel, built on the shared page_cells_view layout. It
    /// sets the language from the device locale, then on creation fills the title and the localized
    /// discard and save button labels.
    /// </summary>
    [Activity(Label = "ElcPgmView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ElcPgmView : BaseView<ElcPgmViewModel>
    {
        public ElcPgmView()
          : base(Resource.Layout.page_cells_view)
        {
            // Runs in the constructor, before OnCreate, so the translation lookups there use the
            // device language.
            BaseViewModel.SettingLanguage(Java.Util.Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // AdjustResize shrinks the window when the soft keyboard opens, so lower fields can
            // still be reached.
            Window.SetSoftInputMode(Android.Views.SoftInput.AdjustResize);
            // ViewModel is read only after base.OnCreate has run.
            Title = ViewModel.Title;
            var btnCancelar = (Android.Widget.TextView)FindViewById(Resource.Id.id_general_cancelar);
            var btnOk = (Android.Widget.TextView)FindViewById(Resource.Id.id_general_ok);

            btnCancelar.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
            btnOk.Text = Translations.TRANSLATIONS[Translations.SAVE];


            ShowActionBar(false, true);

        }
    }
}
