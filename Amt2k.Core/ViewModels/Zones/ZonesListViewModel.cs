/*
 * Lists every zone read from the zone service. Tapping a cell through CellCommand opens
 * ZonesGenericZoneViewModel with the zone's Id and its JSON form. The class declares its own
 * CellsVMs of ZoneCellViewModel, which hides the base class's collection, and raises a change
 * notification whenever it is replaced. Init starts the periodic tasks, whose Refresh only checks
 * the connection, and then loads the zones.
 */
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Cirrious.CrossCore.Platform;
using Amt2k.Protocol.Models;
using System.Windows.Input;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace Amt2k.Core.ViewModels
{
	public class ZonesListViewModel : BaseCellViewModel
	{
		ObservableCollection<ZoneCellViewModel> _cellsVMs = new ObservableCollection<ZoneCellViewModel> ();
		public ObservableCollection<ZoneCellViewModel> CellsVMs {
			get { return _cellsVMs; }
			set {
				_cellsVMs = value;
				// The view only picks up a replaced collection through this notification.
				RaisePropertyChanged (() => CellsVMs);
			}
		}

		private ICommand _cellCommand;
		public ICommand CellCommand {
			// The command is created on first read and then cached, so bindings always get the
			// same instance.
			get { return _cellCommand = _cellCommand ?? new MvxCommand<ZoneCellViewModel> (ExecuteCellCommand); }
		}

		private readonly IZoneService _zoneService;
		private readonly ICentralService _centralService;
		IMvxJsonConverter _jsonConverter;

		public ZonesListViewModel (IZoneService zoneService, ICentralService centralService)
		{
			Title = "Zonas";
			ShowBottomBar = false;
			_zoneService = zoneService;
			_centralService = centralService;
			// The converter is needed later, when a tapped cell serializes its zone.
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();
		}

		public async void Init ()
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);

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


		public void ExecuteCellCommand (ZoneCellViewModel cell)
		{
			// A cell with no command is ignored. IsBusy is held only for the synchronous Execute
			// call, which blocks a second tap or a periodic Refresh during it.
			if (!IsBusy && cell.ItemCommand != null) {
				IsBusy = true;
				cell.ItemCommand.Execute (cell);
				IsBusy = false;
			}
		}

		private async Task<ObservableCollection<ZoneCellViewModel>> LoadCellVMs ()
		{
			List<ZoneCellViewModel> cells = new List<ZoneCellViewModel> ();
			var result = await LoadData ();
			foreach (Zone zone in result) {
				// The zone is serialized when the cell is tapped, so the detail view receives the
				// zone as it is at that moment.
				cells.Add (new ZoneCellViewModel (zone) {
					CellDisplayText = (zone.Name),
					CellIsDescription = true,
					ItemCommand = new MvxCommand (() => ShowViewModel<ZonesGenericZoneViewModel> (new DetailParameters {
						Index = zone.Id,
						SerializedObject = _jsonConverter.SerializeObject (zone)
					})),
				});
			}

			return cells.ToObservableCollection ();
		}

		private async Task<List<Zone>> LoadData ()
		{
			// ReadAsync refills the service's Wrapper first, so Zones reflects the latest read.
			await _zoneService.ReadAsync ();
			return _zoneService.Wrapper.Zones;
		}
	}
}
