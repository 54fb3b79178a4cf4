/*
 * Edits the PGM passwords held by the password service, showing one cell per entry labelled with
 * its Id. Loading reads the service, builds the cells and also keeps them in the cells field,
 * which Validate walks. Saving accepts each value that is empty or passes IsValidFourDigits,
 * writes the cell models back to PgmsPasswords, calls UpdateAsync and reloads. Save failures are
 * both traced and shown to the user. IsBusy gates Refresh and saving.
 */
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
    public class PasswordPgmViewModel : BaseCellViewModel
    {
        readonly IPasswordService _passwordService;
        readonly ICentralService _centralService;
        /// <summary>
        /// Set by each LoadCellVMs run; Validate iterates this list rather than CellsVMs, so it is
        /// null until the first load completes.
        /// </summary>
        List<CellViewModel> cells;
        string _title = "Pgm's";

        public PasswordPgmViewModel(IPasswordService passwordService, ICentralService centralService)
        {
            _passwordService = passwordService;
            _centralService = centralService;
            Title = _title;
            ShowBottomBar = true;
        }

        public async void Init()
        {
            // The periodic commands start before the first load is awaited.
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
                    // IsBusy is cleared only at the end of the posted lambda, after the refresh or
                    // reconnect completes.
                    IsBusy = true;
                    var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();

                    dispatcher.RequestMainThreadAction(async () =>
                        {
                            // this method will be executed on the main UI thread
                            if (await _centralService.RefreshAsync())
                            {
                                Mvx.Trace("... Menu Refreshed");
                            }
                            else
                            {
                                // The reconnect overlay is hidden only when ConnectAsync returns
                                // true.
                                Acr.UserDialogs.UserDialogs.Instance.ShowLoading(WordsAndPhrases.ReconnectingMessage);
                                Mvx.Trace("... Connection Lost");
                                if (await _centralService.ConnectAsync())
                                {
                                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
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

        bool Validate()
        {
            var cl_errors = new StringBuilder();
            var isValid = false;

            foreach (var cell in cells)
            {
                // An empty value is accepted whatever IsValidFourDigits returns. Any other value
                // must pass that check, or a line naming the PGM Id is added; for example, ""
                // passes, while a non-empty value the helper rejects adds one line.
                if (!ValidationHelpers.IsValidFourDigits(cell.ItemValue) && cell.ItemValue != string.Empty)
                {
                    cl_errors.AppendLine("A senha da PGM " + cell.ItemId + " deve conter 4 dígitos(números)!");
                }
            }

            if (cl_errors.Length > 0)
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowError(cl_errors.ToString());
            }
            else
            {
                isValid = true;
            }
            return isValid;
        }

        async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            // Replacing the field here means Validate always sees the cells from the most recent
            // load.
            cells = new List<CellViewModel>();
            var products = await LoadData();
            foreach (var product in products)
            {
                // The PGM's Id alone is the label.
                cells.Add(new CellViewModel(product) { CellDisplayText = product.Id });
            }
            return cells.ToObservableCollection();
        }

        async Task<List<Item>> LoadData()
        {
            await _passwordService.ReadAsync();
            // ReadAsync fills PasswordWrapper before PgmsPasswords is read from it.
            return _passwordService.PasswordWrapper.PgmsPasswords;

        }

        async Task ReloadData()
        {

            CellsVMs = await LoadCellVMs();
        }


        public async override Task ExecuteResetChangesCommand()
        {
            // Reloads from the service, dropping unsaved edits, before the base reset.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }


        public async override Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the IsBusy test, so its errors can appear even when the save is
            // then skipped.
            if (Validate() && !IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                // UpdateData handles its own exceptions, so the overlay is always hidden here.
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }

        }

        async Task UpdateData()
        {
            try
            {
                // The edited models replace PgmsPasswords before UpdateAsync, and the reload shows
                // what the service reads back.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _passwordService.PasswordWrapper.PgmsPasswords = items;

                await _passwordService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception e)
            {
                Cirrious.CrossCore.Mvx.Trace(e.Message);
                // Unlike the event-code screens, a failed save is also reported in an error dialog
                // with a 5000 ms timeout; the unsaved edits stay in CellsVMs.
                UserDialogs.Instance.ShowError(e.Message, 5000);
            }

        }
    }
}
