/*
 * Camera configuration screen that can search the local network for cameras through NetSDK. A
 * bound interaction from the view model with the search message inserts a placeholder list row
 * after the camera cell. It then starts a one-shot ten second timer and an SDK device search. Each
 * reported device passes through SearchDevicesCallback to SearchDevicesCBs, which appends one
 * selectable cell per new address. When the timer fires, list-type rows are removed, the search
 * stops and the searching flag clears. OnStop and OnDestroy also stop the search with the stored
 * handle.
 */
using System.Timers;
using AMT2K.Amt2k.Presentation.InteractorsAbstract.IpCamera;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Domain.Entities;
using Amt2k.Core.DotnetStandard.Presentation.IpCamera;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Core.Models.DotnetStandard;
using Amt2k.Droid.Services;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Com.Company.NetSDK;
using Java.Util;

namespace Amt2k.Droid.Views.IpCamera;

[Activity(Label = "CameraConfigurationView", ScreenOrientation = ScreenOrientation.Portrait)]
public class CameraConfigurationView : BaseView<CameraConfigurationViewModel>
{
    /// <summary>
    /// Plain property over the field; setting it raises no change notification.
    /// </summary>
    public bool IsPasswordVisible
    {
        get => _isPasswordVisible;
        set
        {
            _isPasswordVisible = value;
        }
    }

    private bool _isPasswordVisible;

    private IMvxInteraction<InteractionViewModel> _interaction;

    /// <summary>
    /// Created in the constructor around SearchDevicesCBs and handed to every StartSearchDevices
    /// call.
    /// </summary>
    private ICB_fSearchDevicesCB m_SearchDevicesCB;

    /// <summary>
    /// Returned by StartSearchDevices and passed to StopSearchDevices from the timer, OnStop and
    /// OnDestroy; it stays 0 until a search starts.
    /// </summary>
    public long lDevSearchHandle = 0;

    private System.Timers.Timer _timer;

    /// <summary>
    /// Replaced on each search, cancelled when the timer fires and disposed in OnStop and
    /// OnDestroy.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    /// <summary>
    /// Set by the one-way binding in OnCreate; the old handler is detached first so only one
    /// subscription exists; assigning null throws on the subscribe.
    /// </summary>
    public IMvxInteraction<InteractionViewModel> Interaction
    {
        get => _interaction;
        set
        {
            if (_interaction != null)
                _interaction.Requested -= OnInteractionRequested;
            _interaction = value;
            _interaction.Requested += OnInteractionRequested;
        }
    }

    /// <summary>
    /// True from the start of a search until Timer_Elapsed; any interaction arriving meanwhile is
    /// ignored, whatever its message.
    /// </summary>
    private bool _isSearching = false;
    MvxListView configListView;
    private async void OnInteractionRequested(object sender, MvxValueEventArgs<InteractionViewModel> interaction)
    {
        if(_isSearching)  return;
        if (interaction.Value.Message == Translations.SEARCH_CAMERA)
        {
            _isSearching = true;

            Item newItem = new()
            {
                TargetType = ItemType.List,
                Key = ItemKeys.ModelsNames
            };

            // Copies the cells into a new collection and assigns it back before inserting, so the
            // change passes through the CellsVMs setter.
            ViewModel.CellsVMs = new ObservableCollection<CellViewModel>(ViewModel.CellsVMs);
            // If no cell has the camera key, Find yields null and IndexOf gives -1, so the row
            // goes to index 0; a match at index 3 puts it at 4.
            var idx = ViewModel.CellsVMs.IndexOf(ViewModel.CellsVMs.ToList().Find(el => el.CurrentItemModel != null && el.CurrentItemModel.Key == ItemKeys.DHCamera));            
            // This placeholder is a List-type row, which Timer_Elapsed removes together with any
            // other List-type cells.
            ViewModel.CellsVMs.Insert(idx+1, new CellViewModel(newItem, null));

            _cancellationTokenSource = new CancellationTokenSource();
            // 10000 ms with AutoReset off fires once, ten seconds after Start, on a thread-pool
            // thread, so Timer_Elapsed runs off the UI thread.
            _timer = new System.Timers.Timer(10000);
            _timer.Elapsed += Timer_Elapsed;
            _timer.AutoReset = false;
            _timer.Start();

            // Results arrive later, one device per call, through m_SearchDevicesCB.
            lDevSearchHandle = INetSDK.StartSearchDevices(m_SearchDevicesCB);
        }
    }

    /// <summary>
    /// Addresses already shown; never cleared here, so a camera found in an earlier search is not
    /// added twice while the activity lives.
    /// </summary>
    private List<string> _ips = new List<string>();

    public CameraConfigurationView() : base(Resource.Layout.ipcamera_config_view)
    {
        BaseViewModel.SettingLanguage(Locale.Default.Language);
        m_SearchDevicesCB = new SearchDevicesCallback(SearchDevicesCBs);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        base.Window.SetSoftInputMode(SoftInput.AdjustPan);

        Title = ViewModel.Title;
        ShowActionBar(false, true);

        TextView discardBtn = FindViewById<TextView>(Resource.Id.button_discard_changes);
        TextView saveBtn = FindViewById<TextView>(Resource.Id.button_save);
        discardBtn.Text = Translations.TRANSLATIONS[Translations.DISCARD_CHANGES];
        saveBtn.Text = Translations.TRANSLATIONS[Translations.SAVE];

        configListView = FindViewById<MvxListView>(Resource.Id.lv_setup_items);
        CellItemViewAdapter adapter = new CellItemViewAdapter(this.ApplicationContext, (IMvxAndroidBindingContext)BindingContext);
        configListView.Adapter = adapter;

        var set = this.CreateBindingSet<CameraConfigurationView, CameraConfigurationViewModel>();
        set.Bind(this).For(v => v.Title).To(vm => vm.Title);
        set.Bind(this).For(view => view.Interaction).To(vm => vm.Interaction).OneWay();
        set.Apply();
    }

    /// <summary>
    /// Builds a cell for one reported device; the SDK byte buffers are read as ASCII with NUL
    /// padding stripped, so an address followed by zeros becomes just the address.
    /// </summary>
    private void SearchDevicesCBs(DEVICE_NET_INFO_EX camera)
    {
        Item newItem = new()
        {
            TargetType = ItemType.ViewPager,
            Value = Translations.TRANSLATIONS[Translations.SELECT],
            IsEnabled = false
        };
        var ip = Encoding.ASCII.GetString(camera.SzIP.ToArray()).Replace("\0", "");
        var mac = Encoding.ASCII.GetString(camera.SzMac.ToArray()).Replace("\0", "");
        var name = Encoding.ASCII.GetString(camera.SzUserName.ToArray()).Replace("\0", "");

        // Only text with exactly four dot-separated parts passes, and duplicates are skipped.
        if (ip.Split('.').Length == 4 && !_ips.Contains(ip))
        {
            _ips.Add(ip);

            // The id is the list count after adding, so the first camera gets 1 and the second 2.
            var ipresponse = IpCameraEntity.Create(_ips.Count, ip, name, "", 0, "80", 0, 0);

            ViewModel.CellsVMs = new ObservableCollection<CellViewModel>(ViewModel.CellsVMs);
            ViewModel.CellsVMs.Add(new CellViewModel(newItem, null)
            {
                CellDisplayText = $"{Translations.TRANSLATIONS[Translations.IP_CAMERA_RECORDER]}",
                CellDisplayDescription = $"MAC: {mac}",
                CellDisplaySubText = $"IP: {ip}",
                ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                {
                    ViewModel.ActionClick(ipresponse);                   
                    var msg = $"{Translations.TRANSLATIONS[Translations.SELECTED]}: {ipresponse.Ip}";
                    Toast.MakeText(this.ApplicationContext, msg, ToastLength.Short)?.Show();
                })
            });
        }
    }

    protected override void OnStop()
    {
        base.OnStop();
        // The same stop and dispose run again in OnDestroy.
        INetSDK.StopSearchDevices(lDevSearchHandle);
        _cancellationTokenSource?.Dispose();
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
    protected override void OnDestroy()
    {
        base.OnDestroy();
        INetSDK.StopSearchDevices(lDevSearchHandle);
        _cancellationTokenSource?.Dispose();
    }

    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        try
        {
            // The source may already be disposed by OnStop or OnDestroy, where Cancel throws
            // ObjectDisposedException; that case is swallowed so cleanup still runs.
            _cancellationTokenSource?.Cancel();
        }
        catch (System.ObjectDisposedException)
        {
        }
        var models = ViewModel.CellsVMs.ToList();
        models.RemoveAll(el => el.CurrentItemModel != null && el.CurrentItemModel.TargetType == ItemType.List);
        // A new collection is assigned rather than edited in place, so the cleared list goes
        // through the CellsVMs setter.
        ViewModel.CellsVMs = new (models);
        INetSDK.StopSearchDevices(lDevSearchHandle);
        // Cleared last, so a new search request is accepted only after cleanup.
        _isSearching = false;
    }
}
