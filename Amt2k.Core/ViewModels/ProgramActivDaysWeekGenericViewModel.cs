/*
 * Edits the items of one day in the programmed-activation schedule. Init stores the day's position
 * in the Days list, and each load reads the schedule and builds one cell per item of that day.
 * SWITCH items toggle when tapped, and all other items show as plain cells. Saving first checks
 * the two time fields by their position, then puts every cell's item back into that day, sends the
 * whole schedule and reloads from the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Localization;
using Cirrious.CrossCore.Plugins;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Sockets.Plugin.Abstractions;
using Sockets.Plugin;

namespace Amt2k.Core.ViewModels
{
	public class ProgramActivDaysWeekGenericViewModel : BaseCellViewModel
	{
		readonly IProgrammedActivationService _progActivationService;
		readonly ICentralService _centralService;
		/// <summary>
		/// Kept in addition to CellsVMs so that Validate can reach cells by position. LoadCellVMs
		/// replaces it on every reload.
		/// </summary>
		List<CellViewModel> cells;
		int index; 
		public ProgramActivDaysWeekGenericViewModel (IProgrammedActivationService progActivationService, ICentralService centralService)
		{
			_progActivationService = progActivationService;
			_centralService = centralService;

			ShowBottomBar = true;

		}

		public async void Init (DetailParameters parameters)
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute();
			StartPeriodicRefreshCommand.Execute();

			// The day's position in the service's Days list, as it was computed by the list
			// screen.
			index = parameters.Index;
			Title = parameters.Name;

			await ReloadData();
		}

		public override async Task Refresh ()
		{
			if (!IsBusy)
			{
				try
				{
					IsBusy = true;
					var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
					dispatcher.RequestMainThreadAction(async () => {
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
				catch (Exception e)
				{
					Mvx.Error (e.Message);
				}    
			}
		}

		/// <summary>
		/// Checks the two time items by position: cells[1] is the auto-activation time and cells[3]
		/// is the auto-deactivation time, so the day must have at least four items in this order. A
		/// value such as "10:25" is in the expected form. Both messages can appear together in one
		/// error dialog.
		/// </summary>
		private bool Validate ()
		{
			var result = false;

			var s = new StringBuilder();
			if (!ValidationHelpers.IsValidHour(cells[1].ItemValue))
			{
				s.AppendLine("O horário da auto-ativação não é válido, deve seguir o seguinte exemplo: 10:25!");
			}
			if (!ValidationHelpers.IsValidHour(cells[3].ItemValue))
			{
				s.AppendLine("O horário da auto-desativação não é válido, deve seguir o seguinte exemplo: 23:25!");
			}

			if (s.Length > 0)
			{
				UserDialogs.Instance.ShowError(s.ToString(), 5000);
			}
			else
			{
				result = true;
			}
			return result;
		}

		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			cells = new List<CellViewModel>();
			var days = await LoadData();
			// A fresh read can return a Days list with a different count, and then this index may
			// point to a different day or be out of range.
			var day = days[index];

			foreach (var item in day.Items)
			{
				if (item.TargetType == ItemType.SWITCH)
				{
					cells.Add(new CellViewModel(item)
						{
							CellDisplayText = item.Name,
							ItemCommand = new MvxCommand<CellViewModel>((cell) =>
								{
									// Flips the cell's value between the strings "true" and
									// "false"; any other value becomes "true".
									cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
								})
						});
				}
				else
				{
					cells.Add(new CellViewModel(item)
						{
							CellDisplayText = item.Name,
						});
				}
			}

			return cells.ToObservableCollection();
		}

		private async Task<List<Day>> LoadData()
		{
			await _progActivationService.ReadAsync();
			return _progActivationService.Wrapper.Days;
		}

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
			// Validation runs before the busy check, so an invalid form shows its error even while
			// a save is already running.
			if (Validate())
			{
				if (!IsBusy)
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
			try{

				// Replaces the whole item list of this day with the cells' item models in cell
				// order, then sends the full schedule.
				var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
				_progActivationService.Wrapper.Days[index].Items = items;
				await _progActivationService.UpdateAsync();

				await ReloadData();
			}catch(Exception e)
			{
				// Failures are traced and also shown to the user with the exception message for
				// five seconds.
				Mvx.Trace(e.Message);
				UserDialogs.Instance.ShowError("Não foi possível salvar as alterações.\n" + e.Message, 5000);
			}
		}
	}
}
