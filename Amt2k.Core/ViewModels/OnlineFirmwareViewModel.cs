/*
 * Turns the firmware entries read from the online service into display cells, and for certain
 * devices adds an update action. It also refreshes the central in the background. Init stops any
 * periodic refresh, loads the cells, then starts the refresh again. IsBusy guards Refresh so that
 * a call made while one is running does nothing.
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
using System;

namespace Amt2k.Core.ViewModels
{
    public class OnlineFirmwareViewModel : BaseCellViewModel
    {
        private readonly IOnlineService _onlineService;
        private readonly ICentralService _centralService;

        public OnlineFirmwareViewModel(IOnlineService onlineService, ICentralService centralService)
        {
            Title = "Firmware";
            _onlineService = onlineService;
            _centralService = centralService;
        }

        public async void Init()
        {
            // Stopping the periodic refresh before the cells are rebuilt keeps Refresh from
            // running during the load. IsBusy is reset so the restarted refresh is not skipped.
            CancelPeriodicRefreshCommand.Execute();
            IsBusy = false;
            CellsVMs = await LoadCellVMs();
            StartPeriodicRefreshCommand.Execute();
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // IsBusy is cleared inside the dispatched action, so it stays true until
                    // RefreshAsync finishes, whatever result it returns.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Firmware background Task");
                        }
                        IsBusy = false;
                    });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                    IsBusy = false;
                }
            }
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            List<Item> items = await LoadData();
            foreach (Item item in items)
            {
                cells.Add(new CellViewModel(item, null)
                {
                    CellDisplayText = item.Name

                }
                );
            }

            // The first item's Value alone decides whether the update entry is added, and it must
            // equal one of these two strings exactly.
            if (items[0].Value == "ANM 24 NET" || items[0].Value == "AMT 8000")
            {
                // This cell has no item and is marked as a description row. Its command opens
                // UpdateFirmwareViewModel.
                cells.Add(new CellViewModel(null, null)
                {
                    CellDisplayText = "Verificar atualização",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<UpdateFirmwareViewModel>())
                }
                );


            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // Only the FirmwareList of the ReadFirmware result is used.
            return(await _onlineService.ReadFirmware()).FirmwareList;
        }
    }
}
