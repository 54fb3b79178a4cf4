/*
 * Lets the user view and edit the wireless panic messages held by the alarm central, through a
 * messages service. Init starts the periodic task and refresh loop, reads the firmware list from
 * the online service, then loads the messages and wraps each one in a CellViewModel labelled by
 * its position. Refresh runs on the main thread and asks the central to refresh, reconnecting when
 * that fails. Saving first normalizes and checks every non-empty entry. It then writes the cell
 * models back into the service's shared wrapper, sends them to the central and reloads from it, so
 * the screen shows what was stored.
 */
using System;
using Cirrious.CrossCore;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using System.Linq;
using Acr.UserDialogs;
using System.Text;
using System.Collections.ObjectModel;
using Amt2k.Core.Services;
using Cirrious.CrossCore.Core;

namespace Amt2k.Core.ViewModels
{
    public class MessagesPanicMessagesViewModel : BaseCellViewModel
    {
        readonly IMessagesService _messagesService;
        readonly ICentralService _centralService;
        readonly IOnlineService _onlineService;
        List<Item> firmware;

        public MessagesPanicMessagesViewModel(IMessagesService messagesService, ICentralService centralService, IOnlineService onlineService)
            : base()
        {
            Title = "Mensagens de pânico sem fio";
            ShowBottomBar = true;
            _messagesService = messagesService;
            _centralService = centralService;
            _onlineService = onlineService;
        }

        /// <summary>
        /// Because this is async void, callers can't await it, and exceptions thrown after the
        /// first await don't reach them. The periodic commands start before the cells are loaded.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            // The firmware list is read before ReloadData, so it is already set when the cells are
            // built.
            this.firmware = (await this._onlineService.ReadFirmware()).FirmwareList;
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // IsBusy is also checked by saving. A refresh is skipped while a save or an earlier
            // refresh is still running.
            if (!this.IsBusy)
            {
                try
                {
                    this.IsBusy = true;
                    // RequestMainThreadAction returns without waiting for the lambda. IsBusy is
                    // therefore cleared only inside the lambda, after the refresh or reconnect has
                    // finished.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await this._centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // A false result from RefreshAsync is treated as a lost connection.
                            // The loading dialog is hidden only when ConnectAsync returns true.
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");
                            var result = await this._centralService.ConnectAsync();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        this.IsBusy = false;
                        return;
                    });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds one cell per message, in the order the service returns them. Labels count from 1,
        /// and the prefix already ends in a space, so the third message is labelled "Código  3"
        /// with two spaces.
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var list = await this.LoadData();

            var i = 1;
            var firstTime = true;
            foreach (var item in list)
            {
                if (firstTime)
                {
                    cells.Add(new CellViewModel(item) { CellDisplayText = String.Format("{0} {1:D}", "Código ", i) });
                }

                i++;
            }
            return ObservableCollection.ToObservableCollection<CellViewModel>(cells);
        }

        /// <summary>
        /// ReadAsync fetches fresh data from the central before the panic list is taken from the
        /// shared wrapper, so each load reflects the central and not local edits.
        /// </summary>
        async Task<List<Item>> LoadData()
        {
            await _messagesService.ReadAsync();
            return _messagesService.Wrapper.WifiPannicMessages;
        }

        /// <summary>
        /// Checks and normalizes the edited values in place. Cells whose value is empty are skipped
        /// entirely.
        /// </summary>
        bool Validate()
        {
            bool validated = false;
            StringBuilder sb = new StringBuilder();

            // The two arrays are paired by index and have 27 entries each, so each lowercase
            // accented letter maps to its plain letter: 'ç' at index 6 becomes 'c'. Uppercase
            // accented letters are left unchanged.
            var normalChars = new[] { 'a', 'a', 'a', 'a', 'a', 'a', 'c', 'e', 'e', 'e', 'e', 'i', 'i', 'i', 'i', 'n', 'o', 'o', 'o', 'o', 'o', 'u', 'u', 'u', 'u', 'y', 'y' };
            var specialChars = new[] { 'à', 'á', 'â', 'ã', 'ä', 'å', 'ç', 'é', 'è', 'ê', 'ë', 'ì', 'í', 'î', 'ï', 'ñ', 'ò', 'ó', 'ô', 'ö', 'õ', 'ù', 'ú', 'û', 'ü', 'ý', 'ÿ' };
            foreach (var cell in CellsVMs.Where(cell => cell.ItemValue != "" ))
            {
                // A value longer than 14 characters adds a line to the error text and the loop
                // goes on, so every such cell is reported at once.
                if (cell.ItemValue.Length > 14)
                {
                    sb.AppendLine("O " + cell.CellDisplayText + " deve conter 14 dígitos!");
                }


                // Replacement also runs for values that failed the length check, and it writes
                // back into the cell. "Ação" therefore becomes "Acao" whether or not the save goes
                // ahead.
                for (int i = 0; i < specialChars.Length; i++) 
                {
                    cell.ItemValue = cell.ItemValue.Replace(specialChars [i], normalChars [i]);
                }
            }

            // All collected errors are shown in one dialog for 5000 ms, and any error stops the
            // whole save.
            if (sb.Length > 0)
            {
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                validated = true;
            }
            return validated;
        }

        async Task ReloadData()
        {
            this.CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Discards local edits by reading again from the central, then lets the base class do its
        /// own reset.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the busy check, so values are normalized even when the save is
            // then skipped because IsBusy is set.
            if (Validate())
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                    await UpdateData();
                    UserDialogs.Instance.HideLoading();
                    IsBusy = false;
                }
            }
        }

        async Task UpdateData()
        {
            try
            {
                // Each cell's current model is copied back in display order, and the result
                // replaces the wrapper's panic list that UpdateAsync sends.
                var list = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                _messagesService.Wrapper.WifiPannicMessages = list;
                // The central's error list is cleared first, so only errors from this UpdateAsync
                // are reported. Only the first error is shown.
                _centralService.Errors().Clear();
                await _messagesService.UpdateAsync();
                if (_centralService.Errors().Count > 0)
                {
                    UserDialogs.Instance.ShowError(_centralService.Errors()[0], 5000);
                }

                // Reloading after the write replaces the cells with what the central now holds.
                await this.ReloadData();
            }
            catch (Exception ex)
            {
                // Failures are only traced, so the caller still hides the loading dialog and
                // clears IsBusy.
                Mvx.Trace(ex.Message);
            }
        }
    }
}
