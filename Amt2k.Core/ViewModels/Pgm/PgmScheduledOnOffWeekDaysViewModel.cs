/*
 * Lists the week days of one PGM's scheduled on/off table; tapping a day opens
 * PgmScheduledOnOffViewModel for that day. Init takes the 1-based PGM number from
 * DetailParameters.Index, starts the periodic tasks and loads the days from the PGM service. The
 * PGM number, the day's name and the day's position travel onward in DetailParameters.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Services;
using System.Collections.ObjectModel;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;
using System.Collections.Generic;

namespace Amt2k.Core.ViewModels
{
	public class PgmScheduledOnOffWeekDaysViewModel :BaseCellViewModel
	{
		private readonly IPgmService _pgmService;
		private readonly ICentralService _centralService;
		private int pgmId;

		public PgmScheduledOnOffWeekDaysViewModel (IPgmService pgmService, ICentralService centralService)
		{
			_pgmService = pgmService;
			_centralService = centralService;
			Title="Dias da semana";
		}

		public async void Init (DetailParameters detailParameters)
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);
			// This must come before ReloadData, because LoadData indexes PGMs with pgmId.
			this.pgmId = detailParameters.Index;
			await ReloadData ();
		}

		public override async Task Refresh ()
		{
			// Skips a tick while IsBusy is set; the dispatched lambda clears IsBusy once the
			// connection check is done.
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
			var days = await LoadData ();
			// Each cell's command captures its own day. IndexOf runs on tap and gives the day's
			// position, so the third day passes IndexAux = 2.
			foreach (Day item in days) {
				cells.Add (new CellViewModel (null) {
					CellDisplayText = (item.Name),
					CellIsDescription = true,
					ItemCommand = new MvxCommand (() => ShowViewModel<PgmScheduledOnOffViewModel> (new DetailParameters { 
						Name = item.Name,
						Index = pgmId,
						IndexAux = days.IndexOf (item)
					})),
				});
			}

			return cells.ToObservableCollection ();
		}

		private async Task<List<Day>> LoadData ()
		{
			await _pgmService.ReadAsync ();
			// pgmId is 1-based: pgmId = 1 reads PGMs[0], while 0 or a value above the PGM count
			// throws.
			return _pgmService.Wrapper.PGMs [pgmId - 1].ScheduledOnOff;
		}

		#region methods
		private async Task ReloadData ()
		{
			CellsVMs = await LoadCellVMs ();
		}
		#endregion
	}
}
