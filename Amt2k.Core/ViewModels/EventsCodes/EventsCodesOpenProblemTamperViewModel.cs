/*
 * Lets the user view and edit the ProblemOrKeyboardTamperOpening event codes held by the
 * event-codes service. Init starts the base class's periodic commands and loads the list. LoadData
 * reads from the service, LoadCellVMs wraps each item in a cell, and ReloadData publishes the
 * cells to CellsVMs. Saving runs Validate, writes the edited cell models back into the service
 * wrapper, calls UpdateAsync and then reloads. IsBusy is shared state: Refresh and saving both
 * skip their work while it is set.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
    public class EventsCodesOpenProblemTamperViewModel : BaseCellViewModel
    {
        readonly IEventCodesService _eventCodesService;
        readonly ICentralService _centralService;

        public EventsCodesOpenProblemTamperViewModel(IEventCodesService eventCodesService, ICentralService centralService)
        {
            ShowBottomBar = true;
            Title = "Abertura problema ou tamper teclado";

            _eventCodesService = eventCodesService;
            _centralService = centralService;
        }

        public async void Init()
        {
            // TimePeriodicTask is assigned before the periodic commands are started, and the first
            // data load is awaited only after both have started.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            await ReloadData();
        }

        public async override Task Refresh()
        {
            // IsBusy is set here but cleared only at the end of the posted lambda, so it stays set
            // until the main-thread work finishes, not just until this method returns.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    var dispatcher = Cirrious.CrossCore.Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>();

                    // The catch below covers resolving the dispatcher and posting this action;
                    // exceptions thrown inside the async lambda after it is posted do not reach
                    // it.
                    dispatcher.RequestMainThreadAction(async () =>
                    {
                        // this method will be executed on the main UI thread
                        if (await _centralService.RefreshAsync())
                        {
                            Cirrious.CrossCore.Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // When RefreshAsync reports failure, a reconnect is attempted behind
                            // the loading overlay, and the overlay is hidden only if ConnectAsync
                            // returns true.
                            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(WordsAndPhrases.ReconnectingMessage);
                            Cirrious.CrossCore.Mvx.Trace("... Connection Lost");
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
                    Cirrious.CrossCore.Mvx.Error(ex.Message);
                }
            }
        }

        async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var items = await LoadData();
            foreach (var item in items)
            {
                // The display text is the item's name, a space and its Id; for example, Name
                // "Zona" and Id 3 give "Zona 3".
                cells.Add(new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", item.Name, item.Id) });
            }
            return cells.ToObservableCollection();
        }

        async Task<List<Item>> LoadData()
        {
            await _eventCodesService.ReadAsync();
            // ReadAsync must complete first so the wrapper holds freshly read data before the list
            // is taken from it.
            return _eventCodesService.Wrapper.ProblemOrKeyboardTamperOpening;

        }

        /// <summary>
        /// Checks every cell with IsValidEventCode and gathers one message line per failing cell,
        /// naming its item name and id, so all errors appear in one dialog; returns true only when
        /// no cell failed, which includes an empty CellsVMs.
        /// </summary>
        bool Validate()
        {
            var isValid = false;
            var cl_errors = new StringBuilder();

            foreach (var cell in CellsVMs)
            {
                if (!Helpers.ValidationHelpers.IsValidEventCode(cell.ItemValue))
                {
                    cl_errors.AppendLine(string.Format("Código de evento deve ser em Hexadecimal no " + cell.ItemName + " " + cell.ItemId));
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

        async Task ReloadData()
        {

            CellsVMs = await LoadCellVMs();
        }

        public async override Task ExecuteResetChangesCommand()
        {
            // Reloads from the service first, discarding unsaved edits, and then lets the base
            // class do its own reset.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }


        public async override Task ExecuteSaveChangesCommand()
        {
            // Validate is evaluated before the IsBusy check, so validation errors are shown even
            // when the save itself is skipped.
            if (Validate() && !IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                // UpdateData catches its own exceptions, so the overlay is hidden and IsBusy is
                // cleared even when saving fails.
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }

        }

        async Task UpdateData()
        {
            try
            {
                // The wrapper's list is replaced before UpdateAsync is called, and the reload
                // afterwards shows what ReadAsync returns after the update.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _eventCodesService.Wrapper.ProblemOrKeyboardTamperOpening = items;

                await _eventCodesService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception e)
            {
                // Failures are only traced; the wrapper keeps the assigned list and CellsVMs keeps
                // the unsaved edits, because ReloadData is skipped.
                Cirrious.CrossCore.Mvx.Trace(e.Message);
            }

        }
    }
}
