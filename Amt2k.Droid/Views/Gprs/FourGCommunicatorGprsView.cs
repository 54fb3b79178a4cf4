/*
 * Portrait activity for the 4G communicator GPRS settings, reusing the shared configuration
 * layout. The constructor sets the view model language from the device locale. OnCreate sets the
 * title and action bar, labels the discard and save buttons, and attaches a cell adapter to the
 * settings list. It then switches the window to pan mode for the soft keyboard. The activity
 * overrides no other lifecycle methods.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Amt2k.Core.DotnetStandard.Presentation.Gprs.FourGCommunicatorGprs;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using Java.Util;
using Amt2k.Core.DotnetStandard;

namespace Amt2k.Droid.Views.Gprs;

[Activity(Label = "FourGCommunicatorGprsView", ScreenOrientation = ScreenOrientation.Portrait)]
public class FourGCommunicatorGprsView : BaseView<FourGCommunicatorGprsViewModel>
{
    bool _isPasswordVisible;
    /// <summary>
    /// Plain property over the field; setting it raises no change notification, so bindings won't
    /// see updates.
    /// </summary>
    public bool IsPasswordVisible
    {
        get => _isPasswordVisible;
        set
        {
            _isPasswordVisible = value;
        }
    }

    public FourGCommunicatorGprsView() : base(Resource.Layout.ipcamera_config_view)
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

        MvxListView configListView = FindViewById<MvxListView>(Resource.Id.lv_setup_items);
        // The adapter draws its cells from the view model through this binding context; the cast
        // throws for any other context type.
        CellItemViewAdapter adapter = new CellItemViewAdapter(this.ApplicationContext, (IMvxAndroidBindingContext)BindingContext);
        configListView.Adapter = adapter;

        // Pan mode shifts the window to keep the focused field visible instead of resizing the
        // list layout.
        Window.SetSoftInputMode(SoftInput.AdjustPan);
    }
}
