/*
 * Edits one user's password and permission items, chosen by index from the password service's
 * UsersPasswords list. Init stores the name and index from DetailParameters, starts the periodic
 * commands and builds cells from that user's UserInfo. Refresh polls the central as the other
 * detail screens do. Saving validates the entry cells, then rebuilds a User from the non-null cell
 * models and stores it at the same index and in the wrapper's changed-user fields before
 * UpdateAsync. Save errors are gathered in the shared protocol error list on DataService and shown
 * once the loading dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using System.Text;
using Amt2k.Core.Services;

namespace Amt2k.Core.ViewModels
{
	public class PasswordGenericUserViewModel : BaseCellViewModel
	{
		readonly IPasswordService _passwordService;
		readonly ICentralService _centralService;
		/// <summary>
		/// This is the position in UsersPasswords. It is used both to read the user in LoadCellVMs
		/// and to write the replacement in UpdateData.
		/// </summary>
		private int index;
		private string username;

		public PasswordGenericUserViewModel(IPasswordService passwordService,
			ICentralService centralService)
		{
			_passwordService = passwordService;
			_centralService = centralService;
		}

		/// <summary>
		/// The same name becomes the title and the name of the User built on save. Cells are loaded
		/// last, after the periodic commands have started.
		/// </summary>
		public async void Init(DetailParameters parameters)
		{
			this.TimePeriodicTask = 10;
			this.StartPeriodicTaskCommand.Execute(null);
			this.StartPeriodicRefreshCommand.Execute(null);
			Title = parameters.Name;
			username = parameters.Name;
			index = parameters.Index;
			ShowBottomBar = true; 
			await ReloadData();
		}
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
						//  tenta se reconectar
						if(await _centralService.ConnectAsync())
							//  dismiss da dialog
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
		/// <summary>
		/// Raising the change notification lets the bound list update when a reload replaces the
		/// whole collection.
		/// </summary>
		public ObservableCollection<CellViewModel> CellsVMs
		{
			get {
				return this._cellsVMs; 
			}
			set {
				this._cellsVMs = value;
				this.RaisePropertyChanged (() => CellsVMs);
			}
		}
		/// <summary>
		/// Iterates the cells list kept from the last load, which holds the same instances as
		/// CellsVMs. Gap cells are skipped before CurrentItemModel is touched, because their model
		/// is null. Only entry cells are checked.
		/// </summary>
		bool Validate(){
			var isValid = false;
			var errors = new System.Text.StringBuilder();
			for (int x = 0; x < cells.Count; x++) {
				if (!cells [x].CellIsGap && cells [x].CurrentItemModel.TargetType == ItemType.entry) {
					if ((cells [x].CurrentItemModel.Key == ItemKeys.TemporaryPassword)) {
						// A non-empty, non-numeric value fails. The second clause can add the
						// error only when the value is null.
						if ((cells [x].ItemValue != "" && !ValidationHelpers.IsNumber (cells [x].ItemValue)) || (!ValidationHelpers.IsValidFourDigits(cells [x].ItemValue) && cells [x].ItemValue == null))
							errors.AppendLine ("Senha temporária deve conter 4 dígitos numéricos!");
					}
					if ((cells [x].CurrentItemModel.Key == ItemKeys.Password)) {
						// An empty password passes. Otherwise it must be numeric and accepted by
						// IsValidFourDigits, so "12a4" fails.
						if ((cells [x].ItemValue != "" && !ValidationHelpers.IsNumber (cells [x].ItemValue)) || (!ValidationHelpers.IsValidFourDigits (cells [x].ItemValue) && cells [x].ItemValue != ""))
							errors.AppendLine ("Senha deve conter 4 dígitos numéricos!");
					}
					if ((cells [x].CurrentItemModel.Key == ItemKeys.ExpirationTimeForTemporaryPassword)) {
						// Empty passes. Otherwise the value must be numeric and accepted by
						// IsValid0at1000.
						if (!ValidationHelpers.IsNumericOrEmpty(cells [x].ItemValue) || (!ValidationHelpers.IsValid0at1000 (cells [x].ItemValue) && cells [x].ItemValue != ""))
							errors.AppendLine ("O tempo de expiração deve ser maior ou igual a 1 e menor ou igual a 1000!");
					}
					// Looks one cell ahead: when the next cell's key is SecondPassword, this entry
					// must be empty or exactly 4 characters, so "123" fails. The check is skipped
					// once any error exists, so the same message is not added twice, and the next
					// model is null-checked because gap cells have none.
					if (x + 1 < cells.Count) {
						if (cells [x + 1].CurrentItemModel != null) {
							if(cells[x + 1].CurrentItemModel.Key == ItemKeys.SecondPassword)
							{
								if(errors.Length == 0)
								{
									if (cells [x].ItemValue.Length > 0 && cells [x].ItemValue.Length != 4)
										errors.AppendLine ("Senha deve conter 4 dígitos numéricos!");
								}
							}
						}
					}
				}
			}
			if (errors.Length > 0) 
			{
				UserDialogs.Instance.ShowError (errors.ToString(), 5000);
			} else {
				isValid = true;
			}
			return isValid;
		}
		List<CellViewModel> cells;
		ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();

		async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			cells = new List<CellViewModel>();

			var note = new Item();
			note.Key = ItemKeys.Unknown;
			note.Value = "* Nota: Para aplicativo, usuário com permissão de Pânico Audível também possui para Pânico Silencioso.";
			note.TargetType = ItemType.text;
			
			var data = await LoadData();
			// One cell is made per UserInfo item of the selected user. A gap header is inserted
			// just before the PGMActivation checkbox.
			foreach (var item in data[index].UserInfo) {
				if (item.TargetType == ItemType.checkbox) {
					if((item.Key == ItemKeys.PGMActivation)){
						cells.Add(new CellViewModel(null){CellIsGap = true, CellDisplayText = "PGM de Usuário"});
					}

					// When the users list has exactly 29 entries, PanicAlert gets a combined
					// audible/silent label and PanicSilent gets no cell. Because UpdateData builds
					// UserInfo from the cells, PanicSilent is then left out of the saved user.
					if(data.Count == 29){			
						if (item.Key == ItemKeys.PanicAlert) {
							// The toggle flips between the strings "true" and "false". Any other
							// value becomes "true".
							cells.Add (new CellViewModel (item) {	CellDisplayText = "Pânico Audível/Silencioso", ItemCommand =new MvxCommand<CellViewModel>(cell => {cell.ItemValue = (cell.ItemValue == "true" ? "false" : "true");})});
						}
						else if(item.Key == ItemKeys.PanicSilent)
						{}
						else{
							cells.Add (new CellViewModel (item) { CellDisplayText = item.Name, ItemCommand =new MvxCommand<CellViewModel>(cell => {cell.ItemValue = (cell.ItemValue == "true" ? "false" : "true");})});
						}
					}else{
						cells.Add (new CellViewModel (item) {	CellDisplayText = item.Name, ItemCommand =new MvxCommand<CellViewModel>(cell => {cell.ItemValue = (cell.ItemValue == "true" ? "false" : "true");})
						});
					}

				} else {
					cells.Add (new CellViewModel (item){ CellDisplayText = item.Name });
				}
			}
				
			return cells.ToObservableCollection<CellViewModel>();
		}

		async Task<List<User>> LoadData()
		{	
			await _passwordService.ReadAsync();
			return _passwordService.PasswordWrapper.UsersPasswords;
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
		/// The shared error list is cleared before saving so only errors from this save are shown.
		/// It is read after the loading dialog hides and cleared again once shown.
		/// </summary>
		public async override Task ExecuteSaveChangesCommand()
		{
			if (!Validate())
				return;
			
			if (!IsBusy)
			{
				IsBusy = true;
				DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList.Clear();
				UserDialogs.Instance.ShowLoading (WordsAndPhrases.SavingMessage);
				await UpdateData();
				UserDialogs.Instance.HideLoading ();
				IsBusy = false;
				var sbErrors = new StringBuilder ();
				foreach (var e in DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList) {
					sbErrors.AppendLine (e);
				}
				if (sbErrors.Length > 0) {
					DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList.Clear ();
					UserDialogs.Instance.ShowError (sbErrors.ToString (), 5000);
				}
			}
		}
		/// <summary>
		/// The loop removes every null model, one per gap header, before the list becomes the new
		/// UserInfo. changedUser and indexChangedUser are set before UpdateAsync, which follows
		/// them. On an exception the message goes into the shared error list so
		/// ExecuteSaveChangesCommand can display it.
		/// </summary>
		async Task UpdateData()
		{
			try
			{
				var list = CellsVMs
					.Select(i=> i.CurrentItemModel).ToList();
				while(list.Contains(null))
				{
					list.Remove(null);
				}

				var user = new User (username);
				user.UserInfo = list;
				_passwordService.PasswordWrapper.UsersPasswords [index] = user;
				_passwordService.PasswordWrapper.changedUser = user.UserInfo;
				_passwordService.PasswordWrapper.indexChangedUser = index;

				await _passwordService.UpdateAsync ();
				await ReloadData ();
			}
			catch(Exception ex)
			{
				Mvx.Trace(ex.Message);
				DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList.Add(ex.Message);
			}
		}
	}
}
