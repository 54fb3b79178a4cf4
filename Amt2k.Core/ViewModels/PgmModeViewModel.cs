/*
 * Edits the operation mode of one PGM as a group of radio cells. Init records the one-based PGM
 * index and the firmware list, and LoadCellVMs reads the PGMs from the service and then builds the
 * options for that firmware and that PGM. Saving writes the selected option's Id into the
 * service's in-memory OperationMode, sends it with the update call that fits the firmware, and
 * then reloads the cells from a fresh read. Refresh only keeps the connection to the central
 * service alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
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
	public class PgmModeViewModel : BaseCellViewModel
	{
		IMvxJsonConverter _jsonConverter;
		readonly IPgmService _pgmService;
		readonly ICentralService _centralService;
		/// <summary>
		/// One-based index, because every PGMs lookup subtracts one; Id 4 reads PGMs[3].
		/// </summary>
		int pgmId;
		private readonly IOnlineService _onlineService;
		List<Item> firmware;
		string _itemDetailsJson = string.Empty;
		public PgmModeViewModel (IPgmService pgmService , ICentralService centralService, IOnlineService onlineService)
		{
			_pgmService = pgmService;
			_centralService = centralService;
			_onlineService = onlineService;
			ShowBottomBar = true;

		}

		public async void Init (DetailParameters detailParameters)
		{
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute();
			StartPeriodicRefreshCommand.Execute();
			Title = detailParameters.Name;
			pgmId = detailParameters.Index;
			firmware = (await _onlineService.ReadFirmware()).FirmwareList;


			CellsVMs = await LoadCellVMs();
		}

		public override async Task Refresh ()
		{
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

		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			List<CellViewModel> cells = new List<CellViewModel>();
			// The default option list is replaced when the first firmware entry matches one of the
			// two model strings.
			List<RadioOption> opts = RadioOption.PgmMode;
			var item = await LoadData();
			if(firmware[0].Value == "ANM 24 NET")
			{
				opts = RadioOption.PgmModeAnm24Net;
			}
			else if (firmware[0].Value == "AMT 8000")
			{
				opts = RadioOption.PgmModeAmt8000;
			}
			// For PGM 4 and above on firmware other than the excluded model, the last option
			// depends on the activation event. With five options, an event value of 70 leaves only
			// the fifth option, while a value of 10 leaves the first four.
			if(pgmId>=4 && firmware[0].Value != "AMT 8000")
			{
				if(Convert.ToInt32(_pgmService.Wrapper.PGMs[pgmId - 1].ActivationEvent.Value)>=69)
				{
					opts = new List<RadioOption>{ opts[opts.Count-1]};
				}
				else
				{
					opts.Remove(opts[opts.Count-1]);
				}

			}


			foreach (var o in opts)
			{
				// Each option becomes a radio Item whose Value is "true" only where the option Id
				// equals the stored mode value. Its Id keeps the option Id so that saving can read
				// it back.
				var i = new Item
					{
						Id = o.Id,
						Key = item.Key,
						Value = (o.Id == item.Value) ? "true" : "false",
						TargetType = ItemType.RADIO
					};

				cells.Add(new CellViewModel(i)
					{
						CellDisplayText = o.Name,
						ItemCommand = new MvxCommand<CellViewModel>((cell) =>
							{
								// CheckRadioButton runs over the whole list before the clicked
								// cell's value is flipped.
								cells = CheckRadioButton(cells);
								cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
							})
					});
			}

			return cells.ToObservableCollection();
		}

		/// <summary>
		/// Reads the PGMs from the device first, so the mode returned reflects the device's current
		/// state and not earlier unsaved edits.
		/// </summary>
		private async Task<Item> LoadData()
		{
			await _pgmService.ReadAsync();
			return _pgmService.Wrapper.PGMs[pgmId-1].OperationMode;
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
			try{
				// Takes the first cell marked "true" and copies its option Id into Value. If no
				// cell is marked, item is null, the next member access throws, and the catch below
				// only traces the exception.
				var item = CellsVMs.Where(i => i.ItemValue == "true").Select(i => new Item{ Key = i.CurrentItemModel.Key, Value = i.CurrentItemModel.Id, TargetType = i.CurrentItemModel.TargetType }).FirstOrDefault();

				if(firmware[0].Value == "ANM 24 NET"){
					// On that firmware, mode "0" together with activation event "2" is rejected
					// with an error and nothing is written or sent.
					if(item.Value == "0" && _pgmService.Wrapper.PGMs[pgmId-1].ActivationEvent.Value == "2"){
						UserDialogs.Instance.ShowError("Configuração inválida!",2000);
						return;
						} else {
						_pgmService.Wrapper.PGMs[pgmId-1].OperationMode.Value = item.Value;
						}
				} else {
				_pgmService.Wrapper.PGMs[pgmId-1].OperationMode.Value = item.Value;
				}
				
				var success = false;
				// The two model strings send only this PGM through UpdateAsync8000(pgmId), and
				// other firmware uses UpdateAsync() with no index.
				if(firmware[0].Value == "AMT 8000" || firmware[0].Value == "ANM 24 NET"){
					success = await _pgmService.UpdateAsync8000(pgmId);
				} else {
					success = await _pgmService.UpdateAsync();
				}
				
				UserDialogs.Instance.HideLoading();
				// A false result from the update shows the success message. A true result re-reads
				// the PGMs and shows the save error.
				if(!success)//é invertido nao sei pq
				{
					UserDialogs.Instance.ShowSuccess("Salvo com sucesso.",3000);
				}
				else{
					await _pgmService.ReadAsync();
					UserDialogs.Instance.ShowError("Erro ao salvar configurações.",3000);
				}
				
				// The reload reads from the device again, so the radios show what the device holds
				// after the save attempt.
				await ReloadData();
				
			}catch(Exception e)
			{
				Mvx.Trace(e.Message);
			}
		}
								
	}
}
