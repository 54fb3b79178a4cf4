/*
 * Shows the list of wireless device categories whose signal level can be checked. Each entry opens
 * WirelessDevicesSignalLevelGenericViewModel with a DetailParameters whose Index selects the
 * matching branch there and whose Name becomes that screen's title. Init must load the firmware
 * list before building the cells, because the first firmware entry decides which entries appear.
 * For the one firmware value tested here, Controle (index 0) is replaced by total and partial
 * activation (indexes 7 and 8), and Incêndio (index 4) is left out. Refresh is the same
 * busy-guarded, main-thread refresh and reconnect used by the detail screen.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Amt2k.Core
{
    public class WirelessDevicesSignalLevelViewModel : BaseCellViewModel
    {
        #region Private Members
        string _itemDetailsJson = string.Empty;
        private readonly ICentralService _centralService;
        List<Item> firmware;
        private readonly IOnlineService _onlineService;
        #endregion

        #region Constructor

        public WirelessDevicesSignalLevelViewModel(ICentralService centralService, IOnlineService onlineService)
        {
            _onlineService = onlineService;
            _centralService = centralService;
            // This screen is only a menu with no selection to save, so the bottom bar is hidden,
            // whereas the detail screen shows it.
            ShowBottomBar = false;
        }

        /// <summary>
        /// async void: the cells are assigned only after ReadFirmware completes, since LoadCellVMs
        /// reads firmware[0].
        /// </summary>
        public async void Init()
        {
			TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            Title = "Verificar nível de sinal";

            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Skipped while IsBusy is set. The flag is cleared inside the queued main-thread action,
        /// so a new cycle waits until the refresh or reconnect has returned.
        /// </summary>
        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                        {
                            if (await _centralService.RefreshAsync())
                            {
                                Mvx.Trace("... Menu Refreshed");
                            }
                            else
                            {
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

        #endregion

        #region Private Methods

        /// <summary>
        /// Starts with an explanatory gap cell and then adds navigation cells. The Index values
        /// passed (0 to 8) must agree with the deviceId branches of the detail view model.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            cells.Add(new CellViewModel
                {
                    CellDisplayText = "O dispositivo precisa estar ao alcance do receptor.",
                    CellIsGap = true
                });
            // Firmware decides how key-fob entries are offered: a single control entry, or
            // separate total and partial activation entries.
            if(firmware[0].Value != "ANM 24 NET")
            {
                cells.Add(new CellViewModel
                    {
                    CellDisplayText = "Controle",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 0, Name = "Verificar sinal de controle" }))
                    });
            }
            else
            {
                cells.Add(new CellViewModel
                    {
                    CellDisplayText = "Ativação total",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 7, Name = "Verificar sinal de ativação total" }))
                    });
                cells.Add(new CellViewModel
                    {
                    CellDisplayText = "Ativação parcial",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 8, Name = "Verificar sinal de ativação parcial" }))
                    });
            }
            cells.Add(new CellViewModel
            {
                CellDisplayText = "Sensor",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 1, Name = "Verificar sinal de sensor" }))
            });
            cells.Add(new CellViewModel
            {
                CellDisplayText = "Pânico",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 2, Name = "Verificar sinal de pânico" }))
            });
            cells.Add(new CellViewModel
            {
                CellDisplayText = "Pânico silencioso",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 3, Name = "Verificar sinal de pânico silencioso" }))
            });
            // The fire entry is hidden for the firmware value tested here, because the detail
            // screen has no fire range for it.
            if(firmware[0].Value != "ANM 24 NET")
            {
                cells.Add(new CellViewModel
                    {
                    CellDisplayText = "Incêndio",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 4, Name = "Verificar sinal de incêndio" }))
                    });
            }
            cells.Add(new CellViewModel
            {
                CellDisplayText = "Emergência médica",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 5, Name = "Verificar sinal de emergência médica" }))
            });
            cells.Add(new CellViewModel
            {
                CellDisplayText = "PGM",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelGenericViewModel>(new DetailParameters { Index = 6, Name = "Verificar sinal de PGM" }))
            });

            return cells.ToObservableCollection();
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region FinishCommands

        /// <summary>
        /// Rebuilds the menu from the already loaded firmware list before running the base reset.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        #endregion
    }
}
