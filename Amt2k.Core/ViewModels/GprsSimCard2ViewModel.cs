/*
 * Lets the user view and edit the SIM card 2 settings kept in the GPRS service's Wrapper.SimCard2
 * list. On Init the inherited periodic commands start and the cells are built from a fresh
 * ReadAsync. The one checkbox-typed item becomes a toggle labelled for SIM 2, and the rest show
 * their names. Saving checks cells 1 and 4 by position, removes accents from cells 1 to 3, stores
 * the cells' item models back into the wrapper, calls UpdateAsync and rebuilds the list. IsBusy
 * keeps a refresh and a save from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class GprsSimCard2ViewModel : BaseCellViewModel
    {
        private readonly IGprsService _gprService;
        private readonly ICentralService _centralService;

        /// <summary>
        /// Set by each LoadCellVMs call and read by Validate through fixed indexes, so a load must
        /// have run before saving.
        /// </summary>
        private List<CellViewModel> cells;

        //*****************
        //*  Constructor  *
        //*****************
        public GprsSimCard2ViewModel(IGprsService gprService, ICentralService centralService)
        {
            this.Title = "Cartão SIM 2";

            ShowBottomBar = true;

            _gprService = gprService;
            _centralService = centralService;
        }

        //**********
        //*  Init  *
        //**********
        public async void Init()
        {
            // Given its value before either periodic command is executed.
            TimePeriodicTask = 10;

            this.StartPeriodicTaskCommand.Execute(null);

            StartPeriodicRefreshCommand.Execute(null);

            // Because Init is async void, this load finishes after Init has already returned to
            // its caller.
            await this.ReloadData();
        }

        public override async Task Refresh()
        {
            // While IsBusy is set by a save or a pending refresh, this call does nothing.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // IsBusy is reset only inside the main-thread lambda, after RefreshAsync and
                    // any reconnect have completed.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        var result = await _centralService.RefreshAsync();

                        if (result)
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // A failed refresh shows a reconnect dialog and calls ConnectAsync
                            // once. The dialog is closed only if that call returns true.
                            UserDialogs.Instance.ShowLoading(
                                "Reconectando!\nAguarde...");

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
            // The field gets a fresh, empty list before the read, and the list is filled once
            // LoadData returns.
            cells = new List<CellViewModel>();

            // Carrega os cartões
            var gprsCards = await LoadData();

            // Monta os itens do cartão GPRS
            foreach (var item in gprsCards)
            {
                // Torna o habilitador de cartão um checkbox
                if (item.TargetType == ItemType.Checkbox)
                {
                    // The item whose TargetType is Checkbox gets a fixed label and a command that
                    // flips its value; other items get only their Name.
                    cells.Add(
                        new CellViewModel(item)
                        {
                            CellDisplayText = "Utilizar cartão SIM 2",
                            ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                            {
                                // For example, "true" turns into "false", while "false" or any
                                // other text turns into "true".
                                cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                            })
                        });
                }
                else
                {
                    cells.Add(
                        new CellViewModel(item)
                        {
                            CellDisplayText = item.Name
                        });
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // The service re-reads on every load; the SimCard2 list is taken from its Wrapper
            // after that read completes.
            await _gprService
                .ReadAsync();

            return _gprService.Wrapper.SimCard2;
        }

        private async Task ReloadData()
        {
            this.CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // Edits are discarded by rebuilding from a new read before the base reset runs.
            await this.ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Returns false and shows the collected messages when any check fails. Otherwise it
        /// normalizes cells 1 to 3 in place and returns true. It needs at least five cells in the
        /// SimCard2 order.
        /// </summary>
        private bool Validate()
        {
            bool isValidated = false;
            StringBuilder sb = new StringBuilder();

            // Any value longer than 15 characters in cell 1 is rejected.
            if (cells[1].ItemValue.Length > 15)
            {
                sb.AppendLine("O usuário deve conter 15 dígitos!");
            }

            // An empty cell 4 is accepted; a non-empty one must satisfy
            // ValidationHelpers.IsNumber.
            if (!ValidationHelpers.IsNumber(cells[4].ItemValue) && cells[4].ItemValue != "")
            {
                sb.AppendLine("A PIN deve conter somente números!");
            }

            if (sb.Length > 0)
            {
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                // Replacement pairs share an index across the two 27-entry arrays, so 'é'
                // (specialSet[7]) becomes 'e' and 'ñ' (specialSet[15]) becomes 'n'. Uppercase
                // accented letters are not listed and stay as they are.
                var normalSet = new[]
                {
                    'a', 'a', 'a', 'a', 'a', 'a', 'c',
                    'e', 'e', 'e', 'e', 'i', 'i', 'i',
                    'i', 'n', 'o', 'o', 'o', 'o', 'o',
                    'u', 'u', 'u', 'u', 'y', 'y'
                };
                var specialSet = new[]
                {
                    'à', 'á', 'â', 'ã', 'ä', 'å', 'ç', 'é', 'è', 'ê', 'ë', 'ì', 'í', 'î',
                    'ï', 'ñ', 'ò', 'ó', 'ô', 'ö', 'õ', 'ù', 'ú', 'û', 'ü', 'ý', 'ÿ'
                };

                // One pass per cell walks all 27 pairs, calling string.Replace for each.
                for (int i = 0; i < specialSet.Length; i++)
                {
                    cells[1].ItemValue = cells[1].ItemValue.Replace(specialSet[i], normalSet[i]);
                }

                for (int i = 0; i < specialSet.Length; i++)
                {
                    cells[2].ItemValue = cells[2].ItemValue.Replace(specialSet[i], normalSet[i]);
                }

                for (int i = 0; i < specialSet.Length; i++)
                {
                    cells[3].ItemValue = cells[3].ItemValue.Replace(specialSet[i], normalSet[i]);
                }

                isValidated = true;
            }

            return isValidated;
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Because Validate is tested first, it runs and may rewrite cells even if IsBusy then
            // blocks the save.
            if (Validate() && !IsBusy)
            {
                IsBusy = true;

                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                // Failures are handled inside UpdateData, so HideLoading and the IsBusy reset
                // below are still reached.
                await UpdateData();

                UserDialogs.Instance.HideLoading();

                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                // The edited item models, in display order, replace Wrapper.SimCard2 before
                // UpdateAsync is called.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _gprService.Wrapper.SimCard2 = items;

                await _gprService.UpdateAsync();

                // Reloading rebuilds the cells from a fresh read after the update.
                await this.ReloadData();
            }
            catch (Exception ex)
            {
                // Errors are traced and shown for 5000 ms instead of being rethrown.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
