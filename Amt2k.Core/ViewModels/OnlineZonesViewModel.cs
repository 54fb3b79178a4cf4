/*
 * Shows the alarm zones held by the online service as cell view models, and lets the user nullify
 * selected zones, clear all nullified zones or clear triggered zones. LoadData and LoadCellVMs
 * rebuild the whole cell collection from the service wrapper on every ReloadData, and
 * _selectedZonesIds carries the user's selection across each rebuild. Clicking a cell toggles its
 * selection only while ButtonIsMain is false. Refresh and the three async commands share the
 * IsBusy flag, so only one of them runs at a time. After each command succeeds, the live feed is
 * read again and the data reloaded, in that order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Amt2k.Core.Helpers;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{   
	public class OnlineZonesViewModel : BaseCellViewModel
	{
		private readonly IOnlineService _onlineService;
		private ICentralService _centralService;
		/// <summary>
		/// Ids of the zones the user has selected; LoadCellVMs reads it to restore IsSelected on
		/// freshly built cells, so the selection survives reloads.
		/// </summary>
		List<int> _selectedZonesIds = new List<int>();
		private bool _buttonIsMain = true;
		private bool _buttonIsNotMain;
		int refreshFails = 0;
		bool _updating;
		/// <summary>
		/// Set by LoadData when any partition reports "True"; ExecuteCleanTriggerCommand refuses to
		/// send while it is set.
		/// </summary>
		bool CentralActivated;

		ICommand _triggerCommand;
		public ICommand CleanTriggerCommand
		{
			get
			{
				// A new command is built on every read of this property, whereas CellCommand keeps
				// its first instance.
				_triggerCommand = new MvxCommand(async () => await ExecuteCleanTriggerCommand());
				return _triggerCommand;
			}
		}

		ICommand _toggleCommand;
		public ICommand ToggleButtonCommand
		{
			get
			{
				_toggleCommand = new MvxCommand(() => ExecuteToggleCommand());
				return _toggleCommand;
			}
		}

		ICommand _cancelCommand;
		public ICommand CancelButtonCommand
		{
			get
			{
				_cancelCommand = new MvxCommand(() => ExecuteCancelCommand());
				return _cancelCommand;
			}
		}

		ICommand _cleanCommand;
		public ICommand CleanCommand
		{
			get
			{
				_cleanCommand = new MvxCommand(() => ExecuteCleanCommand());
				return _cleanCommand;
			}
		}

		ICommand _nullifyCommand;
		public ICommand NullifyCommand
		{
			get
			{
				_nullifyCommand = new MvxCommand(async () => await ExecuteNullifyCommand());
				return _nullifyCommand;
			}
		}

		public bool ButtonIsMain
		{
			get { return _buttonIsMain; }
			set
			{
				_buttonIsMain = value;
				// Keeps ButtonIsNotMain the exact inverse of ButtonIsMain, and raises both so that
				// views bound to either one update.
				_buttonIsNotMain = !_buttonIsMain;
				RaisePropertyChanged(() => ButtonIsNotMain);
				RaisePropertyChanged(() => ButtonIsMain);
			}
		}

		public bool ButtonIsNotMain
		{
			get { return _buttonIsNotMain; }
		}

		private ObservableCollection<OnlineZoneCellViewModel> _cellsVMs = new ObservableCollection<OnlineZoneCellViewModel>();
		public ObservableCollection<OnlineZoneCellViewModel> CellsVMs
		{
			get { return _cellsVMs; }
			set
			{
				_cellsVMs = value;
				// The four counts are computed from the collection on each read, so they are
				// re-announced here; a change inside a single cell does not raise them.
				RaisePropertyChanged(() => CellsVMs);
				RaisePropertyChanged(() => ClosedCount);
				RaisePropertyChanged(() => OpenedCount);
				RaisePropertyChanged(() => TriggeredCount);
				RaisePropertyChanged(() => CancelledCount);
			}
		}

		ICommand _cellCommand;
		public ICommand CellCommand
		{
			get
			{
				_cellCommand = _cellCommand ?? new MvxCommand<OnlineZoneCellViewModel>(ExecuteCellCommand);
				return _cellCommand;
			}
		}

		public int ClosedCount
		{
			get { return CellsVMs.Count(c => c.ZoneIsClosed); }
		}

		public int TriggeredCount
		{
			get { return CellsVMs.Count(c => c.ZoneIsTriggered); }
		}

		public int OpenedCount
		{
			get { return CellsVMs.Count(c => c.ZoneIsOpened); }
		}

		public int CancelledCount
		{
			get { return CellsVMs.Count(c => c.ZoneIsCancelled); }
		}

		public OnlineZonesViewModel(IOnlineService onlineService, ICentralService centralService)
		{
			// Placeholder title, replaced by "Zonas" once LoadCellVMs has data.
			Title = "Carregando...";
			_onlineService = onlineService;
			_centralService = centralService;
			ShowToggleMenu = true;
		}

		 public async void Init(){
			TimePeriodicTask = 15.00;

			// Stops the periodic commands before reloading; they are started again only after the
			// first load and a 500 ms pause.
			CancelPeriodicTaskCommand.Execute(null);
			CancelPeriodicRefreshCommand.Execute(null);

			CentralActivated = false;
			IsBusy = false;
			await ReloadData();

			await Task.Delay(500);
			StartPeriodicTaskCommand.Execute(null);
			StartPeriodicRefreshCommand.Execute(null);
		}

		public async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs();
		}

		public override async Task Refresh()
		{
			if(!IsBusy){
				IsBusy = true;
				try{
					// The work is posted to the main thread and this method returns without
					// awaiting it, so IsBusy is cleared in the inner finally, not here. The outer
					// catch covers only the posting itself.
					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(
					async () =>{
						try{
						if(await _centralService.RefreshAsync()){
							await _onlineService.ReadLiveFeedAsync();
							await ReloadData();
							Mvx.Trace("... Online Zones running in background!");	
						}
						else{
							// When RefreshAsync reports failure, a reconnect is attempted instead
							// of a reload. The loading dialog is hidden only when ConnectAsync
							// returns true.
							UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
							Mvx.Trace("... Connection Lost");	
							if(await _centralService.ConnectAsync()){
								UserDialogs.Instance.HideLoading();
							}
						} 
						}
						catch(Exception ex){
							Mvx.Error(ex.Message);
						}
						finally{
							IsBusy = false;
						}
					});
				}
				catch(Exception ex){
					Mvx.Error(ex.Message);
				}
			}
		}

		public void ExecuteCellCommand(OnlineZoneCellViewModel cell)
		{
			// _updating blocks a second cell command from starting while one is executing. The
			// flag covers only the synchronous part of Execute.
			if(!_updating && cell.ItemCommand != null)
			{	
				_updating = true; 
				cell.ItemCommand.Execute(cell);
				_updating = false; 
			}
		}

		private async Task<ObservableCollection<OnlineZoneCellViewModel>> LoadCellVMs()
		{
			var cells = new List<OnlineZoneCellViewModel>();
			var items = await LoadData();

			Title = "Zonas";

			foreach (var item in items)
			{
				cells.Add(new OnlineZoneCellViewModel(item, null)
				{ 
					ItemCommand = new MvxCommand<OnlineZoneCellViewModel>(
						async (cell) =>
						{
							// A click toggles selection only in selection mode (ButtonIsMain
							// false), and never on an already cancelled zone.
							if(!ButtonIsMain && !cell.ZoneIsCancelled)
							{
								cell.IsSelected = !cell.IsSelected;
								PersistSelectedZoneIds(cell);
							}
						}),
					IsSelected = _selectedZonesIds.Contains(item.Id)
				});
			}
			return cells.ToObservableCollection();
		}

		private void PersistSelectedZoneIds(OnlineZoneCellViewModel cell)
		{
			// Adds or removes the id to match cell.IsSelected, without creating duplicates. A
			// cancelled zone is never added.
			if(!cell.IsSelected && _selectedZonesIds.Contains(cell.ZoneId))
			{
				_selectedZonesIds.Remove(cell.ZoneId);
			}
			else if(cell.IsSelected && !_selectedZonesIds.Contains(cell.ZoneId) && !cell.ZoneIsCancelled)
			{
				_selectedZonesIds.Add(cell.ZoneId);
			}
		}

		private async Task<List<Zone>> LoadData()
		{
			var result = new List<Zone>();

			var wrapper = _onlineService.OnlineWrapper;
			CentralActivated = false;

			foreach(var item in wrapper.Partitions.PartitionsList)
			{
				// Exact, case-sensitive string match; the scan stops at the first active
				// partition.
				if(item.Value.Equals("True"))
				{
					CentralActivated = true;
					break;
				}
			}
				
			if(wrapper.ZonesGroup.Count > 0)
			{
				// Returns the wrapper's own list when it has zones, and a new empty list
				// otherwise.
				result = wrapper.ZonesGroup;
			}
			return result;
		}

		private async Task ReadLiveFeed()
		{
			await _onlineService.ReadLiveFeedAsync();
		}

		private async Task ExecuteCleanTriggerCommand()
		{
			if (IsBusy)
				return;

			try
			{
				IsBusy = true;

				UserDialogs.Instance.ShowLoading("Enviando...");

				// With the central active, no request is sent; the loading dialog stays up for one
				// second before the error is shown.
				if(CentralActivated)
				{
					await Task.Delay(1000);
					UserDialogs.Instance.HideLoading();
					UserDialogs.Instance.ShowError("Não é possível limpar disparos com a Central Ativada.", 3000);
				}
				else
				{
					if(await _onlineService.CleanTriggeredZones())
					{
						await Task.Delay(1000);
						// The live feed is read before ReloadData, so the rebuilt cells and counts
						// reflect the cleared triggers.
						await _onlineService.ReadLiveFeedAsync();
						await ReloadData();
						UserDialogs.Instance.HideLoading();
						UserDialogs.Instance.ShowSuccess("Os disparos foram limpos.", 3000);
					}
					else
					{
						await Task.Delay(1000);
						UserDialogs.Instance.HideLoading();
						UserDialogs.Instance.ShowError("Falha ao limpar disparos, tente novamente.", 3000);
					}
				}

				UserDialogs.Instance.HideLoading();

				await Task.Delay(500);

			}
			catch (Exception ex)
			{
				UserDialogs.Instance.HideLoading();
				await Task.Delay(500);
				UserDialogs.Instance.ShowError("Ocorreu um problema durante o envio do comando.", 3000);
			}

			// Reached after both the normal path and the catch, so IsBusy is cleared either way.
			IsBusy = false;
		}

		private void ExecuteToggleCommand()
		{
			ButtonIsMain = !ButtonIsMain;
		}

		private void ExecuteCancelCommand()
		{
			foreach(var cell in CellsVMs)
			{
				// The list is reset inside the loop, so when there are no cells the previous ids
				// are kept. The toggle afterwards switches the mode.
				_selectedZonesIds = new List<int>();
				cell.IsSelected = false;
			}
			ExecuteToggleCommand();
		}

		private async Task ExecuteCleanCommand()
		{
			if (IsBusy)
				return;

			try
			{
				IsBusy = true;
				var zones = new List<Zone>();
				foreach(var cell in CellsVMs)
				{
					var zone = new Zone(cell.ZoneModel.Id);
					// Every zone gets the cancel item set to "False", which asks the service to
					// lift nullification on all zones at once.
					var cancelledZone = new Item(){ Key = ItemKeys.EventsCancel, Value = Convert.ToString(false), TargetType = ItemType.Input };
					zone.CancelledZone = cancelledZone;
					zones.Add(zone);
				}

				UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
				var cancelled = await _onlineService.NullifyZones(zones);
				// The view is reloaded whatever the outcome, so it shows the central's actual
				// state even when the request failed.
				await _onlineService.ReadLiveFeedAsync();
				await ReloadData();
				UserDialogs.Instance.HideLoading();
				await Task.Delay(500);
				if(cancelled)
				{
					_selectedZonesIds = new List<int>();
					UserDialogs.Instance.ShowSuccess("As zonas anuladas foram limpas.", 2000);
				}
				else
				{
					UserDialogs.Instance.ShowError("Falha ao limpar zonas anuladas, tente novamente", 2000);
				}

			}
			catch (Exception ex)
			{
				UserDialogs.Instance.HideLoading();
				await Task.Delay(500);
				UserDialogs.Instance.ShowError("Ocorreu um problema durante a atualização.", 3500);
			}

			IsBusy = false;
		}

		public async Task ExecuteNullifyCommand()
		{
			if (IsBusy)
				return;

			try
			{
				IsBusy = true;

				var zones = new List<Zone>();

				// Nothing is sent unless at least one zone id is selected.
				if(_selectedZonesIds.Count != 0)
				{
					foreach(var cell in CellsVMs)
					{
						var zone = new Zone(cell.ZoneModel.Id);
						var cancelledZone = new Item(){ Key = ItemKeys.EventsCancel, Value = Convert.ToString(false), TargetType = ItemType.Input };
						// The full state of every zone is sent, not just the changed ones. A zone
						// that is already cancelled stays "True"; any other zone takes its
						// selection. Example: zone 1 cancelled, zone 2 selected, zone 3 not
						// selected gives True, True, False.
						if (cell.ZoneIsCancelled)
						{
							cancelledZone.Value = Convert.ToString(true);
						}
						else
						{
							cancelledZone.Value = cell.IsSelected.ToString();
						}
						zone.CancelledZone = cancelledZone;
						zones.Add(zone);
					}


					UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
					if(await _onlineService.NullifyZones(zones))
					{
						await _onlineService.ReadLiveFeedAsync();
						await ReloadData();
						UserDialogs.Instance.HideLoading();
						await Task.Delay(500);
						// The selection is cleared only after a successful nullify, so after a
						// failure the user can retry with the same choice.
						_selectedZonesIds = new List<int>();
						UserDialogs.Instance.ShowSuccess("Zonas anuladas com sucesso!", 2000);
					}
					else
					{
						UserDialogs.Instance.HideLoading();
						await Task.Delay(500);
						UserDialogs.Instance.ShowError("Falha ao anular zonas, tente novamente.", 2000);
					}
				}
				else
				{
					UserDialogs.Instance.ShowError("Nenhuma zona selecionada.", 2000);
				}

			}
			catch (Exception ex)
			{
				UserDialogs.Instance.HideLoading();
				await Task.Delay(500);
				UserDialogs.Instance.ShowError("Ocorreu um problema durante a atualização.", 3500);
			}

			IsBusy = false;
		}
	}
}
