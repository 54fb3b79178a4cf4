/*
 * Shows the system-opening event codes as a list of editable cells and writes edits back through
 * the event-codes service. Init starts the periodic tasks and then ReloadData, which reads the
 * service and pairs each returned Item with the name at the same index in
 * SystemOpeningCodesDictionary. Saving needs Validate to pass and IsBusy to be clear; UpdateData
 * then copies every cell's model back into Wrapper.SystemOpening, calls UpdateAsync and reloads.
 */
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Amt2k.Protocol.Models;
using Amt2k.Protocol;
using Acr.UserDialogs;
using System.Linq;
using System.Text;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace Amt2k.Core.ViewModels
{
	public class EventsCodesSystemOpeningViewModel : BaseCellViewModel
	{
		private readonly IEventCodesService _eventCodesService;
		private readonly ICentralService _centralService;

		public EventsCodesSystemOpeningViewModel (IEventCodesService eventCodesService, ICentralService centralService)
		{
			Title = "Abertura Eventos de Sistema";
			ShowBottomBar = true;
			_eventCodesService = eventCodesService;
			_centralService = centralService;
		}

		public async void Init ()
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);

			await ReloadData ();
		}

		public override async Task Refresh ()
		{
			// Skips a tick while a save or an earlier refresh holds IsBusy; IsBusy is cleared at
			// the end of the dispatched lambda, so it stays set until the connection check
			// finishes.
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
							// The loading dialog is hidden only when ConnectAsync returns true.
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
			List<CellViewModel> cells = new List<CellViewModel> ();
			SystemOpeningCodes systemOpeningCodesNames = new SystemOpeningCodes ();
			var result = await LoadData ();
			// Names are matched by position: the Item at index i gets the dictionary entry keyed
			// by i, so the third Item (i = 2) takes the name at key 2, and the dictionary needs a
			// key for every index the list has.
			for (int i = 0; i < result.Count; i++) {
				cells.Add (new CellViewModel (result [i]) {
					CellDisplayText = (systemOpeningCodesNames.SystemOpeningCodesDictionary [i]),
				});
			}

			return cells.ToObservableCollection ();
		}

		private async Task<List<Item>> LoadData ()
		{
			await _eventCodesService.ReadAsync ();
			return _eventCodesService.Wrapper.SystemOpening;
		}

		private bool Validate ()
		{
			bool isValid = false;
			StringBuilder message = new StringBuilder ();
			// Every cell is checked, so one call gathers all bad codes into a single message with
			// one line per cell, named by its display text.
			foreach (CellViewModel item in CellsVMs) {
				if (!ValidationHelpers.IsValidEventCode3Digits (item.ItemValue)) {
					message.AppendLine (string.Format ("Código de evento deve ser um valor de 0 a 9 e de B a F no " + item.CellDisplayText));
				}
			}
			if (message.Length > 0) {
				UserDialogs.Instance.ShowError (message.ToString (), 5000);
			} else {
				isValid = true;
			}
			return isValid;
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

			// Validate runs before the IsBusy test, so invalid input shows its error dialog even
			// while busy.
			if (Validate () && !IsBusy) {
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
				// Items are collected in cell order, which is the order LoadCellVMs read them in,
				// so each Item goes back to its own position.
				var items = CellsVMs.Select (i => i.CurrentItemModel).ToList ();
				_eventCodesService.Wrapper.SystemOpening = items;
				await _eventCodesService.UpdateAsync ();
				await ReloadData ();
			} catch (System.Exception e) {

				// Errors are only traced and not rethrown, so the caller still hides the loading
				// dialog and clears IsBusy.
				Mvx.Trace (e.Message);
			}

		}




		#endregion
	}
}
