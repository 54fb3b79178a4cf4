/*
 * Shows and edits the alarm panel's panic settings, read through IGeneralService. Each non-radio
 * item becomes a toggle cell whose value flips between "true" and "false". The radio item becomes
 * a header cell followed by one cell per option in RadioOption.PanicKeyFunctionAmt8000, and the
 * option whose Id matches the stored value starts checked. Saving rebuilds the wrapper's
 * Panic.Items from the cells: the non-radio items, plus the existing PassToSMSPanicAmt8000 item
 * with its Value set to the checked option's Id. It then writes with UpdateAsync and reloads.
 * Reset reloads from the device and then calls the base reset.
 */
using System;
using System.Windows.Input;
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
    public class GeneralPanicViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;

        public GeneralPanicViewModel(IGeneralService generalService, ICentralService centralService)
        {
            _generalService = generalService;
            _centralService = centralService;
            Title = "Pânico";
            ShowBottomBar = true;
        }

        /// <summary>
        /// async void: both periodic commands start before the first ReadAsync, so a refresh can
        /// run while that read is pending.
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
            // IsBusy is shared with ExecuteSaveChangesCommand. It is released only when the
            // dispatched lambda finishes, so a save is skipped while a refresh is in flight.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                                                                                                {
                                                                                                    //será feito a conecção aqui se ouver perda de conecção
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
                catch (System.Exception exception)
                {
                    Mvx.Error(exception.Message);
                }
            }
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            var items = await LoadData();
            // The radio options come from a fixed list, not from the device.
            var values = RadioOption.PanicKeyFunctionAmt8000;

            foreach (var item in items)
            {
                // The toggle turns "true" into "false" and any other value, including null, into
                // "true".
                if (item.TargetType != ItemType.Radio)
                {
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                        {
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    });
                }
                else
                {
                    // A header cell with no Item starts the option group.
                    cells.Add(new CellViewModel()
                    {
                        CellIsGap = true,
                        CellDisplayText = item.Name
                    });

                    foreach (var value in values)
                    {
                        // Each option becomes a sub-item that shares the parent's Key and carries
                        // the option's Id. Only the option whose Id equals the stored Value starts
                        // as "true"; with a stored "2", only the option with Id "2" is checked.
                        var subItem = new Item
                        {
                            Id = value.Id,
                            Key = item.Key,
                            Value = value.Id == item.Value ? "true" : "false",
                            TargetType = ItemType.Radio,
                        };

                        cells.Add(new CellViewModel(subItem)
                        {
                            CellDisplayText = value.Name,
                            ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                            {
                                // cells is reassigned to the list CheckRadioButton returns, and
                                // the lambda captures that local, so later taps use the returned
                                // list. The tapped cell is flipped after that call.
                                cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                            })
                        });
                    }
                }
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Reads from the device first, then returns the wrapper's own Items list, not a copy made
        /// here.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.Panic.Items;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Reloads from the device before the base reset runs.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // A save requested while busy is silently skipped. UpdateData catches its own
            // exceptions, so HideLoading and the IsBusy reset always run.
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
                // Collects the models of every cell, headers included, in display order.
                var values = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // Removes all gaps in the collection
                while (values.Contains(null))
                {
                    // List.Remove deletes only the first null per call, so the loop repeats until
                    // none is left.
                    values.Remove(null);
                }

                // Creates the list with key/value
                var key = values.FindAll(x => x.TargetType != ItemType.Radio);

                // The checked option's Id is written into the wrapper's existing
                // PassToSMSPanicAmt8000 item. If that item is missing, or no option cell is
                // "true", the next line throws; the catch only traces the message, so nothing is
                // sent and the user sees no error.
                var keyOption = _generalService.GeneralWrapper.Panic.Items.Find(x =>  x.Key == ItemKeys.PassToSMSPanicAmt8000) ;

                keyOption.Value = values.Find(x => x.Value == "true" && x.TargetType == ItemType.Radio).Id;

                key.Add(keyOption);

                // The new list holds the non-radio items followed by that one item, so the radio
                // setting is sent last.
                _generalService.GeneralWrapper.Panic.Items = key;

                await _generalService.UpdateAsync();

                // Reloads so the cells reflect what the device holds after the write.
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
            }
        }
    }
}
