/*
 * Builds the Ethernet settings menu, whose entries depend on the panel's firmware name, and keeps
 * the connection alive while the screen is open. Init sets the period to 10, starts the base
 * class's periodic task and refresh, reads the firmware list from the online service, then builds
 * the cells and sets the title. The cell builder reads that firmware list, so it must run after
 * the read. Refresh runs on the main thread and, when a central refresh fails, shows a
 * reconnecting dialog and tries to connect again.
 */
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Amt2k.Core.Services;
using Acr.UserDialogs;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.ViewModels
{
	public class EthernetViewModel : BaseCellViewModel{
		private readonly ICentralService _centralService;
		private readonly IOnlineService _onlineService;

		public EthernetViewModel (ICentralService centralService, IOnlineService onlineService)
		{
			_centralService = centralService;
			_onlineService = onlineService;
		}

		List<Item> firmware;

		public async void Init () {
			TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);
			firmware = (await _onlineService.ReadFirmware ()).FirmwareList;
			CellsVMs = await LoadCellVMs(); //Load the Collections VMs
			// Only the first firmware entry decides the title, and LoadCellVMs checks the same
			// entry, so an empty FirmwareList makes both index reads throw.
			if (firmware [0].Value != "AMT 8000") {
				Title = WordsAndPhrases.EthernetView;
			} else {
				Title = WordsAndPhrases.EthernetWifiView;
			}
		}

		public async override Task Refresh()
		{
			if(!IsBusy) {
				try {
					IsBusy = true;

					// IsBusy is cleared only inside the dispatched action, so later Refresh calls
					// do nothing until the queued refresh or reconnect finishes.
					Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
						{
							if (await _centralService.RefreshAsync())
							{
								Mvx.Trace("... Menu Refreshed");
							} else {
								UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
								Mvx.Trace("... Connection Lost");
								if (await _centralService.ConnectAsync ())
									UserDialogs.Instance.HideLoading ();
							}

						IsBusy = false;
						});
				}
				catch (System.Exception e)
				{
					Mvx.Error(e.Message);
				}

			}
		}

		async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{

			var items = new List<CellViewModel>();

			//SCREEN
			items.Add(new CellViewModel{
				CellDisplayText = "Configuração IP",
				CellIsDescription = true,
				ItemCommand = new MvxCommand(() => ShowViewModel<EthernetIpConfigViewModel>())
			});

			// Every firmware except the one named here gets the link test entry. The two Wifi
			// entries are added only for the firmware whose title Init switches to the Wifi
			// variant.
			if (firmware [0].Value != "ANM 24 NET") {
				items.Add(new CellViewModel{
					CellDisplayText = "Teste de link",
					CellIsDescription = true, 
					ItemCommand = new MvxCommand(() => ShowViewModel<EthernetTestLinkViewModel>())								
				});
			}
			if (firmware [0].Value == "AMT 8000") {
				items.Add(new CellViewModel{
					CellDisplayText = "Configuração Wifi",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<WifiConfigViewModel>())
				});
				items.Add(new CellViewModel{
					CellDisplayText = "Selecionar rede Wifi",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<WifiListViewModel>())
				});
			}

			return items.ToObservableCollection();
		}
	}
}
