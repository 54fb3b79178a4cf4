/*
 * Lists the bus device names held by the messages service as editable cells labelled by position,
 * checks and normalizes them, and saves them back. LoadCellVMs reads through the service and
 * numbers the cells from 1 in list order. Save first runs Validate, which may rewrite cell values.
 * UpdateData then clears the central service's error list, writes, reports the first new error and
 * reloads. Refresh and save both guard on IsBusy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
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
	public class MessagesDevicesNameViewModel : BaseCellViewModel
	{
		#region fields
		private readonly IMessagesService _messagesService;
		private readonly ICentralService _centralService;
		#endregion

		#region constructor
		public MessagesDevicesNameViewModel (
			IMessagesService messagesService,
			ICentralService centralService)
		{
			Title = "Nome dos dispositivos de barramento";

			ShowBottomBar = true;

			_messagesService = messagesService;
			_centralService = centralService;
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

					// The connection check and any reconnect run as one main-thread action. IsBusy
					// is cleared only when that action ends.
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
			List<CellViewModel> cells = new List<CellViewModel> ();

			var itens = await LoadData ();

			int cont = 1;
			foreach (var item in itens) {
				cells.Add (new CellViewModel(item) {
                    CellDisplayText = string.Format("{0} {1:D}", "Periférico ", cont)
				});
				cont++;
			}

			return cells.ToObservableCollection ();
		}

		private async Task<List<Item>> LoadData()
		{
			await _messagesService.ReadAsync ();

			return _messagesService.Wrapper.BusDevicesNames;
		}

		private bool Validate()
		{
			var ret = false;
			var sb = new StringBuilder();

			// The two arrays are parallel: l_accent[i] is replaced by l_chars[i], so 'ç' becomes
			// 'c' and 'õ' becomes 'o'. The loop bound of 27 is their length, and only these
			// lowercase characters are covered.
			char[] l_chars = { 'a', 'a', 'a', 'a', 'a', 'a', 'c', 'e', 'e', 'e', 'e', 'i', 'i', 'i', 'i', 'n', 'o', 'o', 'o', 'o', 'o', 'u', 'u', 'u', 'u', 'y', 'y' };
			char[] l_accent = { 'à', 'á', 'â', 'ã', 'ä', 'å', 'ç', 'é', 'è', 'ê', 'ë', 'ì', 'í', 'î', 'ï', 'ñ', 'ò', 'ó', 'ô', 'ö', 'õ', 'ù', 'ú', 'û', 'ü', 'ý', 'ÿ' };

			// Empty values are skipped, so they pass validation and are saved unchanged.
			foreach (var cell in CellsVMs.Where(cell => cell.ItemValue != "")) {

				// The length is measured before replacement. Each replacement swaps one character
				// for one, so the length stays the same; "ação" becomes "acao", still 4
				// characters.
				if (cell.ItemValue.Length > 14) {
					sb.AppendLine ("O " + cell.CellDisplayText + " deve conter 14 dígitos!");
				}

				for(int i =0; i < 27; i ++){
					// Values are rewritten in the cells even when validation then fails, so the
					// normalized text remains on screen.
					cell.ItemValue = cell.ItemValue.Replace(l_accent[i], l_chars[i]);
				}	
			}

			if (sb.Length > 0) {
				UserDialogs.Instance.ShowError(sb.ToString(), 5000);
			}
			else {
				ret = true;
			}

			return ret;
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
			// Validate runs before the IsBusy check, so its messages and replacements happen even
			// while a refresh is running.
			if (Validate() && !IsBusy) {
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
				var items = CellsVMs.Select (i => i.CurrentItemModel).ToList ();

				_messagesService.Wrapper.BusDevicesNames = items;

				// Clearing first means only errors raised during this UpdateAsync are in the list.
				// Only the first of them is shown.
				_centralService.Errors().Clear();

				await _messagesService.UpdateAsync ();

				if (_centralService.Errors ().Count > 0) {
					UserDialogs.Instance.ShowError(_centralService.Errors ()[0], 5000);
				}

				await ReloadData();
			}
			catch (Exception ex) {
				// Exceptions here are only traced. No dialog is shown and no reload happens.
				Mvx.Trace (ex.Message);
			}
		}
		#endregion
	}
}
