/*
 * Edits the panel's keyboard-function options as one on/off cell per item, with no filtering by
 * model. Init starts the periodic commands and builds the cells from a fresh read of the general
 * service; Refresh keeps the connection alive and shares the IsBusy flag with saving. Saving
 * copies every cell's item model back into the shared GeneralWrapper in cell order, writes it with
 * UpdateAsync, and reads again; resetting only re-reads. A failed save is traced and also shown to
 * the user.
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
    public class GeneralKeyFuncViewModel : BaseCellViewModel
    {
        #region Fields
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        #endregion

        #region Constructors
        public GeneralKeyFuncViewModel(IGeneralService generalService, ICentralService centralService)
            : base()
        {
            _generalService = generalService;
            _centralService = centralService;
            Title = "Funções do teclado";
            ShowBottomBar = true;
        }
        #endregion

        #region Methods
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            // No firmware read is needed, because nothing here depends on the model.
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // This is the same refresh-or-reconnect cycle as the other screens; it is skipped
            // while a save holds IsBusy.
            if (!IsBusy)
            {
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
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var items = await LoadData();

            foreach (var item in items)
            {
                // Every item gets a cell, so the saved list has the same count and order as the
                // list that was read.
                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = item.Name,
                    ItemCommand = new Cirrious.MvvmCross.ViewModels.MvxCommand<CellViewModel>((CellViewModel cell) =>
                    {
                        // A tap flips the value; anything other than "true", including an empty
                        // value, becomes "true".
                        cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                    }),
                });
            }
            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // A fresh read each time, so reload and reset discard unsaved edits.
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.KeyboardFunctions.Items;
        }
        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // The cells are rebuilt from the panel before the base class reset runs.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // UpdateData catches its own exceptions, so the dialog is hidden and IsBusy cleared
            // even on failure.
            if (!IsBusy)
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
                // Replaces the shared list wholesale; UpdateAsync then writes it, and ReloadData
                // reads it back.
                _generalService.GeneralWrapper.KeyboardFunctions.Items = items;
                await _generalService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                // The message is shown in an error dialog with a 5000 ms timeout, in addition to
                // the trace.
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
