/*
 * Lets the user choose one smart supervision time from RadioOption.SmartSupervisionTime and saves
 * the choice through the general service. LoadCellVMs reads the single stored item and builds one
 * radio cell per option. The cell whose Id equals the stored Value is marked as checked.
 * UpdateData turns the checked cell back into one item that carries the key and the chosen
 * option's Id, then writes and reloads. Refresh and save both guard on IsBusy.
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
	public class GeneralSmartSupervisionTimeViewModel : BaseCellViewModel
	{
		#region fields
		private readonly IGeneralService _generalService;
		private readonly ICentralService _centralService;
		#endregion

		#region constructor
		public GeneralSmartSupervisionTimeViewModel (
			IGeneralService generalService,
			ICentralService centralService)
		{
			_generalService = generalService;
			_centralService = centralService;

			Title = "Seleção do tempo de supervisão periódica";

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
			if (!IsBusy) {
				try{
					IsBusy = true;

					// The connection check and any reconnect run together on the main thread.
					// IsBusy is released when that action ends.
					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () => 
					{ 
						if(await _centralService.RefreshAsync())
						{
							Mvx.Trace("... Menu Refreshed");
						}
						else
						{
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
			// The stored item supplies only the Key, shared by every option cell, and the Value
			// that decides which option starts checked.
			var item = await LoadData ();

			List<CellViewModel> cells = new List<CellViewModel> ();

			foreach (var tempoSupervisao in RadioOption.SmartSupervisionTime) {
				Item item1 = new Item { 
					Id = tempoSupervisao.Id, 
					Key = item.Key, 
					Value = tempoSupervisao.Id == item.Value ? "true" : "false",
					TargetType = ItemType.Radio
				};

				cells.Add (new CellViewModel(item1) {
					CellDisplayText = tempoSupervisao.Name,
					ItemCommand = new MvxCommand<CellViewModel>(cell => {
						// CheckRadioButton runs over the whole list first, and its result replaces
						// the captured list. The tapped cell's value is then flipped.
						cells = CheckRadioButton(cells);
						cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
					})
				});
			}

			return cells.ToObservableCollection ();
		}

		private async Task<Item> LoadData()
		{
			await _generalService.ReadAsync ();

			return _generalService.GeneralWrapper.SmartSupervisionTime;
		}

		private async Task ReloadData()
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
		private async Task UpdateData()
		{
			try{
				// Only the first cell holding "true" is used. If none is checked, FirstOrDefault
				// yields null and null is stored. The option's Id goes back as the Value, matching
				// the comparison made in LoadCellVMs.
				Item item1 = CellsVMs.Where (i => i.ItemValue == "true").Select (i => new Item {
					Key = i.CurrentItemModel.Key, 
					Value = i.CurrentItemModel.Id, 
					TargetType = i.CurrentItemModel.TargetType
				}).FirstOrDefault();

				_generalService.GeneralWrapper.SmartSupervisionTime = item1;

				await _generalService.UpdateAsync ();

				await ReloadData();
			}
			catch (Exception ex) {
				Mvx.Trace (ex.Message);
				// The failure is logged and its message is shown for 5000 ms. No reload happens,
				// so the chosen cell stays checked.
				UserDialogs.Instance.ShowError (ex.Message, 5000);
			}
		}
		#endregion
	}
}
