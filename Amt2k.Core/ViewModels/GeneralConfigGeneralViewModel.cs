/*
 * Lists the central's general configuration items as cells. Plain items become on/off toggles,
 * while the modulation type and the trigger profile become a header cell followed by one radio
 * cell per option. Each radio cell gets its own Item, which carries the option Id, the group key,
 * and "true" for the option that matches the stored value. On save, UpdateData folds the option
 * cells back into one item per group, using fixed positions in the cell list. It then appends
 * radio items that had no cells, writes the list through the general service and re-reads it.
 * Refresh and save share IsBusy, so one is skipped while the other runs.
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
    public class GeneralConfigGeneralViewModel : BaseCellViewModel
    {
        #region Fields
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        #endregion

        #region Constructors
        public GeneralConfigGeneralViewModel(IGeneralService generalService, ICentralService centralService)
            : base()
        {
            _generalService = generalService;
            _centralService = centralService;
            Title = "Configurações gerais";
            ShowBottomBar = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Because this is async void, callers cannot await it, and the cells exist only after the
        /// read finishes.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            await ReloadData();
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // The work is queued on the main thread, so Refresh returns first. IsBusy is
                    // cleared only at the end of the lambda, so periodic calls that arrive in
                    // between are skipped.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {

                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // The loading dialog stays up until ConnectAsync returns true.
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
            var data = await LoadData();
            // Both option lists are fetched once and reused for every matching item.
            var optionsAmt24Net = RadioOption.ModulationOptionsAnm24Net;
            var profileOptions = RadioOption.ProfileOptions;

            foreach (var item in data)
            {
                // Radio-typed items get no toggle. The key checks below run for every item, so an
                // item with one of the two grouped keys is shown through its options.
                if (item.TargetType != ItemType.Radio)
                {
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                        {
                            cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                        }),
                    });
                }
                if (item.Key == ItemKeys.ModulationType)
                {
                    // The header cell is built without an Item, and UpdateData looks for a null
                    // item model in the cell list to tell that a radio group was shown.
                    cells.Add(new CellViewModel()
                    {
                        CellIsGap = true,
                        CellDisplayText = item.Name
                    });
                    foreach (var option in optionsAmt24Net)
                    {
                        Item i = new Item()
                        {
                            Id = option.Id,
                            Key = item.Key,
                            Value = (option.Id == item.Value) ? "true" : "false",
                            TargetType = ItemType.Radio
                        };
                        cells.Add(new CellViewModel(i)
                        {
                            CellDisplayText = option.Name,
                            ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                            {
                                // The lambda captures the local cells list. CheckRadioButton is
                                // called with the group key before the tapped cell is flipped, and
                                // its result replaces that captured list, so tapping an option
                                // already set to "true" turns it to "false".
                                cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                            }),
                        });
                    }

                }
                if (item.Key == ItemKeys.TriggerProfile)
                {
                    cells.Add(new CellViewModel()
                    {
                        CellIsGap = true,
                        CellDisplayText = item.Name
                    });
                    foreach (var option in profileOptions)
                    {
                        Item i = new Item()
                        {
                            Id = option.Id,
                            Key = item.Key,
                            Value = (option.Id == item.Value) ? "true" : "false",
                            TargetType = ItemType.Radio
                        };
                        cells.Add(new CellViewModel(i)
                        {
                            CellDisplayText = option.Name,
                            ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                            {
                                cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                            }),
                        });
                    }
                }
            }
            // Cells are in read order: each item's toggle, if it has one, followed by the header
            // and options for the two grouped keys.
            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Each call reads again from the central.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.GeneralConfig.Items;
        }
        
        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// The reload runs before the base reset so that edits are replaced by fresh values.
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
                // There is one entry per cell, including option items and the null entry from a
                // header.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                if (items.Contains(null))
                {
                    // Remove(null) drops only the first null entry, and the indices below are read
                    // after that removal.
                    items.Remove(null);
                    // Positions 4 and 5 are taken as the two modulation options. The stored value
                    // becomes "1" when the option at 5 is selected and "0" otherwise, whatever the
                    // options' Ids are.
                    if (items[5].Key == ItemKeys.ModulationType)
                    {
                        var value = "0";
                        if (items[5].Value == "true")
                        {
                            value = "1";
                        }
                        // Index 5 is removed before index 4 so that the first removal does not
                        // shift the index still to be removed.
                        items.RemoveAt(5);
                        items.RemoveAt(4);
                        Item i = new Item()
                        {
                            Key = ItemKeys.ModulationType,
                            Value = value,
                            TargetType = ItemType.Radio
                        };
                        // The folded item goes to the end of the list, not to the options' old
                        // position.
                        items.Add(i);
                    }
                    else
                    {
                        // Otherwise positions 10 and 11 are taken as the two profile options. For
                        // example, if items[11] is "true" the value is items[11].Id, and otherwise
                        // it is items[10].Id, even when neither option is selected.
                        Item i = new Item()
                        {
                            Key = ItemKeys.TriggerProfile,
                            Value = ((items[11].Value=="true")?items[11].Id:items[10].Id),
                            TargetType = ItemType.Radio
                        };
                        // The higher index is removed first, for the same reason as in the
                        // modulation branch.
                        items.RemoveAt(11);
                        items.RemoveAt(10);
                        items.Add(i);
                    }
                }
                // an item the screen shows no cell for (the ANM 24 NET time sync) is written back as it was read
                items.AddRange(_generalService.GeneralWrapper.GeneralConfig.Items.Where(i => i.TargetType == ItemType.Radio && items.All(x => x.Key != i.Key)));
                // The rebuilt list replaces the wrapper's items before UpdateAsync sends them.
                _generalService.GeneralWrapper.GeneralConfig.Items = items;
                await _generalService.UpdateAsync();
                // The re-read makes the cells reflect what the central holds after the write.
                await ReloadData();
            }
            catch (Exception ex)
            {
                // Errors are handled here, so the caller still hides the dialog and clears IsBusy.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
