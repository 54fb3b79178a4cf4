/*
 * Lets the user edit the list of SMS phone numbers kept in the GPRS service's
 * Wrapper.SmsPhoneNumbers. Init starts the inherited periodic commands and loads the numbers from
 * a fresh ReadAsync. Each number becomes a cell labelled with the item's Name plus its 1-based
 * position. Saving first checks every cell with ValidationHelpers.IsValidTelephone, then writes
 * the item models back, calls UpdateAsync and reloads. IsBusy keeps refresh and save from running
 * together.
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
    public class GprsTelephoneViewModel : BaseCellViewModel
    {
        private readonly IGprsService _gprService;
        private readonly ICentralService _centralService;

        /// <summary>
        /// Cells from the latest load, kept so Validate can walk them; it is null until the first
        /// LoadCellVMs call.
        /// </summary>
        private List<CellViewModel> cells;

        //*****************
        //*  Constructor  *
        //*****************
        public GprsTelephoneViewModel(IGprsService gprService, ICentralService centralService)
        {
            this.Title = "Telefone(s) para SMS";

            ShowBottomBar = true;

            _gprService = gprService;
            _centralService = centralService;
        }

        //**********
        //*  Init  *
        //**********
        public async void Init()
        {
            // Set before the periodic commands start.
            TimePeriodicTask = 10;

            this.StartPeriodicTaskCommand.Execute(null);

            StartPeriodicRefreshCommand.Execute(null);

            // Init is async void, so this load finishes after Init has returned.
            await this.ReloadData();
        }

        public override async Task Refresh()
        {
            // The refresh is skipped while IsBusy is set.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // IsBusy is only cleared at the end of the queued main-thread lambda, after
                    // the refresh or reconnect completes.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        var result = await _centralService.RefreshAsync();

                        if (result)
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // On a failed refresh a reconnect dialog appears and ConnectAsync is
                            // tried once. The dialog closes only if it returns true.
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

        /// <summary>
        /// Checks every cell rather than fixed positions, so it works for any list length. It
        /// returns true only when all values pass, and unlike the SIM validators it does not change
        /// any value.
        /// </summary>
        private bool Validate()
        {
            bool isValidated = false;
            StringBuilder sb = new StringBuilder();
            // 1-based counter that matches the numbering used in the cell labels built by
            // LoadCellVMs.
            int i = 1;

            foreach (var cell in cells)
            {
                if (!ValidationHelpers.IsValidTelephone(cell.ItemValue))
                {
                    // Each failing cell adds its own line. If the second and third numbers fail,
                    // the dialog lists messages for 2 and 3.
                    sb.AppendLine(string.Format("O número {0:D} deve conter somente números com no máximo 20 dígitos!", i));
                }

                i++;
            }

            if (sb.Length > 0)
            {
                // All failures are shown together in one dialog for 5000 ms.
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                isValidated = true;
            }

            return isValidated;
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            var items = await LoadData();

            // Positions start at 1, so with three items named "Telefone" the labels read "Telefone
            // 1", "Telefone 2", "Telefone 3".
            int i = 1;
            foreach (var item in items)
            {
                // These cells get no ItemCommand; values are edited directly.
                cells.Add(
                    new CellViewModel(item)
                    {
                        CellDisplayText = string.Format("{0} {1:D}", item.Name, i),
                    });

                i++;
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // Wrapper.SmsPhoneNumbers is returned only after ReadAsync has completed.
            await _gprService
                .ReadAsync();

            return _gprService.Wrapper.SmsPhoneNumbers;
        }

        private async Task ReloadData()
        {
            this.CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // Discards edits by reloading before the base reset runs.
            await this.ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validate runs first and shows its own errors; the save proceeds only if it passes
            // and IsBusy is clear.
            if (Validate() && !IsBusy)
            {
                IsBusy = true;

                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                // UpdateData catches its own errors, so HideLoading and the IsBusy reset are
                // reached on failure.
                await UpdateData();

                UserDialogs.Instance.HideLoading();

                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                // Item models in display order replace Wrapper.SmsPhoneNumbers, UpdateAsync is
                // called, and the cells are rebuilt.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _gprService.Wrapper.SmsPhoneNumbers = items;

                await _gprService.UpdateAsync();

                await this.ReloadData();
            }
            catch (Exception ex)
            {
                // Errors are traced and shown for 5000 ms instead of propagating.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
