/*
 * Shows the menu for programmed activation and deactivation. Init starts the periodic refresh,
 * reads the firmware list and then builds the menu cells, because the last entry depends on the
 * firmware. Sync, week days and holidays are always listed. Partitions are added only when the
 * first firmware entry is "AMT 8000". Each cell opens its screen with no parameters, and this
 * screen holds no editable data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;

using Amt2k.Core.Services;
using Amt2k.Protocol.Models;

using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class ProgramActivViewModel: BaseCellViewModel
    {
        #region Fields

        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Firmware list read in Init; only element 0 is checked.
        /// </summary>
        private List<Item> firmware;

        #endregion

        public ProgramActivViewModel(
            ICentralService centralService,
            IOnlineService onlineService)
        {
            Title = "Ativação/Desativação programada";
            _centralService = centralService;
            _onlineService = onlineService;
        }

        #region MvxViewModel Life Cycle

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            // The firmware has to be read before LoadCellVMs, which indexes firmware[0].
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;
            CellsVMs = await LoadCellVMs();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // Refresh runs on the main thread, and IsBusy is cleared only after it ends.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                            Mvx.Trace("... Menu Refreshed");
                        else
                        {
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");

                            // The loading dialog is hidden only if the reconnect succeeds.
                            if (await _centralService.ConnectAsync())
                                UserDialogs.Instance.HideLoading();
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

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            // Menu cells carry no Item model; they are description cells that only navigate.
            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Sincronismo",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<ProgramActivSyncViewModel>())
            });

            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Dias da semana",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<ProgramActivDayWeekViewModel>())
            });

            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Feriados",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<ProgramActivHolidaysViewModel>())
            });

            // Only an exact match with "AMT 8000" adds the partitions entry; every other firmware
            // value gets three entries.
            if (firmware[0].Value == "AMT 8000")
            {
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Partições",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<ProgramActivPartitionViewModel>())
                });
            }
                        
            return cells.ToObservableCollection();
        }

        #endregion
    }
}
