/*
 * Shows each device on the AB (485) bus as a toggle cell and writes the edited states back to the
 * central. Init starts the periodic timers, reads firmware, then builds cells from
 * DeviceBusAB.Items after IGeneralService.ReadAsync. Tapping a cell flips its value string. Saving
 * collects every cell's CurrentItemModel into DeviceBusAB.Items, calls UpdateAsync and reloads.
 * Refresh keeps the connection alive on each timer tick and reconnects when RefreshAsync fails.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace Amt2k.Core.ViewModels
{
    public class GeneralDeviceBusABViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        private List<Item> firmware;
        public GeneralDeviceBusABViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
        {
            _generalService = generalService;
            _centralService = centralService;
            _onlineService = onlineService;

            Title = "Dispositivos do barramento AB (485)";
            ShowBottomBar = true;
        }

        /// <summary>
        /// The timers start before the firmware read and the cell load, so Refresh ticks can run
        /// while the screen is still loading.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;
            await ReloadData();
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // The flag stays set until the dispatched lambda finishes, so overlapping
                    // ticks do nothing.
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

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            List<Item> items = await LoadData();

            // Builds one toggle cell per item, in the order the service returned them.
            foreach (Item item in items)
            {
                cells.Add(new CellViewModel(item, null)
                {
                    CellDisplayText = item.Name,
                    ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                    {
                        // "true" becomes "false"; any other value, including null or empty,
                        // becomes "true".
                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                }
                );
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.DeviceBusAB.Items;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {

            // There is no validation, so saving is gated only by IsBusy, which also stops a second
            // tap from starting a parallel write.
            if (!IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                // The items are taken one per cell in cell order, which matches the order LoadData
                // read. The whole DeviceBusAB list is replaced with them.
                List<Item> currentItemModels = CellsVMs.Select(i => i.CurrentItemModel).ToList();             
                _generalService.GeneralWrapper.DeviceBusAB.Items = currentItemModels;

                await _generalService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                // The error is traced and shown for 5000 ms. ReloadData is skipped, so the cells
                // keep the unsaved edits.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
