/*
 * Shows one toggle cell per partition from the programmed-activation service, under a header gap
 * cell, and saves the toggled values back. Init starts the periodic task and refresh commands with
 * TimePeriodicTask set to 10, then loads. Save replaces the service wrapper's partition list with
 * the cells' item models, after dropping nulls, then calls UpdateAsync and reloads. Refresh shares
 * IsBusy with Save, so the two do not overlap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Models;

namespace Amt2k.Core.ViewModels
{
    public class ProgramActivPartitionViewModel : BaseCellViewModel
    {
        private readonly IProgrammedActivationService _progActivationService;
        private readonly ICentralService _centralService;
		/// <summary>
		/// Holds the list built by the most recent LoadCellVMs and is replaced on every load.
		/// </summary>
		private List<CellViewModel> cells;

        public ProgramActivPartitionViewModel(IProgrammedActivationService progActivationService,ICentralService centralService)
        {
            _progActivationService = progActivationService;
            _centralService = centralService;

            Title = "Partições";
            ShowBottomBar = true;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            this.StartPeriodicTaskCommand.Execute();
            this.StartPeriodicRefreshCommand.Execute();

            await ReloadData();
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // IsBusy is cleared only inside the dispatched action, after the connection
                    // check or reconnect attempt.
                    IsBusy = true;
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // If RefreshAsync fails, a reconnect is attempted, and the dialog is
                            // hidden only when ConnectAsync returns true.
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
                    return;
                }
            }
        }
     
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
			cells = new List<CellViewModel>();
			List<Item> items = await LoadData();
			// This header cell is built without an Item, and UpdateData drops null item models
			// before saving.
			cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Habilitar ativação/desativação programada nas partições" });
			foreach (var d in items)
			{
				var vm = new CellViewModel(d)
				{
					CellDisplayText = d.Name,
					ItemCommand = new MvxCommand<CellViewModel>(cell =>
					{
						// Toggling flips the value between the strings "true" and "false".
						cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
					})
				};
				cells.Add(vm);
			}

			return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _progActivationService.ReadAsync();

            return _progActivationService.Wrapper.Partitions;
        }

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
                // Each cell contributes its CurrentItemModel, in the order the cells are
                // displayed.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // Remove deletes only the first null it finds, so the loop repeats until none are
                // left. For example, a header plus four partitions gives five entries, which
                // become four.
                while (items.Contains(null))
                {
                    items.Remove(null);
                }

                // The wrapper list is replaced before UpdateAsync so that the update sends the
                // edited values.
                _progActivationService.Wrapper.Partitions = items;
                await _progActivationService.UpdateAsync();

                // Reloading rebuilds the cells from what the service reads back.
                await ReloadData();
            }
            catch (Exception ex)
            {
                // On failure the exception is only traced, and the cells keep the user's unsaved
                // edits.
                Mvx.Trace(ex.Message);
            }
        }
    }
}
