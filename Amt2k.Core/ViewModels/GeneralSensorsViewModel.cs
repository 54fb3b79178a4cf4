/*
 * Shows each sensor item of the device's general settings as a toggle cell and writes the edited
 * list back. Init starts the periodic tasks, reads the firmware list, then loads the cells.
 * LoadCellVMs and UpdateData both index firmware[0], so both rely on Init having read it. For two
 * firmware names, the panel-sensor item is left out of the cells and restored from a fresh read
 * before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Cirrious.MvvmCross.ViewModels;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Amt2k.Protocol.Models;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;

namespace Amt2k.Core.ViewModels
{
    public class GeneralSensorsViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        public GeneralSensorsViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
        {
            _generalService = generalService;
            _centralService = centralService;
            _onlineService = onlineService;
            Title = "Sensores";
            ShowBottomBar = true;
        }
        List<Item> firmware;

        /// <summary>
        /// The periodic commands start before the firmware read is awaited, so a refresh tick can
        /// run while that read is still pending.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            await ReloadData();
        }

        /// <summary>
        /// IsBusy is set here and cleared only at the end of the main-thread action, so ticks that
        /// overlap a running refresh or reconnect are skipped.
        /// </summary>
        public async override Task Refresh()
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
                catch (Exception e)
                {
                    Mvx.Error(e.Message);
                }
            }
		}

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            var items = await LoadData();

            foreach (var item in items)
            {
                // For the two checked firmware names, only the panel-sensor item is skipped; every
                // other item becomes a cell.
                if ((firmware[0].Value == "AMT 1016 NET" || firmware[0].Value == "AMT 2016 E3G") && item.Key == ItemKeys.PanelSensors)
                    continue;
                
                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = item.Name,
                    ItemCommand = new MvxCommand<CellViewModel>(cell =>
                    {
                        // Any value other than "true", including null, becomes "true".
                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.Sensors.Items;

        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// No validation runs before sending. IsBusy also blocks a save while a refresh is in
        /// progress.
        /// </summary>
        public async override Task ExecuteSaveChangesCommand()
        {
            if (!IsBusy) {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        public async override Task ExecuteResetChangesCommand()
        {
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        private async Task UpdateData()
        {
            try
            {
                
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // LoadData reads the device again here, which also refreshes the wrapper before
                // its list is replaced below.
                if (firmware[0].Value == "AMT 1016 NET" || firmware[0].Value == "AMT 2016 E3G")
                {
                    var readData = await LoadData();
                    // Puts the skipped item back when the fresh read has more items than the
                    // cells. For example, 4 read items and 3 cells put read item 2 back at
                    // position 2. Order is kept only if the panel-sensor item sits at index 2 of
                    // the read list.
                    if (readData.Count > items.Count) items.Insert(2, readData[2]);
                }

                // Replaces the shared wrapper's list, sends it, then reloads so the cells match
                // what the device returns.
                _generalService.GeneralWrapper.Sensors.Items = items;
                await _generalService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception e)
            {
                Mvx.Trace(e.Message);
                UserDialogs.Instance.ShowError(e.Message, 5000);
            }
        }
    }
}
