/*
 * Edit screen for the electric-fence event codes. It builds one cell per item from the event-codes
 * cache, checks edited values as hexadecimal codes and writes them back through the event-codes
 * service. Init sets the timer period, starts the periodic refresh and loads the cells. Each timer
 * tick calls Refresh, which checks the link to the central and reconnects when it is lost. The
 * static IsBusy flag, shared by every view model, keeps ticks and saves from overlapping.
 */
using System;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Color;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.ViewModels
{
	public class EventsCodesElectricFenceViewModel : BaseCellViewModel
	{
		private readonly IEventCodesService _eventCodesService;
		private readonly ICentralService _centralService;

		/// <summary>
		/// Initializes a new instance of the <see cref="Amt2k.Core.ViewModels.EventsCodesElectricFenceViewModel"/> class.
		/// </summary>
		/// <param name="eventCodesService">Event codes service.</param>
		/// <param name="centralService">Central service.</param>
		public EventsCodesElectricFenceViewModel(IEventCodesService eventCodesService,
												 ICentralService centralService)
		{
			Title = "Problema cerca elétrica";
			ShowBottomBar = true;
			_eventCodesService = eventCodesService;
			_centralService = centralService;
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public async void Init()
		{
			// Must come before the refresh command, since the timer reads this period in seconds
			// when it is created; the first tick fires at once.
			TimePeriodicTask = 10;
		
			this.StartPeriodicTaskCommand.Execute(null);
			this.StartPeriodicRefreshCommand.Execute(null);
		
			await ReloadData();

		}
		
		public async override Task Refresh()
		{
			if (!IsBusy)
			{
				try
				{
					// Set before dispatching and cleared only at the end of the main-thread
					// action, so later ticks skip while a refresh or reconnect is still running.
					IsBusy = true;
					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () => 
						{
							if ( await _centralService.RefreshAsync())
							{
								Mvx.Trace("... Menu Refreshed");
							}
							else
							{
								// The loading dialog is hidden only when ConnectAsync returns
								// true.
								UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
								Mvx.Trace("... Connection Lost");
								if (await _centralService.ConnectAsync())
								{
									UserDialogs.Instance.HideLoading();
								}
							}
						IsBusy = false; });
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
			foreach (Item item in await LoadData())
			{   
				// For example, an item named Cerca with Id 2 is shown as "Cerca 2".
				cells.Add(new CellViewModel(item){ CellDisplayText = string.Format("{0} {1:D}", item.Name,item.Id) } );
			}

			return cells.ToObservableCollection ();
		}

		private async Task<List<Item>> LoadData()
		{
			await _eventCodesService.ReadAsync();
			// If Wrapper is null here, the access throws and the exception leaves LoadData.
			return _eventCodesService.Wrapper.ElectricFence;
		}

		private bool Validate()
		{
			bool ok = false;
			StringBuilder stringBuilder = new StringBuilder ();

			// Collects one message per invalid cell so all errors appear together in a single
			// dialog shown for 5000 ms; an empty cell list passes.
			foreach (CellViewModel item in this.CellsVMs)
			{
			   if (!ValidationHelpers.IsValidEventCode (item.ItemValue)) 
			   {
			  		stringBuilder.AppendLine(string.Format ("Código de evento deve ser em Hexadecimal no " + item.ItemName + " "+ item.ItemId));	   	
			   }	 
			}

			if (stringBuilder.Length > 0)
			{
				UserDialogs.Instance.ShowError(stringBuilder.ToString(),5000);
			}
			else
			{
				ok = true;
			}

			return ok;
		}

		private async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs();
		}
		
		public override async Task ExecuteResetChangesCommand ()
		{

			await ReloadData ();
			await base.ExecuteResetChangesCommand ();
		}
		

		public override async Task ExecuteSaveChangesCommand()
		{
			// Validate runs first, so its errors are reported even when a refresh holds IsBusy and
			// nothing is saved.
			if (Validate () && !IsBusy) 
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
				List<Item>  items = this.CellsVMs.Select(i => i.CurrentItemModel).ToList();

				// Replaces the whole ElectricFence list with the cells' current models, in cell
				// order.
				_eventCodesService.Wrapper.ElectricFence = items;

				await _eventCodesService.UpdateAsync();

				// Rebuilds the cells from the cache so the screen shows what was stored; errors
				// are traced here, so the caller still hides the loading dialog.
				await ReloadData();
			} 
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}
		

	}

}
