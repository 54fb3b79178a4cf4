/*
 * Builds the Communication menu as a list of description cells, each of which opens a settings
 * screen. The entries offered depend on the name in the first firmware entry, which Init reads
 * from the online service before it builds the cells. Refresh follows the same pattern as the
 * other screens: it refreshes through the central service and tries to reconnect when the refresh
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Helpers;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.ViewModels
{
    public class CommunicationViewModel : BaseCellViewModel
    {
        #region Private
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
		#endregion

		#region Firmware
		/// <summary>
		/// Only firmware[0].Value is used. It must be loaded before LoadCellVMs runs.
		/// </summary>
		List<Item> firmware;
		#endregion

        #region Constructors
        public CommunicationViewModel(ICentralService centralService, IOnlineService onlineService)
        {
            _centralService = centralService;
            _onlineService = onlineService;

            Title = "Comunicação";
        }
        #endregion

        #region Public Methods
        public async void Init()
        {
            TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);

			// The firmware read is awaited before LoadCellVMs because every menu filter below
			// indexes firmware[0].
			firmware = (await _onlineService.ReadFirmware ()).FirmwareList;
            CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            // While IsBusy is set, further refreshes are skipped. The posted action clears it when
            // it finishes.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // The catch covers only posting this action. Exceptions thrown inside the
                    // async lambda are not handled here.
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
        #endregion

        #region Private Methods
        /// <summary>
        /// Up to nine entries are built, in a fixed order. "ANM 24 NET" gets only "Teste
        /// periódico". "AMT 1016 NET" and "AMT 2016 E3G" lose Telefones and Acesso remoto. "AMT
        /// 8000" loses only Acesso remoto. Any other name gets all nine.
        /// </summary>
        public async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

			// Telefones is hidden for the two NET models and "AMT 2016 E3G".
			if (firmware [0].Value != "AMT 1016 NET" &&
				firmware [0].Value != "ANM 24 NET" &&
				firmware [0].Value != "AMT 2016 E3G")
			{
	            cells.Add(new CellViewModel
	            {
	                CellDisplayText = "Telefones",
	                CellIsDescription = true,
	                ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationTelephonesViewModel>())
	            });
			}

			// Acesso remoto uses the same exclusions as Telefones and also leaves out "AMT 8000".
			if (firmware [0].Value != "AMT 1016 NET" &&
				firmware [0].Value != "ANM 24 NET" &&
				firmware [0].Value != "AMT 2016 E3G" &&
				firmware [0].Value != "AMT 8000")
			{
				cells.Add(new CellViewModel
				{
					CellDisplayText = "Acesso remoto",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationRemoteAccessViewModel>())
				});
			}

			// Smartphone and monitored accounts are left out only for "ANM 24 NET".
			if (firmware [0].Value != "ANM 24 NET")
			{
				cells.Add(new CellViewModel
				{
					CellDisplayText = "Smartphone",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationSmartphoneViewModel>())
				});

				cells.Add(new CellViewModel
				{
					CellDisplayText = "Contas de monitoramento",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationMonitoredAccountViewModel>())
				});
			}

			// The periodic test entry is added for every firmware.
			cells.Add(new CellViewModel
			{
				CellDisplayText = "Teste periódico",
				CellIsDescription = true,
				ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationPeriodicTestViewModel>())
			});

			// The general, report-mode and both protocol entries are shown for every firmware
			// except "ANM 24 NET".
			if (firmware [0].Value != "ANM 24 NET") 
			{
				cells.Add(new CellViewModel
				{
					CellDisplayText = "Configurações gerais",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationGeneralViewModel>())
				});

				cells.Add(new CellViewModel
				{
					CellDisplayText = "Modo de reportagem",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationReportModeViewModel>())
				});

				cells.Add(new CellViewModel
				{
					CellDisplayText = "Protocolo monitoramento #1",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationProtocol1ViewModel>())
				});

				cells.Add(new CellViewModel
				{
					CellDisplayText = "Protocolo monitoramento #2",
					CellIsDescription = true,
					ItemCommand = new MvxCommand(() => ShowViewModel<CommunicationProtocol2ViewModel>())
				});
			}

            return ObservableCollection.ToObservableCollection(cells);
        }
        #endregion
    }
}
