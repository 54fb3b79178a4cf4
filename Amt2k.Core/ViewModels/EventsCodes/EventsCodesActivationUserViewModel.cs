/*
 * Edits the per-user activation event codes, with one cell for each item in the event-codes
 * service's UserActivation list. Loading reads the service, labels each item by its Id, gives four
 * reserved Ids role names, and replaces CellsVMs. Saving validates every cell's code, copies the
 * cells' models into the wrapper list, calls UpdateAsync and reloads. Refresh runs on the base
 * class's timer to keep the connection alive. IsBusy is shared, so Refresh and save skip while the
 * other runs.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
	public class EventsCodesActivationUserViewModel : BaseCellViewModel
	{
		private readonly IEventCodesService _eventCodesService;
		private readonly ICentralService _centralService;

		public EventsCodesActivationUserViewModel(IEventCodesService eventCodesService, ICentralService centralService)
		{
			Title = "Ativação pelo usuário";
			ShowBottomBar = true;
			_eventCodesService = eventCodesService;
			_centralService = centralService;
		}

		public async void Init()
		{
			// The interval is set before the periodic commands start. The async void method lets
			// the load finish after the caller returns.
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute(null);
			StartPeriodicRefreshCommand.Execute(null);

			await ReloadData();
		}

		public override async Task Refresh()
		{
			if (!IsBusy)
			{
				try
				{
					IsBusy = true;

					// IsBusy is cleared only inside this lambda, after the refresh or reconnect
					// completes. The surrounding catch sees only dispatch errors.
					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
						{
							if (await _centralService.RefreshAsync())
							{
								Mvx.Trace("... Menu Refreshed");
							}
							else
							{
								UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
								Mvx.Trace("... Connection Lost");
								if (await _centralService.ConnectAsync())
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

		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			List<CellViewModel> cells = new List<CellViewModel>();
			var items = await LoadData();
			// Each label is Name, a space, then a suffix. Because Id is a string, the D specifier
			// leaves it unchanged, so an Id of "05" gives "Name 05". Ids 00, 97, 98 and 99 get the
			// role texts below instead of the number.
			foreach (var item in items)
			{
				if (item.Id == "00")
				{
					cells.Add(new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", item.Name, "Master") });
				}
				else if (item.Id == "97")
				{
					cells.Add(new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", item.Name, "Coação") });
				}
				else if (item.Id == "99")
				{
					cells.Add(new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", item.Name, "Instalador") });
				}
				else if (item.Id == "98")
				{
					cells.Add(new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", item.Name, "Configuração Remota") });
				}
				else
				{
					cells.Add(new CellViewModel(item) { CellDisplayText = string.Format("{0} {1:D}", item.Name, item.Id) });
				}
			}

			return cells.ToObservableCollection();
		}

		private async Task<List<Item>> LoadData()
		{
			await _eventCodesService.ReadAsync();
			return _eventCodesService.Wrapper.UserActivation;
		}

		/// <summary>
		/// Picks the rule from the list size. With fewer than 100 cells, every code is checked by
		/// IsValidEventCode; otherwise, every code is checked by IsValidEventCode3Digits. The size
		/// test does not depend on the cell, so one rule covers the whole list. All failures go
		/// into one error dialog.
		/// </summary>
		bool Validate()
		{
			bool valid = false;
			StringBuilder message = new StringBuilder();

			foreach (var cell in CellsVMs)
			{
				if (CellsVMs.Count < 100)
				{
					if (!Core.Helpers.ValidationHelpers.IsValidEventCode(cell.ItemValue))
						message.AppendLine(string.Format("Código de evento deve ser em Hexadecimal no {0}", cell.CellDisplayText));
				}
				else if (!Core.Helpers.ValidationHelpers.IsValidEventCode3Digits(cell.ItemValue))
					message.AppendLine(string.Format("Código de evento deve ser um valor de 0 a 9 e de B a F no {0}", cell.CellDisplayText));

			}

			if (message.Length > 0)
				UserDialogs.Instance.ShowError(message.ToString());
			else
				valid = true;

			return valid;
		}

		private async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs();
		}

		public override async Task ExecuteResetChangesCommand()
		{
			// Reloads from the device, dropping unsaved edits, before the base reset runs.
			await ReloadData();
			await base.ExecuteResetChangesCommand();
		}

		public override async Task ExecuteSaveChangesCommand()
		{
			// Validation and its dialog run before the IsBusy test.
			if (Validate() && !IsBusy)
			{
				IsBusy = true;
				UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
				await UpdateData();
				UserDialogs.Instance.HideLoading();
				IsBusy = false;
			}
		}

		private async Task UpdateData()
		{
			try
			{
				// Cells are written back in display order, the same order in which the wrapper
				// list was read.
				List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
				_eventCodesService.Wrapper.UserActivation = items;
				await _eventCodesService.UpdateAsync();
				await ReloadData();
			}
			catch (Exception ex)
			{
				// Failures are only traced: no dialog is shown, and the reload is skipped if
				// UpdateAsync throws.
				Mvx.Trace(ex.Message);
			}
		}
	}
}
