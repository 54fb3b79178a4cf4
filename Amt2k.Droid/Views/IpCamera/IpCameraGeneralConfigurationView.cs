/*
 * Portrait activity for general IP camera settings, reusing the shared configuration layout. The
 * constructor sets the view model language from the device locale. OnCreate puts the window in pan
 * mode and sets the title and action bar. It labels the buttons from the translations table and
 * attaches a cell adapter to the settings list. It then binds the view title to the view model's
 * title.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Amt2k.Core.DotnetStandard.Presentation.IpCamera;
using Amt2k.Core.DotnetStandard.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using Java.Util;
using Amt2k.Core.DotnetStandard;

namespace Amt2k.Droid.Views.IpCamera;

[Activity(Label = "IpCameraGeneralConfigurationView", ScreenOrientation = ScreenOrientation.Portrait)]
public class IpCameraGeneralConfigurationView : BaseView<IpCameraGeneralConfigurationViewModel>
{
    MvxListView configListView;
    public IpCameraGeneralConfigurationView() : base(Resource.Layout.ipcamera_config_view)
    {
        BaseViewModel.SettingLanguage(Locale.Default.Language);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        base.Window.SetSoftInputMode(SoftInput.AdjustPan);

        // Kept in a field rather than a local; returns null if the layout lacks this id, which
        // would throw at the adapter assignment.
        configListView = FindViewById<MvxListView>(Resource.Id.lv_setup_items);

        Title = ViewModel.Title;
        ShowActionBar(false, true);

        TextView discardBtn = FindViewById<TextView>(Resource.Id.button_discard_changes);
        TextView saveBtn = FindViewById<TextView>(Resource.Id.button_save);
        discardBtn.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
        saveBtn.Text = Translations.TRANSLATIONS[Translations.SAVE];

        CellItemViewAdapter adapter = new CellItemViewAdapter(this.ApplicationContext, (IMvxAndroidBindingContext)BindingContext);
        configListView.Adapter = adapter;

        var set = this.CreateBindingSet<IpCameraGeneralConfigurationView, IpCameraGeneralConfigurationViewModel>();
        // Keeps the title tracking the view model after the one-time assignment above; Apply
        // activates the set.
        set.Bind(this).For(v => v.Title).To(vm => vm.Title);

        set.Apply();
    }
}
