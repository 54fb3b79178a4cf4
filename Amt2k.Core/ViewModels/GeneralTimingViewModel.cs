/*
 * Edits the panel's timing values from GeneralWrapper.Timing.Items as cells, with blank gap cells
 * inserted to group them. Init reads the firmware list, builds the cells, starts the base class's
 * periodic task and refresh, and builds them again. firmware[0].Value decides where gaps go and
 * which validation applies: fixed positions in the private cells list for most models, or an
 * ordered walk over the items for AMT 8000. Saving strips the gap cells, whose model is null,
 * writes the remaining items back and reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Helpers;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;
using Amt2k.Protocol.Models;
using System.Collections.ObjectModel;

namespace Amt2k.Core.ViewModels
{
    public class GeneralTimingViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Mirrors CellsVMs as an indexable List, gap cells included; LoadCellVMs reassigns it on
        /// every load, and Validate reads it by position.
        /// </summary>
        private List<CellViewModel> cells;
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        public GeneralTimingViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
        {
            _generalService = generalService;
            _centralService = centralService;
            _onlineService = onlineService;
            Title = "Temporizações";
            ShowBottomBar = true;
        }
        List<Item> firmware;
        public async void Init()
        {
            // Must be set before LoadCellVMs and Validate, which both read firmware[0].
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();

            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);

            StartPeriodicRefreshCommand.Execute(null);

            await ReloadData();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // IsBusy stays true until the dispatched action finishes, so later Refresh
                    // calls and saves are skipped meanwhile.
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

        private bool Validate()
        {
            bool valid = false;
            StringBuilder sb = new StringBuilder();

            if (firmware[0].Value != "AMT 8000")
            {
                // Positions depend on the cell count, gaps included: with four or fewer cells
                // nothing is checked; with five, A and B are at 0–1, the siren at 3 and output at
                // 4; with more than five, A–D are at 0–3, the siren at 5 and output at 6.
                if (cells.Count() > 4)
                {
                    int inputC_position = 3, outputPosition = 4;

                    // inputA Validate
                    if (!ValidationHelpers.IsValidOneByte(cells[0].ItemValue))
                    {
                        sb.AppendLine("O tempo de entrada A deve ser numérico e menor ou igual a 255!");
                    }

                    // inputB Validate
                    if (!ValidationHelpers.IsValidOneByte(cells[1].ItemValue))
                    {
                        sb.AppendLine("O tempo de entrada B deve ser numérico e menor ou igual a 255!");
                    }

                    if (cells.Count > 5)
                    {
                        if (!ValidationHelpers.IsValidOneByte(cells[2].ItemValue))
                        {
                            sb.AppendLine("O tempo de entrada C deve ser numérico e menor ou igual a 255!");
                        }

                        // inputD Validate
                        if (!ValidationHelpers.IsValidOneByte(cells[3].ItemValue))
                        {
                            sb.AppendLine("O tempo de entrada D deve ser numérico e menor ou igual a 255!");
                        }
                        inputC_position = 5;
                        outputPosition = 6;
                    }

                    // siren validate 0-99
                    int sirenTime = 0;
                    // TryParse leaves 0 when parsing fails, so IsNumber is also needed: "120"
                    // fails the range check, while "abc" fails IsNumber.
                    int.TryParse(cells[inputC_position].ItemValue, out sirenTime);
                    if (sirenTime > 99 || sirenTime < 0 || !ValidationHelpers.IsNumber(cells[inputC_position].ItemValue))
                    {
                        sb.AppendLine("O tempo de sirene deve ser numérico, maior que 0 e menor que 100!");
                    }

                    // output Validate
                    if (!ValidationHelpers.IsValidOneByte(cells[outputPosition].ItemValue))
                    {
                        sb.AppendLine("O tempo de saída deve ser numérico e menor ou igual a 255!");
                    }
                }
            }
            else {
                // getout stays true until the OutputTime item is reached. Items before it must be
                // 1–99; that item and all after it must be 0–255. For example, in [entry,
                // OutputTime, x], entry gets 1–99 and the other two get 0–255.
                bool getout = true;
                // get cellsvms, remove gaps and verify 
                var readyCells = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // Gap cells carry a null model and are removed so the loop sees only real items.
                while (readyCells.Contains(null)) {
                    readyCells.Remove(null);
                }

                foreach (var c in readyCells)
                {
                    if (c.Key == ItemKeys.OutputTime)
                    {
                        getout = false;
                    }
                    int value = 0; 
                    // value stays 0 when parsing fails, and IsNumber rejects the text case.
                    int.TryParse(c.Value, out value);

                    if (getout)
                    {
                        if (!ValidationHelpers.IsNumber(c.Value) || value < 1 || value > 99)
                            sb.AppendLine("O "+ c.Name + " deve ser numérico e estar entre 1 e 99!");
                    }
                    else {
                        if (!ValidationHelpers.IsNumber(c.Value) || value < 0 || value > 255)
                            sb.AppendLine("O " + c.Name + " deve ser numérico e estar entre 0 e 255!");
                    }
                    
                }
            }

            if (sb.Length > 0)
            {
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                valid = true;
            }


            return valid;
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            var items = await LoadData();

            foreach (var item in items)
            {
                // ANM 24 NET gets no gaps. Other models get a gap before OutputTime and
                // InputDTime, and before PartitionTime1 unless the model is AMT 8000.
                if (firmware[0].Value != "ANM 24 NET") {
                    
                    if ((item.Key == ItemKeys.PartitionTime1 && firmware[0].Value != "AMT 8000") || item.Key == ItemKeys.OutputTime || item.Key == ItemKeys.InputDTime)
                    {
                        cells.Add(new CellViewModel(null) { CellIsGap = true });
                    }
                }

                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = item.Name,
                    ItemCommand = new MvxCommand<CellViewModel>(cell =>
                    {
                        // A tap sets the cell's value to item.Value, read at tap time from the
                        // item captured in this loop, rather than toggling it.
                        cell.ItemValue = item.Value;
                    })
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.Timing.Items;

        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public async override Task ExecuteResetChangesCommand()
        {
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        public async override Task ExecuteSaveChangesCommand()
        {
            // Validate
            if (Validate() && !IsBusy)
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
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // Removes one null per pass until none remain, so the gap cells never reach the
                // wrapper.
                while (items.Contains(null))
                {
                    var aux = items.Find(x => x == null);
                    items.Remove(aux);
                }

                // The whole timing list is replaced before UpdateAsync, then the cells are rebuilt
                // from a new read.
                _generalService.GeneralWrapper.Timing.Items = items;
                await _generalService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception e)
            {
                Mvx.Trace(e.Message);
                // Errors are logged and shown to the user for five seconds.
                UserDialogs.Instance.ShowError(e.Message, 5000);
            }
        }
    }
}
