/*
 * Shows and edits the central's name and the two keypad message lines as a list of cells, using
 * the GeneralNames list read through the messages service. Init starts the periodic commands and
 * then loads the cells. Refresh polls the central service on the UI thread and shows a reconnect
 * dialog when the poll fails. Saving runs Validate first, which checks lengths and replaces
 * accented letters in place. UpdateData then writes the cell models back to GeneralNames, calls
 * UpdateAsync and reloads. The isAmt8000 flag is set while loading and picks the length limit
 * Validate uses for the message lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Core.Models;

namespace Amt2k.Core.ViewModels
{
	public class MessagesGeneralViewModel : BaseCellViewModel
	{
		readonly IMessagesService _messagesService;
		readonly ICentralService _centralService;

		public MessagesGeneralViewModel(IMessagesService messagesService, ICentralService centralService)
		{
			Title = "Geral";
			ShowBottomBar = true;

			_messagesService = messagesService;
			_centralService = centralService;
		}

		/// <summary>
		/// The period is set before both start commands run, and the cells are loaded only after
		/// both periodic commands have been started.
		/// </summary>
		public async void Init()
		{
			// inicia o task timer e refreshcommand
			this.TimePeriodicTask = 10;
			this.StartPeriodicTaskCommand.Execute(null);
			this.StartPeriodicRefreshCommand.Execute(null);
			await ReloadData();
		}
		/// <summary>
		/// The IsBusy guard stops overlapping polls. IsBusy is cleared only inside the dispatched
		/// action, so it stays true until RefreshAsync, or the reconnect attempt, has finished. The
		/// loading dialog is hidden only when ConnectAsync reports success.
		/// </summary>
		public async override Task Refresh()
		{
			if(IsBusy)
				return;

			try
			{	
				// inicializa as variaveis
				this.IsBusy = true;
				// chama o refresh na thread da UI
				Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
				{
					// usa a central service para atualizar o status da central
					if(await _centralService.RefreshAsync())
						Mvx.Trace("... Menu Refreshed");
					else
					{
						
						// caso a conexão seja perdida, chama o dialog
						UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
						Mvx.Trace("... Connection Lost");
						if(await _centralService.ConnectAsync())
							UserDialogs.Instance.HideLoading();
					}
					this.IsBusy = false;
				});
			}
			catch (Exception ex) 
			{
				Mvx.Error(ex.Message);
			}
		}

		async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			var cells = new List<CellViewModel>();
			var data = await LoadData();
			cells.Add(new CellViewModel(data[0]){ CellDisplayText = "Nome da central de alarme" });
			if (data.Count > 1) {
				cells.Add (new CellViewModel(null){CellDisplayText = "Mensagem do teclado", CellIsGap = true});
				cells.Add (new CellViewModel (data [1]){CellDisplayText = "Linha 1"});
				cells.Add (new CellViewModel (data [2]){ CellDisplayText = "Linha 2" });
			}
			return cells.ToObservableCollection<CellViewModel>();
		}
		async Task<List<Amt2k.Protocol.Models.Item>> LoadData()
		{	
			await _messagesService.ReadAsync();
			// The flag is true when the wrapper holds any partition messages. Validate reads it to
			// allow 14 characters per message line instead of 12.
			isAmt8000 = _messagesService.Wrapper.PartitionsMessages.Count > 0;
			return _messagesService.Wrapper.GeneralNames;
		}
			
		/// <summary>
		/// Each over-long field adds one error line. A field within its limit has its accented
		/// lowercase letters replaced through the two parallel arrays, where the same index gives
		/// the replacement. For example "Ação" becomes "Acao". Uppercase accented letters are not
		/// in the table and stay as they are.
		/// </summary>
		bool Validate(){
			var isValid = false;
			var errors = new System.Text.StringBuilder();
			var chars = new char[]{'a','a','a','a','a','a','c','e','e','e','e','i','i','i','i','n','o','o','o','o','o','u','u','u','u','y','y' };
			var oldChars = new char[]{'à','á','â','ã','ä','å','ç','é','è','ê','ë','ì','í','î','ï','ñ','ò','ó','ô','ö','õ','ù','ú','û','ü','ý','ÿ' };
			// The central name is limited to 14 characters whatever the model.
			if (CellsVMs[0].ItemValue.Length > 14) {
				errors.AppendLine (CellsVMs [0].CellDisplayText + " deve conter 14 dígitos!");
			} else 
			{
				for(int x=0; x<oldChars.Length; x++)
					CellsVMs[0].ItemValue = CellsVMs[0].ItemValue.Replace(oldChars[x], chars[x]);
			}
			// Runs only when the message lines exist. Index 1 is the gap header, so only indexes 2
			// and 3 are checked.
			if (CellsVMs.Count > 1) {
				if (!isAmt8000) {
					if (CellsVMs [2].ItemValue.Length > 12) {
						errors.AppendLine (CellsVMs [2].CellDisplayText + " deve conter 12 dígitos!");
					} else 
					{
						for(int x=0; x<oldChars.Length; x++)
							CellsVMs[2].ItemValue = CellsVMs[2].ItemValue.Replace(oldChars[x], chars[x]);
					}
					if (CellsVMs [3].ItemValue.Length > 12) {
						errors.AppendLine (CellsVMs [3].CellDisplayText + " deve conter 12 dígitos!");
					} else 
					{
						for(int x=0; x<oldChars.Length; x++)
							CellsVMs[3].ItemValue = CellsVMs[3].ItemValue.Replace(oldChars[x], chars[x]);
					}
				} else {
					if (CellsVMs [2].ItemValue.Length > 14) {
						errors.AppendLine (CellsVMs [2].CellDisplayText + " deve conter 14 dígitos!");
					} else 
					{
						for(int x=0; x<oldChars.Length; x++)
							CellsVMs[2].ItemValue = CellsVMs[2].ItemValue.Replace(oldChars[x], chars[x]);
					}
					if (CellsVMs [3].ItemValue.Length > 14) {
						errors.AppendLine (CellsVMs [3].CellDisplayText + " deve conter 14 dígitos!");
					} else 
					{
						for(int x=0; x<oldChars.Length; x++)
							CellsVMs[3].ItemValue = CellsVMs[3].ItemValue.Replace(oldChars[x], chars[x]);
					}
				}
			}
			// All errors are shown together for 5000 ms, and any error blocks the save. Accents
			// already replaced in the fields that passed stay replaced.
			if (errors.Length > 0) {
				UserDialogs.Instance.ShowError (errors.ToString(), 5000);

			} else {
				isValid = true;
			}
			return isValid;
		}
		async Task ReloadData()
		{
			this.CellsVMs = await LoadCellVMs();
		}
		public async override Task ExecuteResetChangesCommand()
		{
			await ReloadData();
			await base.ExecuteResetChangesCommand();
		}
		/// <summary>
		/// Validation runs before the busy check, so accent replacement happens even when a save is
		/// already running.
		/// </summary>
		public async override Task ExecuteSaveChangesCommand()
		{
			if(!Validate())
				return;
			
			if (!IsBusy)
			{
				IsBusy = true;
				UserDialogs.Instance.ShowLoading (WordsAndPhrases.SavingMessage);
				await UpdateData();
				UserDialogs.Instance.HideLoading ();
				IsBusy = false;
			}
		}
		bool isAmt8000;
		/// <summary>
		/// The gap header cell carries a null model. The Find/Remove pair removes only the first
		/// null, which is enough for the single gap cell. Errors are cleared before UpdateAsync so
		/// the count afterwards reflects only this save, and only the first error is shown. The
		/// reload makes the cells match what the service holds after the update.
		/// </summary>
		async Task UpdateData()
		{
			try
			{
				var list = CellsVMs
					.Select(i=> i.CurrentItemModel)
					.ToList();
				var item = list.Find (x => x == null);
				list.Remove(item);
				_messagesService.Wrapper.GeneralNames = list;
				_centralService.Errors ().Clear ();
				await _messagesService.UpdateAsync();
				if(_centralService.Errors().Count > 0)
				{
					UserDialogs.Instance.ShowError(_centralService.Errors() [0], 5000);
				}
				await ReloadData();
			}
			catch(Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}
	}
}
