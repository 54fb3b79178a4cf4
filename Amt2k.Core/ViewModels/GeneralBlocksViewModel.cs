/*
 * Shows the central's blockade items, read through the general service, as on/off cells and writes
 * edits back. Init sets the periodic interval to 10, starts the periodic task and refresh, reads
 * the firmware list and then builds the cells. The firmware must be loaded first, because
 * LoadCellVMs and UpdateData both read firmware[0]. Refresh and saving share IsBusy, so whichever
 * starts second is skipped while the other runs. Saving turns the cells back into items, puts back
 * any item hidden for the AMT 1016 NET, writes the list and re-reads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class GeneralBlocksViewModel : BaseCellViewModel
    {
        #region Fields
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Its first entry's Value is compared with "AMT 1016 NET" to decide which items are shown
        /// and saved; it stays unset until the read in Init completes.
        /// </summary>
        private List<Item> firmware;
        #endregion

        #region Constructors
        public GeneralBlocksViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
            : base()
        {
            _generalService = generalService;
            _centralService = centralService;
            _onlineService = onlineService;
            Title = "Bloqueios";
            ShowBottomBar = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Because this is async void, callers cannot await it, and the cells appear only after
        /// both reads have finished.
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
                    IsBusy = true;
                    // The work is queued on the main thread, so Refresh returns before it runs.
                    // IsBusy is cleared only at the end of the lambda, so periodic calls that
                    // arrive in between are skipped.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {

                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // When a refresh fails, a loading dialog covers the screen during
                            // reconnection and is hidden only if ConnectAsync returns true.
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
                // Only the SiriusTechnology item is dropped, and only when the firmware is "AMT
                // 1016 NET"; for any other firmware every item gets a cell.
                if (firmware[0].Value != "AMT 1016 NET" || (firmware[0].Value == "AMT 1016 NET" && item.Key != ItemKeys.SiriusTechnology)) //AMT1016NET
                {
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand = new Cirrious.MvvmCross.ViewModels.MvxCommand<CellViewModel>((CellViewModel cell) =>
                        {
                            // Values are kept as the strings "true" and "false", and any value
                            // other than "true" becomes "true".
                            cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                        }),
                    });
                }
            }
            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Each call reads again from the central, so the result reflects the central's current
        /// state, not pending edits.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.Blockade.Items;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// The reload runs first so that edits are replaced by freshly read values before the base
        /// reset runs.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // This is skipped while a refresh or another save holds IsBusy.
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
                // The order follows the cells, which is the read order minus any dropped item.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                if (firmware[0].Value == "AMT 1016 NET") //AMT1016NET
                {
                    var _items = await LoadData();
                    // This restores the dropped item with its freshly read value. For example, 8
                    // items read but shown as 7 cells get the read item at index 3 inserted,
                    // giving 8 again; position 3 is assumed to be where the dropped item sits.
                    if (_items.Count > items.Count) items.Insert(3, _items[3]);
                }
                _generalService.GeneralWrapper.Blockade.Items = items;
                await _generalService.UpdateAsync();
                // The re-read makes the cells show what the central holds after the write.
                await ReloadData();
            }
            catch (Exception ex)
            {
                // Errors are handled here, so the caller still hides the loading dialog and clears
                // IsBusy.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
