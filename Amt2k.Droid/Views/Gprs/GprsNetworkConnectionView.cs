/*
 * Portrait activity for the GPRS network connection settings, reusing the shared configuration
 * layout. The constructor sets the view model language from the device locale. OnCreate sets the
 * title and action bar and labels the discard and save buttons. It then puts the window in pan
 * mode for the soft keyboard. No list adapter is attached here.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Gprs.GprsConnecitons.Presentation;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Views;
using Java.Util;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;

namespace Amt2k.Droid.Views.Gprs;

[Activity(Label = "GprsNetworkConnectionView", ScreenOrientation = ScreenOrientation.Portrait)]
public class GprsNetworkConnectionView : BaseView<GprsNetworkConnectionViewModel>
{
    public GprsNetworkConnectionView() : base(Resource.Layout.ipcamera_config_view)
    {
        BaseViewModel.SettingLanguage(Locale.Default.Language);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        Title = ViewModel.Title;
        ShowActionBar(false, true);

        TextView discardBtn = FindViewById<TextView>(Resource.Id.button_discard_changes);
        TextView saveBtn = FindViewById<TextView>(Resource.Id.button_save);
        discardBtn.Text = ConfigurationViewModel.DescartarAlteracoesLabel;
        saveBtn.Text = ConfigurationViewModel.SalvarLabel;

        // Pan mode moves the window so the focused input stays visible above the keyboard.
        Window.SetSoftInputMode(SoftInput.AdjustPan);
    }
}
