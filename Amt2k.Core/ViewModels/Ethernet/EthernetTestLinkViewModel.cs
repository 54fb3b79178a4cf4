/*
 * Edits the Ethernet link-test period, which is a single setting shown as one cell. Init starts
 * the base class's periodic refresh and loads a cell built from the wrapper's LinkTestPeriod item.
 * Refresh keeps the connection alive. Saving checks the value, writes it back to the wrapper,
 * calls UpdateAsync and reloads. IsBusy is shared by Refresh and the save path, so each skips its
 * work while the other is running.
 */
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
	public class EthernetTestLinkViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Holds the one cell from the last load; Validate reads index 0 from it.
        /// </summary>
        private List<CellViewModel> cells;
        private readonly IEthernetService _ethernetService;
        private readonly ICentralService _centralService;

        public EthernetTestLinkViewModel(IEthernetService ethernetService, ICentralService centralService)
        {
			Title = "Teste de link";
            ShowBottomBar = true;
            _ethernetService = ethernetService;
            _centralService = centralService;
        }

        public async void Init()
        {
            // The interval is set before the periodic commands start. The load that follows is not
            // awaited by the caller.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            await ReloadData();
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // IsBusy stays set until the dispatched lambda finishes refreshing or
                    // reconnecting. The catch only covers requesting the dispatch.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync()) {
                            Mvx.Trace ("... Menu Refreshed");
                        } 
                        else {
							UserDialogs.Instance.ShowLoading ("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");
                            if (await _centralService.ConnectAsync()) {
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
		/// Accepts the period only when IsValidOneByte passes, and the message states a limit of
		/// 255. The cell list must already hold its one cell.
		/// </summary>
		bool Validate()
		{
			bool valid = false;
			StringBuilder message = new StringBuilder ();

			if(!ValidationHelpers.IsValidOneByte (cells [0].ItemValue))
				message.AppendLine("O intervalo tempo deve ser menor ou igual a 255!");

			if (message.Length > 0)
				UserDialogs.Instance.ShowError (message.ToString ());
			else
				valid = true;

			return valid;
		}

		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			cells = new List<CellViewModel> ();
			var items = await LoadData ();
			// Unlike the list screens, the single Item becomes a single cell, labeled with the
			// item's own Name.
			cells.Add(new CellViewModel(items) { CellDisplayText = items.Name });
            
			return cells.ToObservableCollection ();
		}

		private async Task<Item> LoadData()
		{
			await _ethernetService.ReadAsync ();
			return _ethernetService.Wrapper.LinkTestPeriod;
		}

		private async Task ReloadData()
		{
			// A reload replaces the collection, which drops unsaved edits.
			CellsVMs = await LoadCellVMs ();
		}

		public override async Task ExecuteResetChangesCommand()
		{
			await ReloadData ();
			await base.ExecuteResetChangesCommand ();
		}

		public override async Task ExecuteSaveChangesCommand()
		{
			// Validation and its error dialog run before the busy check.
			if (Validate() && !IsBusy)
			{
				IsBusy = true;
				UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
				await UpdateData ();
				UserDialogs.Instance.HideLoading();
				IsBusy = false;
			}
		}

		private async Task UpdateData()
		{
			try
			{
				List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
				// Only the first cell's model is written back. If there are no cells,
				// FirstOrDefault yields null, and null is assigned.
				_ethernetService.Wrapper.LinkTestPeriod = items.FirstOrDefault();
				await _ethernetService.UpdateAsync ();
				await ReloadData ();
			}
			catch(Exception ex)
			{
				Mvx.Trace(ex.Message);
				// The user sees a fixed message for 5000 ms, while the exception text goes only to
				// the trace.
				UserDialogs.Instance.ShowError("Não foi possível salvar as alterações!", 5000);
			}
		}
	}
}
