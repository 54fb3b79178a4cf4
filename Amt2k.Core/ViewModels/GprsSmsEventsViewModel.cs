/*
 * Lets the user turn on or off the SMS event flags stored in the GPRS service's Wrapper.SmsEvents
 * list. Init starts the inherited periodic commands and loads the cells from a fresh ReadAsync.
 * Every item becomes a cell whose command flips its value between "true" and "false". Saving has
 * no validation: the cells' item models are written back to the wrapper, UpdateAsync is called and
 * the list is rebuilt. IsBusy is shared with Refresh so a save and a refresh do not overlap.
 */
using System;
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
    public class GprsSmsEventsViewModel : BaseCellViewModel
    {
        private readonly IGprsService _gprService;
        private readonly ICentralService _centralService;

        //*****************
        //*  Constructor  *
        //*****************
        public GprsSmsEventsViewModel(IGprsService gprService, ICentralService centralService)
        {
            this.Title = "Eventos SMS habilitados";

            ShowBottomBar = true;

            _gprService = gprService;
            _centralService = centralService;
        }

        //**********
        //*  Init  *
        //**********
        public async void Init()
        {
            // Assigned before the periodic commands are started.
            TimePeriodicTask = 10;

            this.StartPeriodicTaskCommand.Execute(null);

            StartPeriodicRefreshCommand.Execute(null);

            // As Init is async void, this load finishes after the method has returned.
            await this.ReloadData();
        }

        public override async Task Refresh()
        {
            // A refresh is skipped entirely while IsBusy is set.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // IsBusy is cleared only when the queued main-thread lambda ends, after
                    // RefreshAsync and any reconnect attempt.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        var result = await _centralService.RefreshAsync();

                        if (result)
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // A false RefreshAsync result leads to a reconnect dialog and a single
                            // ConnectAsync call. The dialog is hidden only if that call returns
                            // true.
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
            var cells = new List<CellViewModel>();

            var items = await LoadData();

            foreach (var item in items)
            {
                // Unlike the SIM card screens, every item here gets the toggle, regardless of its
                // TargetType.
                cells.Add(
                    new CellViewModel(item)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                        {
                            // "true" becomes "false"; any other value, including "false", becomes
                            // "true".
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // The Wrapper.SmsEvents list is read only after ReadAsync completes.
            await _gprService
                .ReadAsync();

            return _gprService.Wrapper.SmsEvents;
        }

        private async Task ReloadData()
        {
            this.CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // Unsaved toggles are dropped by rebuilding from a new read, then the base reset runs.
            await this.ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Only IsBusy gates this save; there are no value checks for these flags.
            if (!IsBusy)
            {
                IsBusy = true;

                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                // UpdateData handles its own errors, so the loading dialog is closed and IsBusy
                // reset even on failure.
                await UpdateData();

                UserDialogs.Instance.HideLoading();

                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                // Cell item models, in display order, replace Wrapper.SmsEvents before UpdateAsync
                // is called, and the list is then reloaded.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _gprService.Wrapper.SmsEvents = items;

                await _gprService.UpdateAsync();

                await this.ReloadData();
            }
            catch (Exception ex)
            {
                // Failures are traced and shown to the user for 5000 ms, not rethrown.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
