/*
 * Portrait activity for the general names settings, reusing the shared configuration layout. The
 * constructor sets the view model language from the device locale. OnCreate sets the title and
 * action bar, then labels the discard and save buttons. Here the labels come from static
 * ConfigurationViewModel properties rather than the translations dictionary. The other lifecycle
 * overrides only call the base.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Domain.Entities;
using Amt2k.Core.DotnetStandard.Presentation.General.GeneralNames;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Views;
using Java.Util;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;

namespace Amt2k.Droid.Views.General;

[Activity(Label = "GeneralNamesView", ScreenOrientation = ScreenOrientation.Portrait)]
public class GeneralNamesView : BaseView<GeneralNamesViewModel>
{
    public GeneralNamesView() : base(Resource.Layout.ipcamera_config_view)
    {
        BaseViewModel.SettingLanguage(Locale.Default.Language);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        Title = ViewModel.Title;
        ShowActionBar(false, true);

        // Both lookups return null if the layout lacks these ids, which would throw on the Text
        // assignments.
        TextView discardBtn = FindViewById<TextView>(Resource.Id.button_discard_changes);
        TextView saveBtn = FindViewById<TextView>(Resource.Id.button_save);
        discardBtn.Text = ConfigurationViewModel.DescartarAlteracoesLabel;
        saveBtn.Text = ConfigurationViewModel.SalvarLabel;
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
