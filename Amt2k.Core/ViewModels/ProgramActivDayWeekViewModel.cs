/*
 * Lists the days of the programmed-activation schedule as navigation cells, under a fixed title.
 * Init starts the periodic tasks and loads the cells, and loading reads the schedule from the
 * service each time. Tapping a day opens the detail screen with the day's name and its position in
 * the list, and the detail screen uses that position to find the same day again after its own
 * read. Refresh only keeps the connection to the central service alive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Localization;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross;
using Cirrious.MvvmCross.ViewModels;
using Sockets.Plugin;
using Sockets.Plugin.Abstractions;

namespace Amt2k.Core.ViewModels
{
	public class ProgramActivDayWeekViewModel : BaseCellViewModel
	{
		readonly IProgrammedActivationService _progActivationService;
		readonly ICentralService _centralService;

		public ProgramActivDayWeekViewModel (IProgrammedActivationService progActivationService , ICentralService centralService)
		{
			_progActivationService = progActivationService;
			_centralService = centralService;
			Title = "Dias da semana";
		}

		public async void Init ()
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute();
			StartPeriodicRefreshCommand.Execute();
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
		/// One description cell per day, in the order of the service's Days list.
		/// </summary>
		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			var cells = new List<CellViewModel>();

			var days = await LoadData();
			foreach (var item in days)
			{
				cells.Add(new CellViewModel()
					{
						CellDisplayText = item.Name,
						CellIsDescription = true,
						ItemCommand = new MvxCommand(() =>
							{
								// The index comes from days.IndexOf(item) when the cell is tapped.
								// It is the position the detail screen uses in its own Days list,
								// so both lists must keep the same order.
								this.ShowViewModel<ProgramActivDaysWeekGenericViewModel>(new DetailParameters{Name = item.Name , Index = days.IndexOf(item)});
							})
					});
			}

			return cells.ToObservableCollection();
		}

		/// <summary>
		/// Reads the schedule from the device before returning the wrapper's Days, so each reload
		/// reflects the device's current state.
		/// </summary>
		private async Task<List<Day>> LoadData()
		{
			await _progActivationService.ReadAsync();
			return _progActivationService.Wrapper.Days;
		}

		private async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs();
		}

		}
	}
