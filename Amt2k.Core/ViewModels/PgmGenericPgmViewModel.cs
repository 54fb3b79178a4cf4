/*
 * Shows the menu for one PGM as navigation cells, and which entries appear depends on the PGM's
 * own data and on the first firmware entry reported by the online service. Init must finish in
 * order: it stores the navigation JSON, resolves the JSON converter, reads the firmware list and
 * then builds the cells. Building the cells deserializes the stored JSON again each time, so a
 * reset redraws the menu from the same snapshot passed in at navigation. Refresh only keeps the
 * connection to the central service alive and reconnects when it drops.
 */
using System;
using System.Collections.Generic;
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
	public class PgmGenericPgmViewModel : BaseCellViewModel
	{
		IMvxJsonConverter _jsonConverter;
		readonly ICentralService _centralService;
		List<Item> firmware;
		/// <summary>
		/// Set once in Init from the navigation parameters and never reread from the device, so
		/// every rebuild works from this same serialized PGM.
		/// </summary>
		string _pgmDetailsJson = string.Empty;
		private readonly IOnlineService _onlineService;

		public PgmGenericPgmViewModel ( ICentralService centralService , IOnlineService onlineService)
		{
		
			_centralService = centralService;
			_onlineService = onlineService;
		}

		public async void Init (DetailParameters detailParameters)
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute();
			StartPeriodicRefreshCommand.Execute();
			Title = detailParameters.Name;
			_pgmDetailsJson = detailParameters.SerializedObject;
			// The converter and the firmware list must both exist before LoadCellVMs runs, because
			// LoadItems uses the converter and LoadCellVMs reads firmware[0].
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();
			firmware = (await _onlineService.ReadFirmware()).FirmwareList;

			CellsVMs = await LoadCellVMs();
		}

		public override async Task Refresh ()
		{
			// IsBusy is cleared only at the end of the main-thread action, so Refresh returns
			// early and later calls are skipped until that action completes.
			if (!IsBusy)
			{
				try
				{
					IsBusy = true;
					var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();
					dispatcher.RequestMainThreadAction(async () => 
					{
						if (await _centralService.RefreshAsync())
						{
							Mvx.Trace("... Menu Refreshed");
						}
						else
						{
							// When the refresh fails, a loading dialog saying it is reconnecting
							// stays up and is hidden only if ConnectAsync returns true.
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
				catch (Exception e)
				{
					Mvx.Error (e.Message);
				}  
			}
		}

		/// <summary>
		/// The Mode entry is always added, Event only when the PGM has an ActivationEvent, and the
		/// remaining entries depend on firmware[0].Value; every entry navigates with the PGM's Id
		/// and Name.
		/// </summary>
		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{

			var cells = new List<CellViewModel>();

			var pgm = await LoadItems();

			if(pgm.ActivationEvent != null) {
				cells.Add(new CellViewModel(null)
					{
						CellDisplayText = "Evento",
						CellIsDescription = true,
						ItemCommand = new MvxCommand(() =>
							{
								this.ShowViewModel<PgmEventViewModel>(new DetailParameters{Index = pgm.Id, Name = pgm.Name});
							})
				});
			}
			cells.Add(new CellViewModel(null)
				{
					CellDisplayText = "Modo",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() =>
						{
							this.ShowViewModel<PgmModeViewModel>(new DetailParameters{Index = pgm.Id, Name = pgm.Name});
						})
			});

			// The Time entry appears for either of the two model strings compared here.
			if(firmware[0].Value == "AMT 8000" || firmware[0].Value == "ANM 24 NET")
			{
				cells.Add(new CellViewModel(null)
				{
					CellDisplayText = "Tempo",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() =>
						{
							this.ShowViewModel<PgmTimeViewModel>(new DetailParameters{Index = pgm.Id, Name = pgm.Name});
						})
				});
			}
			// The Id limit means that on the matching model a PGM with Id 3 gets the Partitions
			// entry and one with Id 4 does not.
			if(firmware[0].Value == "AMT 4010 Smart" && pgm.Id<=3)
			{
				cells.Add(new CellViewModel(null)
					{
						CellDisplayText = "Partições",
						CellIsDescription = true,
						ItemCommand = new MvxCommand(() =>
							{
								this.ShowViewModel<PgmPartitionViewModel>(new DetailParameters{Index = pgm.Id, Name = pgm.Name});
							})
					});
			}
			// A single model string adds three entries in this order: partition, on/off schedule
			// and holidays.
			if(firmware[0].Value == "AMT 8000")
			{
				cells.Add(new CellViewModel(null)
					{
						CellDisplayText = "Partição",
						CellIsDescription = true,
						ItemCommand = new MvxCommand(() =>
							{
								this.ShowViewModel<PgmPartitionViewModel>(new DetailParameters{Index = pgm.Id, Name = pgm.Name});
							})
					});
				cells.Add(new CellViewModel(null)
					{
						CellDisplayText = "Hora Ligar/Desligar",
						CellIsDescription = true,
						ItemCommand = new MvxCommand(() =>
							{
								this.ShowViewModel<PgmScheduledOnOffWeekDaysViewModel>(new DetailParameters{Index = pgm.Id, Name = pgm.Name});
							})
					});
				cells.Add(new CellViewModel(null)
					{
						CellDisplayText = "Feriados",
						CellIsDescription = true,
						ItemCommand = new MvxCommand(() =>
							{
								this.ShowViewModel<PgmHolydaysViewModel>(new DetailParameters{Index = pgm.Id, Name = pgm.Name});
							})
					});
			}
			return cells.ToObservableCollection();
		}

		private async Task<Pgm> LoadItems()
		{
			// Deserialization runs on a task started by Task.Factory.StartNew, and the awaited
			// result is a new Pgm object built from the stored JSON.
			return await Task.Factory.StartNew(() => _jsonConverter.DeserializeObject<Pgm>(_pgmDetailsJson));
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
			// The busy check stops a second save from overlapping the first, and the loading
			// dialog stays up while UpdateData runs.
			if (!IsBusy)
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

		}

									
	}
}
