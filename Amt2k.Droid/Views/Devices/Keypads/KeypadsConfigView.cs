/*
 * Portrait activity for the keypads configuration view model, reusing the shared configuration
 * layout. The constructor sets the view model language from the device locale before any lifecycle
 * call. OnCreate copies the view model title and sets up the action bar. The pause, resume and
 * restart overrides only defer to the base activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Java.Util;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.Devices.Keypads;
using Amt2k.Core.DotnetStandard.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Amt2k.Droid.Views.Devices.Keypads;

[Activity(Label = "KeypadsConfigView", ScreenOrientation = ScreenOrientation.Portrait)]
public class KeypadsConfigView : BaseView<KeypadsConfigViewModel>
{
    public KeypadsConfigView() : base(Resource.Layout.ipcamera_config_view)
    {
        BaseViewModel.SettingLanguage(Locale.Default.Language);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Read after base.OnCreate, where the MvvmCross base activity attaches the view model;
        // reading it earlier could find no view model.
        Title = ViewModel.Title;
        ShowActionBar(false, true);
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
