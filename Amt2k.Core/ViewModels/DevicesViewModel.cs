/*
 * Builds the device menu: fixed entries for RF channel, controls, keypads and sirens, plus two
 * wireless-device entries that appear only for one firmware value. Init starts the periodic work
 * inherited from BaseCellViewModel and reads the firmware list from the online service. Only then
 * does it build the cells, because LoadCellVMs reads that list. Each cell's command simply
 * navigates to another view model. Refresh asks the central service to refresh on the main thread
 * and, when that fails, tries to reconnect behind a loading dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

using Cirrious.MvvmCross.ViewModels;

using Amt2k.Protocol.Models;

using Amt2k.Core.Services;

using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
	public class DevicesViewModel : BaseCellViewModel
	{
        #region Properties
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled in Init from the online service; it stays null until that read completes, and
        /// LoadCellVMs indexes it directly.
        /// </summary>
        private List<Item> firmware;
        #endregion

        public DevicesViewModel (ICentralService centralService, IOnlineService onlineService)
        {
            _centralService = centralService;
            _onlineService = onlineService;

            Title = WordsAndPhrases.DevicesAmt8000;
        }

		public async override Task Refresh()
		    {
		        // IsBusy makes overlapping refreshes a no-op; the flag is cleared inside the
		        // dispatched lambda once the central service answers.
		        if (!IsBusy)
		        {
		            try
		            {
		                IsBusy = true;
		
		                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
		                    {
		                        if (await _centralService.RefreshAsync())
		                        {
		                            Mvx.Trace("... Menu Refreshed");
		                        }
		                        else
		                        {
		                            // The dialog is hidden only when ConnectAsync returns true.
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
            /// <summary>
            /// Being async void, this cannot be awaited by its caller, so the periodic commands are
            /// already running before the firmware read and the cell load finish.
            /// </summary>
            public async void Init()        
            {
                TimePeriodicTask = 10;

                StartPeriodicTaskCommand.Execute(null);
                StartPeriodicRefreshCommand.Execute(null);

                // Must finish before LoadCellVMs, which reads firmware[0].
                firmware = (await _onlineService.ReadFirmware()).FirmwareList;

                CellsVMs = await LoadCellVMs();
            }

            async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
            {
			// Four cells are always added; a matching firmware adds two more, for six in all.
			var cells = new List<CellViewModel>();

			cells.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.RfChanel,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => 
                    {
                        // None of these commands pass parameters, unlike the controls and sensor
                        // lists, which send an Index and a serialized object.
                        ShowViewModel<RfChannelViewModel>();
                    })
                });
			cells.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.ControlsViewTitle,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => 
                    {
                        ShowViewModel<ControlsListViewModel>();
                    })
                });
			cells.Add(new CellViewModel()
                {
                    CellDisplayText = WordsAndPhrases.KeypadViewTitle,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => 
                    {
                        ShowViewModel<KeypadsListViewModel>();
                    })
                });
                cells.Add(new CellViewModel()
                    {
                        CellDisplayText = WordsAndPhrases.SirenViewTitle,
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() => 
                            {
                                ShowViewModel<SirensViewModel>();
                            })
                    });
                // Exact, case-sensitive comparison of the first firmware entry only; an empty list
                // makes firmware[0] throw, and so does a null firmware.
                if(firmware[0].Value=="AMT 8000")
                {
                    cells.Add(new CellViewModel()
                    {
                        CellDisplayText = "Cadastrar dispositivo sem fio",
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() => 
                        {
                            ShowViewModel<WirelessDevicesAddViewModel>();
                        })
                    });
                    cells.Add(new CellViewModel()
                    {
                        CellDisplayText = "Remover dispositivo sem fio",
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() => 
                        {
                            ShowViewModel<WirelessDevicesDeleteViewModel>();
                        })
                    });
                }

			return cells.ToObservableCollection();
            }

	}
}
