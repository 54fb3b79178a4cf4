/*
 * Builds a two-entry menu for one PGM item and keeps the connection to the central service checked
 * while the menu is shown. Init starts the periodic commands, stores the serialized PGM it
 * receives and builds the cells. The holidays cell reads that stored JSON only when tapped,
 * passing the item's Id onward. Refresh, save and reset share the IsBusy flag, so these actions do
 * not overlap.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Services;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
	public class PgmOptionViewModel:BaseCellViewModel
	{
		IMvxJsonConverter _jsonConverter;
		private readonly ICentralService _centralService;
		string _pgmDetailsJson = string.Empty;

		public PgmOptionViewModel (ICentralService centralService)
		{
			_centralService = centralService;

		}

		public async void Init (DetailParameters detailParameters)
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);

			Title = "PGM";
			_pgmDetailsJson = detailParameters.SerializedObject;
			// Resolved before the cells are built; the holidays command uses it on every tap.
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();
			CellsVMs = await LoadCellVMs ();
		}

		public override async Task Refresh ()
		{
			// IsBusy is cleared inside the dispatched action, so later refreshes are skipped until
			// that action finishes, including any reconnect attempt.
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
							// The loading dialog is hidden only when reconnecting succeeds.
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
			cells.Add (new CellViewModel (null) {
				CellDisplayText = ("PGM's"),
				CellIsDescription = true,
				ItemCommand = new MvxCommand (() => ShowViewModel<PgmViewModel> ()),
			});
			cells.Add (new CellViewModel (null) {
				CellDisplayText = ("Feriados"),
				CellIsDescription = true,
				ItemCommand = new MvxCommand (() => ShowViewModel<PgmHolydaysViewModel> (new DetailParameters { Index = _jsonConverter.DeserializeObject<Pgm> (_pgmDetailsJson).Id })),
			});

			return cells.ToObservableCollection ();
		}




		#region methods

		private async Task ReloadData ()
		{
			CellsVMs = await LoadCellVMs ();
		}


		public override async Task ExecuteResetChangesCommand ()
		{



			// Cells are rebuilt before the base reset runs.
			await ReloadData ();
			await base.ExecuteResetChangesCommand ();
		}

		public override async Task ExecuteSaveChangesCommand ()
		{


			// Skipped while a refresh holds IsBusy.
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

		}

		#endregion
	}
}
