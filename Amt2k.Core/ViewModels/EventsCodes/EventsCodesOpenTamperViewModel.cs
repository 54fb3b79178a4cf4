/*
 * Edits the TamperOrShortCircuitOpening event codes held by the event-codes service, using the
 * same cycle as the other event-code screens: load, validate, write back to the wrapper,
 * UpdateAsync, reload. The rule for a valid code depends on firmware. Init reads the firmware list
 * from the online service before the first load. Validate compares the first entry's Value with
 * "AMT 8000" to choose between IsValidEventCode and IsValidEventCode3Digits. IsBusy gates both
 * Refresh and saving.
 */
using Acr.UserDialogs;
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
    public class EventsCodesOpenTamperViewModel : BaseCellViewModel
    {
        readonly IEventCodesService _eventCodesService;
        readonly ICentralService _centralService;
        readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled in Init from ReadFirmware; Validate reads its first element, so the list must be
        /// set and non-empty before a save is validated.
        /// </summary>
        List<Item> firmware;

        String _openTamperText = WordsAndPhrases.OpenTamperViewTitle;

        public EventsCodesOpenTamperViewModel(IEventCodesService eventCodesService, ICentralService centralService, IOnlineService onlineService)
        {
            ShowBottomBar = true;
            Title = "Abertura tamper/curto zona";

            _eventCodesService = eventCodesService;
            _centralService = centralService;
            _onlineService = onlineService;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            // Firmware is fetched before ReloadData, so by the time the first load finishes, the
            // list Validate depends on is already in place.
            var onlineService = await _onlineService.ReadFirmware();
            firmware = onlineService.FirmwareList;
            await ReloadData();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // IsBusy is cleared only inside the posted lambda, so it spans the main-thread
                    // refresh and reconnect, not just this call.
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
                            // On the reconnect path, the overlay stays shown unless ConnectAsync
                            // returns true.
                            UserDialogs.Instance.ShowLoading(WordsAndPhrases.ReconnectingMessage);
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

        async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var items = await LoadData();
            foreach (var item in items)
            {
                // The display text is "Name Id"; for example, Name "Zona" and Id 5 give "Zona 5",
                // and the error messages in Validate reuse this text.
                cells.Add(new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", item.Name, item.Id) });
            }
            return cells.ToObservableCollection();
        }

        async Task<List<Item>> LoadData()
        {
            await _eventCodesService.ReadAsync();
            // ReadAsync is awaited first so the wrapper's list reflects the latest read.
            return _eventCodesService.Wrapper.TamperOrShortCircuitOpening;
        }

        bool Validate()
        {
            var isValid = false;
            var cl_errors = new StringBuilder();

            foreach (var cell in CellsVMs)
            {
                // The firmware check is repeated for each cell. When the first entry is "AMT
                // 8000", IsValidEventCode3Digits applies; for any other value, the general
                // IsValidEventCode rule applies.
                if (firmware[0].Value != "AMT 8000")
                {
                    if (!Helpers.ValidationHelpers.IsValidEventCode(cell.ItemValue))
                    {
                        cl_errors.AppendLine(string.Format("Código de evento deve ser em Hexadecimal no " + cell.CellDisplayText));
                    }
                }
                else
                {
                    if (!Helpers.ValidationHelpers.IsValidEventCode3Digits(cell.ItemValue))
                    {
                        cl_errors.AppendLine(string.Format("Código de evento deve ser um valor de 0 a 9 e de B a F no " + cell.CellDisplayText));
                    }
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
            // Returns true only when no cell added an error line, which includes the case of an
            // empty CellsVMs.
            return isValid;
        }

        async Task ReloadData()
        {

            CellsVMs = await LoadCellVMs();
        }

        public async override Task ExecuteResetChangesCommand()
        {
            // Re-reads the service before the base reset, so any unsaved edits in the cells are
            // dropped.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }


        public async override Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the IsBusy test, so errors can appear even while another
            // operation holds IsBusy.
            if (Validate() && !IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }

        }

        async Task UpdateData()
        {
            try
            {
                // Cell models replace the wrapper list before UpdateAsync; the reload then
                // rebuilds the cells from what the service reads back.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _eventCodesService.Wrapper.TamperOrShortCircuitOpening = items;

                await _eventCodesService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception e)
            {
                // Exceptions are only traced, which lets ExecuteSaveChangesCommand still hide the
                // overlay and clear IsBusy.
                Cirrious.CrossCore.Mvx.Trace(e.Message);
            }

        }
    }
}
