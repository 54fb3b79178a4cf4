/*
 * Edits the general communication settings of the connected central as a list of cells. Init
 * starts the periodic tasks, then reads the firmware list, then builds cells from the
 * communication service's General items. The model name in firmware[0].Value decides which cells
 * are shown, which rules Validate applies, and what UpdateData adds back. On save, the edited
 * items replace the service's General list, UpdateAsync sends them, and the cells are rebuilt from
 * a fresh read. The firmware and cells fields must be filled by Init and LoadCellVMs before
 * Validate or UpdateData run.
 */
using Amt2k.Core.Services;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Amt2k.Protocol.Models;
using System.Threading.Tasks;
using System;
using System.Text;

namespace Amt2k.Core.ViewModels
{
    public class CommunicationGeneralViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        /// <summary>
        /// Cells from the last LoadCellVMs call, kept so Validate can read values by position.
        /// Positions follow the service order after firmware filtering, so adding or hiding an item
        /// shifts which setting each index checks.
        /// </summary>
        List<CellViewModel> cells;
        /// <summary>
        /// Only element 0 is read. It stays null until ReadFirmware completes in Init.
        /// </summary>
        List<Item> firmware;

        #endregion

        #region Constructor

        public CommunicationGeneralViewModel(ICommunicationService communicationService, ICentralService centralService, IOnlineService onlineService)
        {
            _centralService = centralService;

            //Dependency Injection
            _communicationService = communicationService;
            _onlineService = onlineService;

            Title = "Configurações gerais";

            ShowBottomBar = true;
        }

        /// <summary>
        /// The firmware is awaited before ReloadData because LoadCellVMs reads firmware[0]. Being
        /// async void, callers cannot await its completion.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            var firmwareWrapper = await _onlineService.ReadFirmware();

            firmware = firmwareWrapper.FirmwareList;

            await ReloadData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the communication.
        /// </summary>
        /// <returns>The communication.</returns>

        public override async Task Refresh()
        {
            // IsBusy is shared with the save path: while it is true, periodic refreshes do
            // nothing. Refresh returns once the lambda is posted, so IsBusy stays true until the
            // lambda clears it.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // The try covers only the posting of this lambda. The awaits inside run on the
                    // main thread after Refresh has returned.
                    Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                            IsBusy = false;
                            return;
                        }

                        // Reached only when RefreshAsync reports false. The loading dialog is
                        // hidden here only if ConnectAsync reports success.
                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace("... Connection Lost");
                        if (await _centralService.ConnectAsync())
                        {
                            UserDialogs.Instance.HideLoading();
                            IsBusy = false;
                            return;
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

        /// <summary>
        /// Collects every failing rule rather than stopping at the first, shows them all in one
        /// error dialog, and returns true only when no message was added.
        /// </summary>
        private bool Validate()
        {
            var valid = false;
            var message = new StringBuilder();

            // The cell 0 limit depends on the model. AMT 2018 E/EG uses IsValid0at2 and AMT 8000
            // uses IsValid0at6. Other models, except AMT 1016 NET, use IsValid0at5. AMT 1016 NET
            // has no check on cell 0.
            if (firmware[0].Value == "AMT 2018 E/EG")
            {
                if (!ValidationHelpers.IsValid0at2(cells[0].ItemValue))
                {
                    message.AppendLine("A amplitude do sinal DTMF deve ser no máximo 2!");
                }
            }

            if (firmware[0].Value != "AMT 8000" && firmware[0].Value != "AMT 1016 NET" && firmware[0].Value != "AMT 2018 E/EG")
            {
                if (!ValidationHelpers.IsValid0at5(cells[0].ItemValue))
                    message.AppendLine("A amplitude do sinal DTMF deve ser no máximo 5!");
            }

            if (firmware[0].Value == "AMT 8000")
            {
                if (!ValidationHelpers.IsValid0at6(cells[0].ItemValue))
                    message.AppendLine("A amplitude do sinal DTMF deve ser no máximo 6!");
            }

            // Only the length is checked: "3" passes, while "10" or "" fails. AMT 1016 NET skips
            // this rule.
            if (cells[1].ItemValue.Length != 1 && firmware[0].Value != "AMT 1016 NET")
            {
                message.AppendLine("O números de tentativas de discagem deve ser maior ou igual a 0 e menor ou igual 9!");
            }

            // The same 1 to 99 rule lands on a different index per model because each model shows
            // a different set of cells. It checks index 6 for most models, index 4 on AMT 1016
            // NET, and index 5 on AMT 8000, where the message names telephone line failure.
            if (firmware[0].Value != "AMT 8000" && firmware[0].Value != "AMT 1016 NET")
            {
                if (!ValidationHelpers.IsValid1at99(cells[6].ItemValue))
                    message.AppendLine("O tempo para reportar falha AC deve ser maior ou igual a 1 e menor ou igual a 99!");
            }

            if (firmware[0].Value == "AMT 1016 NET")
            {
                if (!ValidationHelpers.IsValid1at99(cells[4].ItemValue))
                    message.AppendLine("O tempo para reportar falha AC deve ser maior ou igual a 1 e menor ou igual a 99!");
            }

            if (firmware[0].Value == "AMT 8000")
            {
                if (!ValidationHelpers.IsValid1at99(cells[5].ItemValue))
                    message.AppendLine("O tempo para reportar falha de linha telefônica deve ser maior ou igual a 1 e menor ou igual a 99!");
            }

            if (message.Length > 0)
            {
                UserDialogs.Instance.ShowError(message.ToString(), 5000);
            }
            else
            {
                valid = true;
            }
            return valid;
        }

        /// <summary>
        /// Rebuilds the cells field from a fresh read, keeping service order. The combo command
        /// flips the string: "true" becomes "false", and any other value, including "", becomes
        /// "true".
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            foreach (var item in await LoadData())
            {
                if (item.TargetType == ItemType.Combo)
                {
                    // On AMT 8000 the DLS test timing combo is left out here. UpdateData appends
                    // it on save.
                    if (firmware[0].Value == "AMT 8000")
                    {
                        //Remove apenas o combo de Modalidade de tempo para envio de teste via DLS
                        if (item.Key != ItemKeys.TIMEOUT_ENVIO_TESTE_DLS_COMBO)
                        {
                            cells.Add(new CellViewModel(item)
                            {
                                CellDisplayText = item.Name,
                                ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                                                                                                  {
                                                                                                      cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                                                                                                  })
                            });
                        }
                    }
                    else
                    {
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                                                                                              {
                                                                                                  cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                                                                                              })
                        });

                    }
                }
                else
                {
                    // For AMT 2016 E3G, every non-combo item except TELEFONIA_CID is turned into a
                    // checkbox before its cell is made.
                    if (firmware[0].Value == "AMT 2016 E3G" && item.Key != ItemKeys.TELEFONIA_CID)
                    {
                        item.TargetType = ItemType.CheckBox;
                    }

                    // AMT 1016 NET hides ANT_ANTIGA and FALHA_BATERIA. Other models show every
                    // non-combo item.
                    if (firmware[0].Value == "AMT 1016 NET")
                    {
                        if (item.Key != ItemKeys.ANT_ANTIGA && item.Key != ItemKeys.FALHA_BATERIA)
                        {
                            cells.Add(new CellViewModel(item)
                            {
                                CellDisplayText = item.Name,
                            });
                        }
                    }
                    else
                    {
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                        });
                    }
                }
            }
            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // Every load re-reads first, so reload and reset show stored values, not unsaved
            // edits.
            await _communicationService.ReadAsync();

            return _communicationService.CommunicationWrapper.General;
        }

        /// <summary>
        /// Reloads the data.
        /// </summary>
        /// <returns>The data.</returns>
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
            // Validate runs before the busy check, so its dialog can appear even while IsBusy is
            // set.
            if (Validate() && IsBusy == false)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                await UpdateData();

                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Takes each cell's CurrentItemModel in display order and replaces the whole General list.
        /// Errors are only traced and not rethrown, so the caller still hides the loading dialog.
        /// </summary>
        private async Task UpdateData()
        {
            try
            {
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // Adiciona a lógica de Modalidade de tempo para envio de teste via DLS
                if (firmware[0].Value == "AMT 8000")
                {
                    // Appended at the end of the list with the value "False", whatever the central
                    // held before.
                    items.Add(new Item(ItemKeys.TIMEOUT_ENVIO_TESTE_DLS_COMBO, "False", ItemType.Combo));
                }

                _communicationService.CommunicationWrapper.General = items;

                await _communicationService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
            }
        }
        #endregion
    }
}
