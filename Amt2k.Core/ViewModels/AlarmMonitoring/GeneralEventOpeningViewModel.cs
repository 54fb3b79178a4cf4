/*
 * Shows the opening events from the general service as toggle cells and saves the edited list back
 * to the same place. Init starts the periodic commands and then loads the cells. LoadCellVMs reads
 * through the service and builds one cell per item. After a successful save the cells are rebuilt
 * from the service, and reset rebuilds them before the base reset runs. IsBusy keeps Refresh and
 * save from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Amt2k.Core.Models;
using Amt2k.Protocol.Models;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore;

namespace Amt2k.Core.ViewModels
{
	public class GeneralEventOpeningViewModel : BaseCellViewModel
	{
		#region fields
		private readonly IGeneralService _generalService;
		private readonly ICentralService _centralService;
		#endregion

		#region constructor
		public GeneralEventOpeningViewModel (
			IGeneralService generalService,
			ICentralService centralService)
		{
			_generalService = generalService;
			_centralService = centralService;

			Title = "Eventos habilitados (abertura)";

			ShowBottomBar = true;
		}
		#endregion

		#region methods
		public async void Init()
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute ();

			StartPeriodicRefreshCommand.Execute ();

			await ReloadData ();
		}

		public override async Task Refresh ()
		{
			// A refresh tick is dropped while a save or an earlier refresh still holds IsBusy.
			if (!IsBusy) {
				try{
					IsBusy = true;

					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () => 
					{ 
						if(await _centralService.RefreshAsync())
						{
							Mvx.Trace("... Menu Refreshed");
						}
						else
						{
							// When RefreshAsync reports failure, a reconnect is attempted behind a
							// loading dialog. That dialog is hidden only on a successful
							// ConnectAsync.
							UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
							Mvx.Trace("... Connection Lost");
							if(await _centralService.ConnectAsync())
							{
								UserDialogs.Instance.HideLoading();
							}
						}

						IsBusy = false;
					});
				}
				catch (Exception ex) {
					Mvx.Error (ex.Message);
				}
			}
		}
		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			List<CellViewModel> cells = new List<CellViewModel> ();

			var itens = await LoadData ();

			foreach (var item in itens) {
				// Cells whose item Name contains "N/A" are display-only, with no command attached.
				if (!item.Name.Contains ("N/A")) {
					cells.Add (new CellViewModel(item) {
						CellDisplayText = item.Name,
						ItemCommand = new MvxCommand<CellViewModel>(cell => {
							// Toggles the string value: "true" becomes "false", and anything else
							// becomes "true".
							cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
						})
					});
				} else {
					cells.Add (new CellViewModel(item) {
						CellDisplayText = item.Name
					});
				}
			}

			return cells.ToObservableCollection ();
		}

		private async Task<List<Item>> LoadData()
		{
			await _generalService.ReadAsync ();

			return _generalService.GeneralWrapper.OpeningEvents.Items;
		}

		private async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs ();
		}

		public override async Task ExecuteResetChangesCommand ()
		{
			// The cells are rebuilt from a fresh read first, discarding local toggles, and then
			// the base reset runs.
			await ReloadData ();

			await base.ExecuteResetChangesCommand ();
		}

		public override async Task ExecuteSaveChangesCommand ()
		{
			if (!IsBusy) {
				IsBusy = true;

				UserDialogs.Instance.ShowLoading (WordsAndPhrases.SavingMessage);

				await UpdateData ();

				UserDialogs.Instance.HideLoading ();

				IsBusy = false;
			}
		}
		private async Task UpdateData()
		{
			try{
				// Each cell's CurrentItemModel becomes the new Items list, so the list keeps the
				// loaded order and length.
				var items = CellsVMs.Select (i => i.CurrentItemModel).ToList ();

				_generalService.GeneralWrapper.OpeningEvents.Items = items;

				await _generalService.UpdateAsync ();

				await ReloadData();
			}
			catch (Exception ex) {
				Mvx.Trace (ex.Message);
				// The error is logged and its own message is shown for 5000 ms. Without a reload,
				// the edited cells stay on screen.
				UserDialogs.Instance.ShowError (ex.Message, 5000);
			}
		}
		#endregion
	}
}
