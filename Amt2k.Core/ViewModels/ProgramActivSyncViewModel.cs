/*
 * Edits the single sync interval value of the programmed activation. Init starts the periodic
 * refresh and builds one cell from the service's SyncInterval Item. Save checks that the value
 * fits in one byte (0 to 255), then stores the cell's model back as SyncInterval, writes it and
 * reloads. Refresh and save share IsBusy, so they exclude each other. Unlike the other edit
 * screens, a failed write is only traced and no error dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;

using Amt2k.Core.Services;
using Amt2k.Core.Helpers;

using Amt2k.Protocol.Models;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class ProgramActivSyncViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly IProgrammedActivationService _progActivationService;
        private readonly ICentralService _centralService;
        /// <summary>
        /// List built by the last LoadCellVMs; Validate reads its first and only cell.
        /// </summary>
        private List<CellViewModel> cells;

        #endregion

        public ProgramActivSyncViewModel(
            IProgrammedActivationService progActivationService,
            ICentralService centralService)
        {
            _progActivationService = progActivationService;
            _centralService = centralService;
            Title = "Sincronismo";
            ShowBottomBar = true;
        }

        #region MvxViewModel Life Cycle

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            await ReloadData();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The refresh runs on the main thread, and IsBusy is cleared only after it
                    // ends.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                            Mvx.Trace("... Menu Refreshed");
                        else
                        {
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");

                            // The loading dialog is hidden only if the reconnect succeeds.
                            if (await _centralService.ConnectAsync())
                                UserDialogs.Instance.HideLoading();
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

        #endregion

        #region Private Methods

        private bool Validate()
        {
            bool isValid = false;
            StringBuilder builder = new StringBuilder();

            // The value must parse as a one-byte number, so "255" passes while "256" or text
            // fails.
            if (!ValidationHelpers.IsValidOneByte(cells[0].ItemValue))
                builder.AppendLine("O números de horas deve estar entre 0 e 255!");

            if (builder.Length > 0)
            {
                UserDialogs.Instance.ShowError(builder.ToString(), 5000);
            }
            else { isValid = true; }

            return isValid;
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();
            var x = await LoadData();
            
            // Only one cell exists, so cells[0] in Validate and FirstOrDefault in UpdateData both
            // refer to it.
            cells.Add(new CellViewModel(x)
            {
                CellDisplayText = x.Name
            });

            return cells.ToObservableCollection();
        }

        private async Task<Item> LoadData()
        {
            await _progActivationService.ReadAsync();
            return _progActivationService.Wrapper.SyncInterval;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        // Sobrepondo o método para implementar o funcionamento do componente
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validation runs before the busy check, so an invalid value shows its error even
            // during a refresh.
            if (Validate())
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    // UpdateData catches its own errors, so the dialog is always hidden and IsBusy
                    // is reset.
                    UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                    await UpdateData();
                    UserDialogs.Instance.HideLoading();

                    IsBusy = false;
                }
            }
        }

        private async Task UpdateData()
        {
            try
            {
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                // The first cell's model becomes the stored SyncInterval. The write follows, and
                // then a reload rebuilds the cell from the device.
                _progActivationService.Wrapper.SyncInterval = items.FirstOrDefault();
                await _progActivationService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                // Errors here are only traced; no dialog is shown to the user.
                Mvx.Trace(ex.Message);
            }
        }
    }
}
