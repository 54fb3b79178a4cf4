/*
 * Portrait activity for the FXO 8000 settings, reusing the shared configuration layout. The
 * constructor sets the view model language from the device locale. OnCreate sets the title and
 * action bar, labels the discard and save buttons from the translations table, and binds the
 * settings list through a cell adapter. The other lifecycle overrides only call the base.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Domain.Entities;
using Amt2k.Core.DotnetStandard.Presentation.General.Fxo8000;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using Amt2k.Core.Models.DotnetStandard;
using Java.Util;

namespace Amt2k.Droid.Views.General;

[Activity(Label = "Fxo8000View", ScreenOrientation = ScreenOrientation.Portrait)]
public class Fxo8000View:BaseView<Fxo8000ViewModel>
{
    public Fxo8000View() : base(Resource.Layout.ipcamera_config_view)
    {
        BaseViewModel.SettingLanguage(Locale.Default.Language);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        Title = ViewModel.Title;
        ShowActionBar(false, true);

        // FindViewById returns null if the layout has no view with this id, which would fail at
        // the adapter assignment below.
        MvxListView configListView = FindViewById<MvxListView>(Resource.Id.lv_setup_items);
        TextView discardBtn = FindViewById<TextView>(Resource.Id.button_discard_changes);
        TextView saveBtn = FindViewById<TextView>(Resource.Id.button_save);
        // Labels come from the static translations dictionary, so they follow the language set in
        // the constructor.
        discardBtn.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
        saveBtn.Text = Translations.TRANSLATIONS[Translations.SAVE];

        // The adapter takes the activity's binding context, cast to the Android binding context
        // type; the cast throws if the context is of another type.
        CellItemViewAdapter adapter = new CellItemViewAdapter(this.ApplicationContext,(IMvxAndroidBindingContext)this.BindingContext);
        configListView.Adapter = adapter;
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
