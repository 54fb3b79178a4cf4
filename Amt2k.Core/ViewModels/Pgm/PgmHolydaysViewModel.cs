/*
 * Lists ten holidays for the PGM whose 1-based number arrives in DetailParameters.Index; tapping a
 * holiday opens PgmHolydaysGenericViewModel for it. Init stores that number, reads the firmware
 * list through the online service and then builds cells from the PGM service's Wrapper.Holidays.
 * Saving runs whenever IsBusy is clear, with no validation. It picks UpdateAsync8000 or
 * UpdateAsync by the first firmware entry's value, then reloads.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Services;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;
using Acr.UserDialogs;
using System.Linq;
using Cirrious.CrossCore.Core;

namespace Amt2k.Core.ViewModels
{
	public class PgmHolydaysViewModel:BaseCellViewModel
	{
		IMvxJsonConverter _jsonConverter;
		private readonly IPgmService _pgmService;
		private readonly ICentralService _centralService;
		List<Item> firmware;
		private readonly IOnlineService _onlineService;
		private int pgmId;
		string _itemDetailsJson = string.Empty;

		public PgmHolydaysViewModel (IPgmService pgmService, ICentralService centralService, IOnlineService onlineService)
		{
			_pgmService = pgmService;
			_centralService = centralService;
			_onlineService = onlineService;
			ShowBottomBar = true;
		}

		public async void Init (DetailParameters detailParameters)
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);
			Title = "Feriados";
			// pgmId must be set before the cells are built, because LoadCellVMs uses it to choose
			// the slice of holidays.
			this.pgmId = detailParameters.Index;
			// The firmware list is kept in a field because UpdateData branches on its first entry.
			firmware = (await _onlineService.ReadFirmware ()).FirmwareList;
			CellsVMs = await LoadCellVMs ();
		}

		public override async Task Refresh ()
		{
			if (!IsBusy) {
				try {
					IsBusy = true;
					Mvx.Resolve<IMvxMainThreadDispatcher> ().RequestMainThreadAction (async () => {

						if (await _centralService.RefreshAsync ()) {
							//has connection

							Mvx.Trace ("... Menu Refreshed");
						} else {
							//lost connection -> show loading view and try to reconnect
							UserDialogs.Instance.ShowLoading ("Reconectando!\nAguarde...");
							Mvx.Trace ("... Connection Lost");
							if (await _centralService.ConnectAsync ()) {
								UserDialogs.Instance.HideLoading ();
							}
						}

						IsBusy = false;
					});
				} catch (System.Exception ex) {
					Mvx.Error (ex.Message);
				}
			}
		}

		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs ()
		{
			var cells = new List<CellViewModel> ();
			var holidays = await LoadData ();

			// PGM n owns holidays (n-1)*10 through n*10-1. For pgmId = 2 that is indices 10 to 19,
			// so Holidays needs at least pgmId*10 entries or the indexer throws.
			for (int i = (pgmId - 1) * 10; i < pgmId * 10; i++) {
				// item is declared inside the loop, so each cell's command captures its own
				// holiday and not the last one.
				Holiday item = holidays [i];
				// IndexOf runs when the cell is tapped and gives the holiday's position in the
				// whole list rather than its 0 to 9 offset within this PGM. For example, the first
				// holiday of PGM 2 passes IndexAux = 10.
				cells.Add (new CellViewModel (null) {
					CellDisplayText = (item.Name),
					CellIsDescription = true,
					ItemCommand = new MvxCommand (() => ShowViewModel<PgmHolydaysGenericViewModel> (new DetailParameters {
						Name = item.Name,
						IndexAux = holidays.IndexOf (item),
						Index = pgmId
					})),
				});
			}

			return cells.ToObservableCollection ();
		}

		private async Task<List<Holiday>> LoadData ()
		{
			await _pgmService.ReadAsync ();
			return _pgmService.Wrapper.Holidays;
		}

		#region methods

		private async Task ReloadData ()
		{
			CellsVMs = await LoadCellVMs ();
		}


		public override async Task ExecuteResetChangesCommand ()
		{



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

		private async Task UpdateData ()
		{
			try {
				var TargetItems = CellsVMs.Where (i => i.ItemValue == "true").Select (i =>
					new Item { Key = i.CurrentItemModel.Key, Value = i.CurrentItemModel.Id, TargetType = i.CurrentItemModel.TargetType  }
				).FirstOrDefault ();
				// Only the first firmware entry is compared. Two specific model strings use the
				// per-PGM UpdateAsync8000 call, and any other value uses the general UpdateAsync.
				if (firmware [0].Value == "AMT 8000" || firmware [0].Value == "ANM 24 NET") {
					await _pgmService.UpdateAsync8000 (pgmId);
				} else {
					await _pgmService.UpdateAsync ();
				}
				await ReloadData ();
			} catch (System.Exception e) {

				// Failures from either update or the reload are only traced, so
				// ExecuteSaveChangesCommand still hides the dialog and clears IsBusy.
				Mvx.Trace (e.Message);
			}

		}

		#endregion
	}
}
