/*
 * Portrait activity for the general timing settings, reusing the shared configuration layout. The
 * constructor sets the view model language from the device locale. OnCreate sets the title and
 * action bar and attaches a cell adapter, bound to this activity's binding context, to the
 * settings list. Button labels are left as the layout defines them. The other lifecycle overrides
 * only call the base.
 */
using Amt2k.Core.DotnetStandard.Presentation.General.GeneralTiming;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Views;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using Java.Util;
using Amt2k.Core.DotnetStandard;

namespace Amt2k.Droid.Views.General;

[Activity(Label = "TimingConfigView", ScreenOrientation = ScreenOrientation.Portrait)]
public class TimingConfigView : BaseView<TimingConfigViewModel>
{
    public TimingConfigView() : base(Resource.Layout.ipcamera_config_view)
    {
        BaseViewModel.SettingLanguage(Locale.Default.Language);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        Title = ViewModel.Title;
        ShowActionBar(false, true);

        MvxListView configListView = FindViewById<MvxListView>(Resource.Id.lv_setup_items);
        // The binding context cast throws if it is not the Android binding context type.
        CellItemViewAdapter adapter = new CellItemViewAdapter(this.ApplicationContext, (IMvxAndroidBindingContext)BindingContext);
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
