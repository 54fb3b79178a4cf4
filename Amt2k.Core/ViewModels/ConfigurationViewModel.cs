/*
 * Builds the settings menu as a list of cells, and each cell opens one settings screen when
 * tapped. While the menu is open it also keeps the central connection alive. Init starts the base
 * class's periodic task and refresh, reads the firmware list from the online service, and only
 * then builds the cells. The build has to wait because which cells appear depends on the first
 * firmware entry's Value, the online wrapper's isPGM flag and whether the central connection is
 * fake. Refresh runs periodically: it asks the central service to refresh and, if that reports
 * failure, reconnects behind a loading dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class ConfigurationViewModel : BaseCellViewModel
    {
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled in Init. LoadCellVMs reads element 0 as the model string, so this list must be
        /// set before the cells are built.
        /// </summary>
        private List<Item> firmware;

        public ConfigurationViewModel(ICentralService centralService,IOnlineService onlineService)
            : base()
        {
            _centralService = centralService;
            _onlineService = onlineService;

            Title = "Configurações";

            ShowBottomBar = false;
        }

        public async void Init()
        {
            // Period handed to the base class's periodic task; its unit is defined there.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            // Awaited before LoadCellVMs so that firmware is set when the cell conditions read it.
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Appends cells in a fixed display order. Four entries are always added first, then
        /// entries chosen by comparing firmware[0].Value with model strings, then a final messages
        /// entry. Each ItemCommand only navigates to its view model when the cell is tapped.
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var vms = new List<CellViewModel>();

            vms.Add(new CellViewModel()
            {
                CellDisplayText = WordsAndPhrases.GeralViewModelTitle,
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GeneralViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = WordsAndPhrases.ZonasView,
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<ZonesViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = WordsAndPhrases.PasswordView,
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<PasswordViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = WordsAndPhrases.CommunicationViewTitle,
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationViewModel>()),
            });
            // The PGM cell is added when the model equals this string and isPGM is true, or when
            // the model is any other string. So for this model with isPGM false, the cell is left
            // out.
            if(firmware[0].Value=="AMT 8000" && _onlineService.OnlineWrapper.isPGM==true)
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.PgmView,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<PgmViewModel>()),
                });
            }
            else if(firmware[0].Value!="AMT 8000")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.PgmView,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<PgmViewModel>()),
                });
            }

            // Event codes appear unless the model matches one of the three excluded strings.
            if(firmware[0].Value!="AMT 1016 NET" && firmware[0].Value!="ANM 24 NET" && firmware[0].Value!="AMT 2016 E3G")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.EventCodesView,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventCodesViewModel>()),
                });                
            }

            // Monitoring IP is shown for every model except the one excluded string.
            if (firmware[0].Value != "ANM 24 NET")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.MonitoringIp,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MonitoringIpViewModel>()),
                });
            }

            // Exactly one of the two Ethernet cells is added and both open EthernetViewModel; only
            // the label depends on the model.
            if (firmware[0].Value != "AMT 8000")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.EthernetView,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EthernetViewModel>()),
                });
            }
            else
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.EthernetWifiView,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EthernetViewModel>()),
                });
            }

            if (firmware[0].Value != "AMT 1016 NET" && firmware[0].Value != "ANM 24 NET")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.GprsView,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<GprsViewModel>()),
                });
            }

            // This label is a literal rather than a WordsAndPhrases entry.
            if (firmware[0].Value != "ANM 24 NET"&& firmware[0].Value!="AMT 8000")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = "Ativação/desativação programada",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<ProgramActivViewModel>()),
                });
            }

            // Wireless devices are hidden on a fake connection as well as for the excluded model.
            if (!_centralService.IsFakeConnection && firmware[0].Value != "AMT 8000")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.WirelessDevicesView,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesViewModel>()),
                });
            }

            // These three cells exist only for this model, which gets neither the scheduled
            // activation cell nor the wireless devices cell above.
            if(firmware[0].Value=="AMT 8000")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.SensorsViewTitle,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<SensorViewModel>()),
                });

                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.ModeTestSensorAmt8000,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<ModeTestViewModel>()),
                });

                vms.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.DevicesAmt8000,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<DevicesViewModel>()),
                });
            }

            // Added last whatever the model, so the messages entry always ends the menu.
            vms.Add(new CellViewModel()
            {
                CellDisplayText = WordsAndPhrases.MessagesView,
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<MessagesViewModel>()),
            });

            return vms.ToObservableCollection();
        }

        /// <summary>
        /// Ticks that arrive while IsBusy is true do nothing. IsBusy is set before dispatching and
        /// cleared only at the end of the dispatched lambda, so it stays true until the refresh or
        /// reconnect awaited there finishes.
        /// </summary>
        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // The refresh and any dialog run on the main thread. The dispatched async
                    // lambda is not awaited, so Refresh returns before that work completes.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                        {
                            if (await _centralService.RefreshAsync())
                            {
                                Mvx.Trace("... Menu Refreshed");
                            }
                            else
                            {
                                // Shown before reconnecting and hidden again only when
                                // ConnectAsync returns true.
                                UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");

                                Mvx.Trace("... Connection Lost");
                                if (await _centralService.ConnectAsync())
                                {
                                    UserDialogs.Instance.HideLoading();
                                }
                            }

                            IsBusy = false;
                        });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }
    }
}
