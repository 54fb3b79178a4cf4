/*
 * Lets the user edit the zone-trigger event codes, kept in the ZoneWarning list, and save them
 * through the event codes service. Init reads the firmware list through the online service and
 * then loads one cell per item. Validate checks every cell with one of two event-code checks,
 * chosen from the first firmware entry. Saving writes the cells' current models back into
 * ZoneWarning, sends them with UpdateAsync and reloads. A periodic Refresh checks or restores the
 * central connection and shares IsBusy with saving.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.ViewModels;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;
using System.Text;
using Cirrious.CrossCore;
using System.Threading.Tasks;
using System.Collections.Generic;
using Amt2k.Protocol.Models;
using System.Linq;
using Amt2k.Core.Services;
using System.Collections.ObjectModel;
using Amt2k.Core.Helpers;

namespace Amt2k.Core.ViewModels
{
    public class EventsCodesTriggeredViewModel : BaseCellViewModel
    {
        readonly IEventCodesService _eventCodesService;
        readonly ICentralService _centralService;
        readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled once in Init and read by Validate at index 0, so Init must have completed and the
        /// list must hold at least one item before a save is validated.
        /// </summary>
        List<Item> firmware;

        public EventsCodesTriggeredViewModel
        (
            IEventCodesService eventCodesService,
            ICentralService centralService,
            IOnlineService onlineService
        )
        {
            Title = "Disparo zona";

            ShowBottomBar = true;
            _eventCodesService = eventCodesService;
            _centralService = centralService;
            _onlineService = onlineService;
        }

        /// <summary>
        /// Async void, so callers cannot await it. Periodic commands start first, then the firmware
        /// is read, and the cells load only after that read returns.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            var readfirmware = await _onlineService.ReadFirmware();
            firmware = readfirmware.FirmwareList;
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // IsBusy is cleared only inside the posted main-thread action, so overlapping calls
            // return at once until it ends. The catch covers only the posting.
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // Shown after a failed refresh and hidden only when ConnectAsync
                            // returns true.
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
            catch (Exception ex)
            {
                Mvx.Error(ex.Message);
            }
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            foreach (var item in await LoadData())
            {
                // Id is a string, so D has no effect: Id "07" gives "<Name> 07".
                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = string.Format(
                        "{0} {1:D}", item.Name, item.Id)
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _eventCodesService.ReadAsync();

            // Wrapper is read after ReadAsync completes, so ZoneWarning comes from this read.
            return _eventCodesService.Wrapper.ZoneWarning;
        }

        bool Validate()
        {
            var result = false;
            var validationMessages = new StringBuilder();

            foreach (var cell in CellsVMs)
            {
                // The comparison does not involve the cell, so every cell in a pass takes the same
                // branch. IsValidEventCode applies unless the first firmware Value equals the
                // fixed model string, and IsValidEventCode3Digits applies when it does. Messages
                // name cells by display text.
                if (firmware[0].Value != "AMT 8000")
                {
                    if (!ValidationHelpers.IsValidEventCode(cell.ItemValue))
                        validationMessages.AppendLine($"Código de evento deve ser em Hexadecimal no {cell.CellDisplayText}");
                }
                else
                {
                    if (!ValidationHelpers.IsValidEventCode3Digits(cell.ItemValue))
                        validationMessages.AppendLine($"Código de evento deve ser um valor de 0 a 9 e de B a F no {cell.CellDisplayText}");
                }
            }

            // All failures are shown together in one error dialog and the method returns false.
            // With no cells it returns true.
            if (validationMessages.Length > 0)
            {
                UserDialogs.Instance.ShowError(validationMessages.ToString(), 5000);
            }
            else
            {
                result = true;
            }

            return result;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // A fresh read rebuilds the cells, so unsaved edits are gone before the base reset
            // runs.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validation comes before the busy check, so errors can show while a refresh holds
            // IsBusy. Nothing is saved unless validation passes and the view model is not busy.
            if (Validate())
            {
                if (IsBusy == true) return;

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
                // The edited models replace the whole ZoneWarning list before UpdateAsync sends
                // it. Exceptions are only traced, so the caller always hides the loading dialog
                // and clears IsBusy.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                _eventCodesService.Wrapper.ZoneWarning = items;
                await _eventCodesService.UpdateAsync();
                // Reloading after the update rebuilds the cells from what the service reads back.
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
            }
        }
    }
}
