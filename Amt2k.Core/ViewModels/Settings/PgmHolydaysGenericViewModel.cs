/*
 * Edits one holiday entry of one PGM: the cells come from the item list of the holiday at the
 * index given in the navigation parameters. Init stores the parameters and reads the firmware list
 * before building any cells, because UpdateData uses that list to choose the save call.
 * LoadCellVMs fills the cells field that Validate reads, so the cell at position 0 must hold the
 * date and the one at position 1 must hold the on/off flag. Checkbox items get a command that
 * toggles the string value. Every reload goes through ReadAsync, and IsBusy is shared with the
 * periodic Refresh.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore.Core;
using Item = Amt2k.Protocol.Models.Item;
using System.Linq;
using System.Collections.ObjectModel;
using Amt2k.Core.Helpers;

namespace Amt2k.Core.ViewModels
{
	public class PgmHolydaysGenericViewModel : BaseCellViewModel
	{
		#region Attributes
		private readonly IPgmService _pgmService;
		private readonly ICentralService _centralService;
		/// <summary>
		/// This holds the same cells built for CellsVMs, and Validate reads them by position.
		/// </summary>
		private List<CellViewModel> cells;
		/// <summary>
		/// This is read once in Init. The first entry's value selects the save call in UpdateData.
		/// </summary>
		private List<Item> firmware;
		private readonly IOnlineService _onlineService;
		private string holidayName;
		/// <summary>
		/// This comes from the parameters' Index and is passed only to UpdateAsync8000.
		/// </summary>
		private int pgmId;
		/// <summary>
		/// This comes from IndexAux and picks the entry in the wrapper's Holidays list both when
		/// loading and when writing back.
		/// </summary>
		private int indexHoliday;
		#endregion

		#region Constructors
		public PgmHolydaysGenericViewModel (IPgmService pgmService, ICentralService centralService, IOnlineService onlineService)
		{
			_pgmService = pgmService;
			_centralService = centralService;
			_onlineService = onlineService;

			ShowBottomBar = true;
		}
		#endregion

		#region Public
		public async void Init (DetailParameters parameters)
		{
			TimePeriodicTask = 10d;
			StartPeriodicTaskCommand.Execute ();
			StartPeriodicRefreshCommand.Execute ();

			holidayName = parameters.Name;
			pgmId = parameters.Index;
			indexHoliday = parameters.IndexAux;

			Title = holidayName;

			// Firmware is read before the cells are built, so a save is never attempted before
			// this list is set.
			firmware = (await _onlineService.ReadFirmware()).FirmwareList;

			CellsVMs = await LoadCellVMs();
		}
		#endregion

		#region Override
		public override async Task Refresh ()
		{
			if (IsBusy == false) {
				try {
					IsBusy = true;

					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () => {
						var isConnected = await _centralService.RefreshAsync();
						if (isConnected == true) {
							Mvx.Trace("... Menu Refreshed");
						} else {
							UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
							Mvx.Trace("... Connection Lost");
							var onLine = await _centralService.ConnectAsync();
							if (onLine == true) {
								UserDialogs.Instance.HideLoading();
							}
						}
						IsBusy = false;
					});
				} catch (Exception ex) {
					Mvx.Error(ex.Message);
				}
			}
		}
		#endregion		

		#region Utils
		private bool Validate ()
		{
			var isValid = false;
			var errors = new StringBuilder ();

			// When the flag cell at position 1 holds "false", the date is not checked at all, so a
			// disabled holiday may keep any date text.
			if (cells[1].ItemValue == "false")
				isValid = true;
			else{
				// The date must pass IsValidDateWithoutYear. The error text gives a day/month
				// example, "17/03".
				if (!ValidationHelpers.IsValidDateWithoutYear(cells[0].ItemValue))
				{
					errors.AppendLine("A data informada não é inválida, deve seguir o seguinte exemplo: 17/03!");		
				}

				if (errors.Length > 0)
				{			
					UserDialogs.Instance.ShowError(errors.ToString(), 5000);
				}
				else {
					isValid = true;
				}
			}				

			return isValid;
		}
		#endregion

		#region Data

		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			cells = new List<CellViewModel>();
			// The holiday is picked by indexHoliday, and its Items become the cells in their
			// stored order.
			var items = (await LoadData())[indexHoliday].Items;

			foreach (var item in items)
			{
				if (item.TargetType == ItemType.CheckBox){
					// The command flips the stored string: "true" becomes "false", and any other
					// value, including an empty one, becomes "true".
					var checkBoxCell = new CellViewModel(item) { CellDisplayText = item.Name, ItemCommand = new MvxCommand<CellViewModel>((cell) =>{
							if (cell.ItemValue == "true")
							{
								cell.ItemValue = "false";
							}
							else
							{
								cell.ItemValue = "true";
							}
						})
					};
					cells.Add(checkBoxCell);
				}
				else
				{
					var cell = new CellViewModel(item) { CellDisplayText = item.Name };
					cells.Add(cell);
				}					
			}				
			return cells.ToObservableCollection();
		}

		private async Task<List<Holiday>> LoadData ()
		{
			await _pgmService.ReadAsync ();

			return _pgmService.Wrapper.Holidays;
		}

		private async Task ReloadData ()
		{
			CellsVMs = await LoadCellVMs();
		}

		public override async Task ExecuteResetChangesCommand ()
		{
			await ReloadData ();
			await base.ExecuteResetChangesCommand ();
		}

		public override async Task ExecuteSaveChangesCommand ()
		{
			if (Validate() == true) {
				if (IsBusy == false) {
					IsBusy = true;
					UserDialogs.Instance.ShowLoading (WordsAndPhrases.SavingMessage);

					await UpdateData();

					UserDialogs.Instance.HideLoading();
					IsBusy = false;
				}
			}
		}

		private async Task UpdateData()
		{			
			try
			{
				var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
				// The edited items replace the Items of the same holiday in the wrapper before
				// either update call sends them.
				_pgmService.Wrapper.Holidays[indexHoliday].Items = items;

				var success = false;
				// Only the first firmware entry is checked. Either of these two model strings
				// leads to the PGM-specific UpdateAsync8000, and any other model uses the general
				// UpdateAsync.
				if (firmware[0].Value == "AMT 8000" ||(firmware[0].Value == "ANM 24 NET"))
				{
					success = await _pgmService.UpdateAsync8000(pgmId);
				}
				else
				{
					success = await _pgmService.UpdateAsync();
				}
				UserDialogs.Instance.HideLoading();	

				if(success == false)
				{					
					UserDialogs.Instance.ShowSuccess("Salvo com sucesso.", 3000);
				}
				else
				{ 
					await _pgmService.ReadAsync();
					UserDialogs.Instance.ShowError("Erro ao salvar configurações.", 3000);
				}
	
				await ReloadData();
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}
		#endregion
	}
}
