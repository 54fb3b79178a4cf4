/*
 * Builds the battery screen's list of cells from the online service's shared data and rebuilds it
 * on a timer. The constructor shows one placeholder cell until Init loads the real cells and
 * starts the periodic commands. Each Refresh runs its work on the main thread. It asks the central
 * service to refresh; on success it reads the live feed and rebuilds the cells. On failure it
 * shows a reconnecting dialog and tries to connect again. Which data becomes the cells depends on
 * the first firmware entry.
 */
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Cirrious.CrossCore;

namespace Amt2k.Core.ViewModels
{
    public class OnlineBatteryViewModel : BaseCellViewModel
    {
        Amt2k.Core.Services.IOnlineService _onlineService;
        ICentralService _centralService;
		/// <summary>
		/// The collection is replaced as a whole on every reload rather than edited, so each
		/// rebuild raises exactly one CellsVMs change.
		/// </summary>
		private ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();
        public string _itemValue;

        public OnlineBatteryViewModel(Amt2k.Core.Services.IOnlineService onlineService, ICentralService centralService)
		{
			Title = "Bateria";
            _onlineService = onlineService;
            _centralService = centralService;
            List<CellViewModel> cells = new List<CellViewModel>();
            // A gap cell with a loading text keeps the list from being empty until Init's first
            // load replaces it.
            cells.Add(new CellViewModel(null, null) { CellDisplayText = "Carregando dados...", CellIsGap = true });
            CellsVMs = ObservableCollection.ToObservableCollection(cells);           
        }

		public ObservableCollection<CellViewModel> CellsVMs
		{
			get { return _cellsVMs; }
			set { _cellsVMs = value; RaisePropertyChanged(() => CellsVMs); }
		}

        public async void Init()
        {
            IsBusy = false;

            // Cells are loaded before the periodic commands start, so the first tick already has
            // data to replace.
            CellsVMs = await LoadCellVMs();

            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
        }

		public async override System.Threading.Tasks.Task Refresh()
        {
            try 
            { 
                IsBusy = true;
                // The refresh, live-feed read and rebuild all run inside this main-thread action,
                // so the rebuilt collection is assigned from the main thread.
                Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>{

                    if (await _centralService.RefreshAsync()) {
                        await _onlineService.ReadLiveFeedAsync();
                        await ReloadData();
                        Mvx.Trace("... BATTERY background Task");
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace("... Connection Lost");
                        // The dialog is hidden only when ConnectAsync returns true; otherwise it
                        // stays visible into later refresh cycles.
                        if (await _centralService.ConnectAsync())
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                    }        
                    // Reached after either branch, so IsBusy is cleared whether the refresh
                    // succeeded or a reconnect was attempted.
                    IsBusy = false;
                });
            }
            catch(Exception ex)
            {
                Mvx.Error(ex.Message);
            }
        }

        async System.Threading.Tasks.Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            foreach (Item i in await LoadData())
            {
                // Each cell shows the item's Name and carries its Value for display.
                cells.Add(new CellViewModel(i, null) { CellDisplayText = i.Name, ItemValue = i.Value });             
            }
            return ObservableCollection.ToObservableCollection(cells);
        }

        public async System.Threading.Tasks.Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        async System.Threading.Tasks.Task<List<Item>> LoadData()
        {
            List<Item> list = new List<Item>();           
            OnlineWrapper onlineWrapper = _onlineService.OnlineWrapper;
            // Only the first firmware entry is compared, and only this exact text selects the
            // level-flag branch.
            if (onlineWrapper.Firmware.FirmwareList[0].Value == "AMT 8000")
            {
                Item item = new Item();
                // The flags are tested in the order low, middle, full, and the first one equal to
                // "true" wins; with low and full both "true" the value is "Baixo".
                if (onlineWrapper.LowBatteryLevel.Value == "true")
                {
                    item.Key = ItemKeys.UTIL_BATTERY_LEVEL;
                    item.Value = "Baixo";
                }
                else if (onlineWrapper.MidleBatteryLevel.Value == "true")
                {
                    item.Key = ItemKeys.UTIL_BATTERY_LEVEL;
                    item.Value = "Médio";
                }
                else if (onlineWrapper.FullBatteryLevel.Value == "true")
                {
                    item.Key = ItemKeys.UTIL_BATTERY_LEVEL;
                    item.Value = "Completo";
                }
                else
                {
                    item.Key = ItemKeys.UTIL_BATTERY_LEVEL;
                    item.Value = "Indisponível";
                }
                list.Add(item);
            }
            else
            {
                // This hands back the wrapper's own voltage list object, not a copy.
                list = onlineWrapper.Voltage.VoltageList;
            }
            return list;
        }
    }
}
