/*
 * Presents the PGM names kept in the messages service wrapper as editable cells labelled "PGM"
 * with a running number, and saves them back. Data flows from ReadAsync into the wrapper's
 * PgmsNames list, into one CellViewModel per item, and back again when UpdateData collects each
 * cell's CurrentItemModel in the same order. Validate must pass before the busy check and the save
 * run, and every save ends by reading the data again. Refresh keeps the link to the central unit
 * alive on a periodic timer and shares IsBusy with the save path.
 */
using System;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Text;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Item = Amt2k.Protocol.Models.Item;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
	public class MessagesPgmNamesViewModel :  BaseCellViewModel
	{
		#region Attributes
		private readonly IMessagesService _messagesService;
		private readonly ICentralService _centralService;
		#endregion

		#region Constructors
		public MessagesPgmNamesViewModel(IMessagesService messagesService, ICentralService centralService)
		{
			Title = "Nomes das PGM's";
			ShowBottomBar = true;

			_messagesService = messagesService;
			_centralService = centralService;
		}
		#endregion

		#region Public
		/// <summary>
		/// This sets up the periodic task and refresh before loading. Because the method is async
		/// void, any failure in ReloadData is not seen by the caller.
		/// </summary>
		public async void Init()
		{
			TimePeriodicTask = 10d;
			StartPeriodicTaskCommand.Execute();
			StartPeriodicRefreshCommand.Execute();

			await ReloadData();
		}
		#endregion

		#region Override
		public override async Task Refresh()
		{
			if (IsBusy == false)
			{
				try
				{
					IsBusy = true;

					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () => {
						var isConnected = await _centralService.RefreshAsync();
						if (isConnected == true)
						{
							Mvx.Trace("... Menu Refreshed");
						}
						else
						{
							UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
							Mvx.Trace("... Connection Lost");
							var onLine = await _centralService.ConnectAsync();
							if (onLine == true)
							{
								UserDialogs.Instance.HideLoading();
							}
						}
						IsBusy = false;
					});
				}
				catch (Exception ex)
				{
					Mvx.Error(ex.Message);
				}
			}
		}
		#endregion		

		#region Data
		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			var cells = new List<CellViewModel>();
			var items = await LoadData();

			int i = 1;
			foreach (var item in items)
			{
				// Cells are numbered in the order the service returns them, so the label "PGM  2"
				// (with a double space) marks the second entry, not a stored index.
				var cell = new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", "PGM ", i) };
				cells.Add(cell);
				++i;
			}
			return cells.ToObservableCollection();
		}

		private async Task<List<Item>> LoadData()
		{
			await _messagesService.ReadAsync();

			return _messagesService.Wrapper.PgmsNames;
		}
		#endregion

		#region Validate
		private bool Validate()
		{
			var isValid = false;
			var errors = new StringBuilder();

			var invalidChars = new char[] { 'a', 'a', 'a', 'a', 'a', 'a', 'c', 'e', 'e', 'e', 'e', 'i', 'i', 'i', 'i', 'n', 'o', 'o', 'o', 'o', 'o', 'u', 'u', 'u', 'u', 'y', 'y' };
			var charsToReplace = new char[] { 'à', 'á', 'â', 'ã', 'ä', 'å', 'ç', 'é', 'è', 'ê', 'ë', 'ì', 'í', 'î', 'ï', 'ñ', 'ò', 'ó', 'ô', 'ö', 'õ', 'ù', 'ú', 'û', 'ü', 'ý', 'ÿ' };

			var cellsToValidate = CellsVMs.Where(cell => cell.ItemValue != "");
			foreach (var cell in cellsToValidate)
			{
				// Names up to 14 characters are allowed; each longer non-empty name adds one line
				// to the error text.
				if (cell.ItemValue.Length > 14)
				{					
					errors.AppendLine("O nome do " + cell.CellDisplayText + " deve conter 14 dígitos!");
				}
				// The pairs are replaced one at a time across all 27 index positions. Each swap
				// replaces one character with one character, so the length checked above does not
				// change.
				for (var i = 0; i < charsToReplace.Length; i++)
				{
					cell.ItemValue = cell.ItemValue.Replace(charsToReplace[i], invalidChars[i]);
				}
			}

			if (errors.Length > 0)
			{
				UserDialogs.Instance.ShowError(errors.ToString(), 5000);
			}
			else
			{
				isValid = true;
			}

			return isValid;
		}
		#endregion

		#region Commands
		private async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs();
		}

		public override async Task ExecuteResetChangesCommand()
		{
			await ReloadData();
			await base.ExecuteResetChangesCommand();
		}

		public override async Task ExecuteSaveChangesCommand()
		{
			// A false result from Validate means the error dialog was already shown, and the
			// method ends without touching IsBusy.
			if (Validate() == true)
			{
				if (IsBusy == false)
				{
					IsBusy = true;
					UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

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
				// The cells' order decides the order of the list written back, which matches the
				// order LoadData returned.
				var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
				_messagesService.Wrapper.PgmsNames = items;

				_centralService.Errors().Clear();
				await _messagesService.UpdateAsync();

				// Errors from UpdateAsync surface only through the central service's error list.
				// Exceptions are only traced, and the caller then hides the loading dialog as
				// usual.
				if (_centralService.Errors().Count > 0)
				{
					UserDialogs.Instance.ShowError(_centralService.Errors()[0], 5000);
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
