/*
 * Scans for Wi-Fi networks, lists them and connects to the chosen one. On success it links the
 * view model to the reached network and navigates to ListElcWifiScanViewModel. OnCreate and
 * OnRestart each start a scan: a single result is connected at once, while several results show a
 * bottom bar for the user to choose. Connect reads the password from the custom dialog and starts
 * the connection, and SearchWifiCallback then checks the link. Requests from the view model arrive
 * through the bound Interaction property, and each one is answered through its Action.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Core;
using Amt2k.Core.DotnetStandard.Presentation.SearchWifi;
using Amt2k.Core.DotnetStandard.Presentation.SearchWifi.ListWiFi;
using Amt2k.Core.DotnetStandard.Presentation.SearchWifi.Main;
using Amt2k.Core.DotnetStandard.ViewModels;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Java.Util;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using ZXing.Net.Mobile.Android;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "SearchWifi", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SearchWifiView : BaseView<SearchWifiViewModel>
    {
        #region Fields
        /// <summary>
        /// Dialog with a password-type text field whose confirm action is Connect. Connect also
        /// reads the dialog's editText.
        /// </summary>
        private CustomDialog customDialog;

        // Interações
        private Amt2k.Core.DotnetStandard.InteractionViewModel interactionViewModel;

        private MyWiFi _myWiFi;
        private IMvxInteraction<InteractionViewModel> _interaction;

        /// <summary>
        /// SSID to join. SearchWifi, DiscoverSelectedNetwork and Connect all write it, and
        /// Connect's own lookup decides the value finally used.
        /// </summary>
        string network = string.Empty;
        /// <summary>
        /// Password passed to _myWiFi.Connect. It keeps this initial value until the dialog's text
        /// field exists; after that, every Connect replaces it with the field's text.
        /// </summary>
        string psw = "adminadmin";
        #endregion

        public SearchWifiView() : base(Resource.Layout.SearchWifi)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

            ShowActionBar(false);

            // MyWiFi comes from the MvvmCross container. It must be resolved before the SearchWifi
            // call at the end of OnCreate, which uses it.
            _myWiFi = Mvx.IoCProvider.Resolve<MyWiFi>();
            var myListView2 = FindViewById<MvxListView>(Resource.Id.list_wifi_discovery);
            // The adapter uses this activity's binding context, so list rows bind against the same
            // view model.
            var adapter2 = new CellItemViewAdapter(this.ApplicationContext, (IMvxAndroidBindingContext)BindingContext);
            myListView2.Adapter = adapter2;

            customDialog = new CustomDialog(this, this, Resource.Layout.custom_dialog, InputTypes.TextVariationPassword,
                    new Action(Connect));

            var set = this.CreateBindingSet<SearchWifiView, SearchWifiViewModel>();
            set.Bind(this).For(v => v.Title).To(vm => vm.Title);
            // OneWay: the view only receives the view model's interaction object. Assigning it
            // goes through the Interaction setter, which subscribes the handler.
            set.Bind(this).For(view => view.Interaction).To(viewModel => viewModel.Interaction).OneWay();

            set.Apply();

            // When the GPS provider is off, the user is asked whether to open the location
            // settings. The scan below starts whatever the answer.
            if (!((LocationManager)GetSystemService(Context.LocationService)).IsProviderEnabled(LocationManager.GpsProvider))
            {
                Acr.UserDialogs.UserDialogs.Instance.Confirm(new ConfirmConfig()
                {
                    OkText = Translations.TRANSLATIONS[Translations.YES],
                    CancelText = Translations.TRANSLATIONS[Translations.CANCEL],
                    Message = Translations.TRANSLATIONS[Translations.MUST_ENABLE_LOCATION],
                    Title = Translations.TRANSLATIONS[Translations.ENABLE_LOCATION_QUESTION],
                    OnAction = (confirmed) =>
                    {
                        if (!confirmed)
                        {
                            return;
                        }

                        var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        // NewTask starts the settings screen as a separate task.
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                    }
                });
            }

            // Not awaited, so OnCreate returns while the scan result is still loading into
            // CellsVMs.
            SearchWifi();
        }

        protected override void OnRestart()
        {
            base.OnRestart();

            // Scans again each time the activity comes back from being stopped, for example after
            // returning from a settings screen.
            SearchWifi();
        }

        #region Properties
        public IMvxInteraction<InteractionViewModel> Interaction
        {
            get => _interaction;
            // Unsubscribing from the previous interaction first means each request raises
            // OnInteractionRequested once, not once per past binding.
            set
            {
                if (_interaction != null)
                    _interaction.Requested -= OnInteractionRequested;

                _interaction = value;
                _interaction.Requested += OnInteractionRequested;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The handler branches on the request message. REFRESH rescans, then answers "OK". The
        /// manual-connect key opens the system Wi-Fi settings and answers "OK". "CONNECT" calls
        /// Connect and gives no answer. Any other message is answered with an empty string.
        /// </summary>
        private async void OnInteractionRequested(object sender, MvxValueEventArgs<InteractionViewModel> e)
        {
            interactionViewModel = e.Value;

            if (interactionViewModel.Message.Equals(SystemConstants.APP_KEYS.REFRESH))
            {
                await SearchWifi();

                interactionViewModel.Action("OK");
            }
            else if (interactionViewModel.Message.Equals(Translations.CONNECT_TO_WIFI_MANUALLY))
            {
                StartActivity(new Intent(Android.Provider.Settings.ActionWifiSettings));

                interactionViewModel.Action("OK");
            }
            else if (interactionViewModel.Message.Equals("CONNECT"))
            {
                Connect();
            }
            else
            {
                interactionViewModel.Action("");
            }
        }

        public void RefreshWiFi()
        {
            ViewModel.RefreshWiFi();
        }

        /// <summary>
        /// Takes the ticked network. If none is ticked it shows an error for 2000 ms and stops;
        /// otherwise it shows a loader and connects.
        /// </summary>
        private async void BtnConnect_Click(object sender, EventArgs e)
        {
            network = DiscoverSelectedNetwork();

            if (network.Equals(string.Empty))
            {
                UserDialogs.Instance.ShowError("Selecione uma rede", 2000);
                return;
            }

            UserDialogs.Instance.ShowLoading(WordsAndPhrases.Wait);
            Connect();
        }

        /// <summary>
        /// Returns the display text of the last cell whose ItemValue is exactly "true", or an empty
        /// string when none is. It also stores that result in the network field.
        /// </summary>
        private string DiscoverSelectedNetwork()
        {
            // Iterates over a new collection copied from CellsVMs, not over CellsVMs itself.
            var list = new ObservableCollection<CellViewModel>(this.ViewModel.CellsVMs);

            network = string.Empty;
            foreach (var i in list)
            {
                if (i.ItemValue == "true")
                {
                    network = i.CellDisplayText;
                }
            }

            return network;
        }

        /// <summary>
        /// Completion callback given to _myWiFi.Connect. It checks the current connection against
        /// the first string and tries the second only if the first check fails. On success it swaps
        /// the view model's connection to the current Wi-Fi name and navigates. On failure it hides
        /// the loader, shows an error for 2000 ms and empties the list.
        /// </summary>
        public async void SearchWifiCallback()
        {
            bool isConnected = await _myWiFi.CheckConnectionToSsid("WiFiConnect_");

            if (!isConnected)
            {
                isConnected = await _myWiFi.CheckConnectionToSsid("COM4GWI_");
            }

            if (isConnected)
            {
                ViewModel.DisconnectElc();
                ViewModel.ConnectToElc(_myWiFi.GetWifiName());
                // RunOnUiThread makes the navigation run on the UI thread, whichever thread
                // invoked this callback.
                RunOnUiThread(() =>
                {
                    ViewModel.NavigationService.Navigate<ListElcWifiScanViewModel, DetailParameters>(null);
                });
            }
            else
            {
                UserDialogs.Instance.HideLoading();

                UserDialogs.Instance.ShowError(Translations.TRANSLATIONS[Translations.DEVICE_NOT_CONNECTED_TO_NETWORK], 2000);

                // Loading an empty model list clears the networks on screen.
                ViewModel.CellsVMs = await ViewModel.LoadCellVMs(new List<WifiModel>());
            }
        }

        /// <summary>
        /// Search(true) leads to three cases. With one network, it is marked selected and connected
        /// without any user choice. With several, the bottom bar is shown and CellsVMs is filled so
        /// the user can pick. With none, CellsVMs is loaded from the empty list.
        /// </summary>
        public async Task SearchWifi()
        {
            var wifis = _myWiFi.Search(true);

            if (wifis.Count == 1)
            {
                // The model is marked before LoadCellVMs builds the cells from it. Connect later
                // picks the cell whose ItemValue converts to true.
                wifis[0].Selected = true;
                ViewModel.CellsVMs = await ViewModel.LoadCellVMs(wifis);

                network = wifis[0].Ssid;

                Connect();
            }
            else if (wifis.Count > 1)
            {
                ViewModel.ShowCustomBottomBar = true;

                ViewModel.CellsVMs = await ViewModel.LoadCellVMs(wifis);
            }
            else
            {
                ViewModel.CellsVMs = await ViewModel.LoadCellVMs(wifis);
            }
        }

        public async void Connect()
        {
            // editText is null until the dialog has built its field. Until then psw keeps its
            // earlier value.
            if (customDialog.editText != null)
            {
                psw = customDialog.editText.Text;
            }

            await Task.Delay(200);

            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(Translations.TRANSLATIONS[Translations.CONNECTING_TO_WIFI]);

            // Takes the first cell whose ItemValue converts to true. Convert.ToBoolean accepts
            // "true" or "false" in any case, treats null as false and throws FormatException on
            // any other text.
            network = ViewModel.CellsVMs.ToList().Find(item => { return (Convert.ToBoolean(item.ItemValue)); }).CellDisplayText;

            // SearchWifiCallback runs when MyWiFi reports that the connection attempt has ended.
            _myWiFi.Connect(network, psw, SearchWifiCallback);
        }
        #endregion

        /// <summary>
        /// Same behaviour as the inline OnAction in OnCreate: the location settings open only when
        /// the user confirmed.
        /// </summary>
        private void OnEnableLocationConfirmed(bool confirmed)
        {
            if (confirmed)
            {
                var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                intent.SetFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
        }
    }
}
