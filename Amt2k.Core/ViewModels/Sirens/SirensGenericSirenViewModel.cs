/*
 * Shows one siren's items as radio-button groups and stores the selected partition option through
 * the sirens service. Init sets the siren number from the navigation parameters, starts the
 * periodic tasks, reads the firmware list and builds the cells. Each siren item becomes a header
 * cell followed by one radio cell per option in RadioOption.ZonePartitionAmt8000. Saving takes the
 * first model marked "true", writes its Id into the siren's partition item, calls UpdateAsync and
 * rebuilds. Refresh runs on the main thread and reconnects to the central when refreshing fails.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
    public class SirensGenericSirenViewModel : BaseCellViewModel
    {
        private IMvxJsonConverter _jsonConverter;

        private readonly ISirensService _sirensService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        /// <summary>
        /// Set in Init from the online service's firmware list.
        /// </summary>
        private List<Item> firmware;
        /// <summary>
        /// One-based siren index from DetailParameters.Index, which the list screen fills from the
        /// siren's Id. UpdateData reads Wrapper.Sirens[sirenNumber - 1], so siren 1 is element 0.
        /// </summary>
        private int sirenNumber;

        #region Properties
        #endregion

        #region Variables
        /// <summary>
        /// Holds the JSON passed by navigation until LoadItems replaces it with the service's
        /// current serialization.
        /// </summary>
        private string _sirenDetailsJson = string.Empty;
        private IDataService _dataService = DataService.Instance;
        #endregion

        public SirensGenericSirenViewModel(ISirensService sirensService, ICentralService centralService, IOnlineService onlineService)
        {
            _sirensService = sirensService;
            _centralService = centralService;
            _onlineService = onlineService;
            ShowBottomBar = true;
        }

        /// <summary>
        /// Does nothing while IsBusy is set. The flag is reset inside the dispatched lambda once
        /// the refresh or reconnect attempt ends.
        /// </summary>
        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction
                    (
                        async () =>
                        {
                            if (await _centralService.RefreshAsync())
                            {
                                Mvx.Trace("... Menu Refreshed");
                            }
                            else
                            {
                                UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                                Mvx.Trace("... Connection Lost");

                                // Only a successful ConnectAsync hides the loading dialog shown
                                // above.
                                if (await _centralService.ConnectAsync())
                                {
                                    UserDialogs.Instance.HideLoading();
                                }
                            }

                            IsBusy = false;
                        }
                    );
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }

        #region Async
        /// <summary>
        /// async void, so callers can't await it. sirenNumber and _jsonConverter must be set before
        /// LoadCellVMs, because LoadItems depends on both.
        /// </summary>
        public async void Init(DetailParameters parameters)
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            Title = "Sirene " + parameters.Index.ToString();
            sirenNumber = parameters.Index;

            _sirenDetailsJson = parameters.SerializedObject;

            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();

            Firmware model = await _onlineService.ReadFirmware();
            firmware = model.FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Produces headers and radio cells in display order. For example, one item with four
        /// options yields 1 + 4 = 5 cells.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            var items = await LoadItems();
            List<RadioOption> data = RadioOption.ZonePartitionAmt8000;

            foreach (var item in items)
            {
                cells.Add(new CellViewModel() { CellIsGap = true, CellDisplayText = item.Name });
                
                foreach (var option in data)
                {
                    // Radio cells in a group share the parent item's Key and differ by Id. Value
                    // is "true" only where option.Id equals the item's stored Value, so at most
                    // one option per group starts selected.
                    Item temp = new Item()
                    {
                        Id = option.Id,
                        Key = item.Key,
                        Value = (option.Id == item.Value ? "true" : "false"),
                        TargetType = ItemType.RadioButton
                    };

                    cells.Add(new CellViewModel(temp)
                    {
                        CellDisplayText = option.Name,
                        ItemCommand = new MvxCommand<CellViewModel>((cell) => 
                                {
                                    // CheckRadioButton receives the captured local list and the
                                    // group's Key before the tapped cell's value is flipped.
                                    cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                    cell.ItemValue = (cell.ItemValue == "true" ? "false" : "true");
                                }
                        )
                    });
                }
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Runs on a thread-pool task. It reserializes the siren with GetSerialize(sirenNumber) and
        /// deserializes it with _jsonConverter, so the navigation JSON is not what gets displayed.
        /// </summary>
        private async Task<List<Item>> LoadItems()
        {
            return await Task.Factory.StartNew<List<Item>>
            (
                () =>
                {
                    List<Item> items = new List<Item>();

                    _sirenDetailsJson = _sirensService.GetSerialize(sirenNumber);

                    Sirens siren = _jsonConverter.DeserializeObject<Sirens>(_sirenDetailsJson);

                    items.AddRange(siren.Items);

                    return items;
                }
            );
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Reloading first drops unsaved selections, then the base reset runs.
        /// </summary>
        public async override Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Guarded by IsBusy so a save can't overlap a refresh. The loading dialog wraps the whole
        /// update.
        /// </summary>
        public async override Task ExecuteSaveChangesCommand()
        {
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
                // Null item models are removed one per loop pass so only radio items remain for
                // the search.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                while (items.Contains(null))
                    items.Remove(null);

                // Returns the first model with Value "true", in display order.
                Item item = items.Find(x => x.Value == "true");

                // Finds the partition item by key on the siren at index sirenNumber - 1. The
                // protocol key is cast to ItemKeys to compare.
                var data = _sirensService.Wrapper.Sirens[sirenNumber - 1].Items.Find(x => x.Key == (ItemKeys)Amt2k.Protocol.ItemKeysAmt8000.SirenPartition);

                // Stores the option Id, the same value LoadCellVMs matches against option.Id when
                // rebuilding.
                data.Value = item.Id;

                await _sirensService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                // A missing selection or partition item ends up here. The message is traced and
                // shown for 5000 ms, and the caller still hides the loading dialog.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
