/*
 * Builds the menu of general-configuration screens for a connected central and reconnects when the
 * central stops answering. Init starts the periodic task and refresh, then reads the general
 * settings and the firmware list, and only then builds the cells, because LoadCellVMs indexes the
 * firmware list and reads the wrapper values. Each cell carries a command that opens one settings
 * screen. Which cells appear depends on the first firmware value and, for the timezone entry, on
 * the second.
 */
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class GeneralViewModel : BaseCellViewModel
    {
        private readonly ICentralService _centralService;
        private readonly IGeneralService _generalService;
        private readonly IOnlineService _onlineService;
		
        /// <summary>
        /// Firmware name/value pairs, null until Init's ReadFirmware call completes. LoadCellVMs
        /// reads entry 0 for every model test and entry 1 only for the timezone test.
        /// </summary>
        List<Item> firmware;

        public GeneralViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
        {
            Title = "Geral";

            _centralService = centralService;
            _generalService = generalService;
            _onlineService = onlineService;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);

            StartPeriodicRefreshCommand.Execute(null);

            // The general settings must be read before LoadCellVMs runs, because it takes the
            // siren current, supervision time and AB bus values from GeneralWrapper to decide
            // whether their cells are shown.
            await _generalService.ReadAsync();
            var fW = await _onlineService.ReadFirmware();
            firmware = fW.FirmwareList;

            // Runs last so that firmware is already set when the cells are built.
            CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            // IsBusy acts as a re-entry guard, so a call made while an earlier check is still
            // pending returns at once.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The check and any reconnection run in a lambda posted to the main thread, so
                    // Refresh returns once the action is requested, not when the check ends. The
                    // catch only sees failures from resolving the dispatcher or posting the
                    // action.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // When RefreshAsync reports failure, a loading dialog is shown and
                            // ConnectAsync is tried once. The dialog is hidden only when that call
                            // returns true.
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");
                            if (await _centralService.ConnectAsync())
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        // The flag is cleared here, at the end of the posted action, so the guard
                        // covers the whole check or reconnection and not just the dispatch.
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
        /// Builds the menu cells in display order. Menu cells get no item model, since both
        /// constructor arguments are null; CellIsDescription marks them as entries, and ItemCommand
        /// opens the matching screen.
        /// </summary>
        private async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
			
            // Read once here. A null value hides the matching cell further down.
            var si = _generalService.GeneralWrapper.SirenCurrentMode;
            var sm = _generalService.GeneralWrapper.SmartSupervisionTime;
            var db = _generalService.GeneralWrapper.DeviceBusAB;

            cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Configurações gerais", CellIsDescription = true,
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralConfigGeneralViewModel>();})
            });

            cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Bloqueios", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralBlocksViewModel>(); }) 
            });
			
			// Keyboard functions appear only when the first firmware value differs from both
			// strings tested. The same two-string test gates the sensor-connection entry and the
			// whole block near the end.
			if((firmware[0].Value != "AMT 8000")  && (firmware[0].Value != "ANM 24 NET"))
			{
				cells.Add(new CellViewModel(null, null){
                	CellDisplayText = "Funções de teclado", CellIsDescription = true, 
                	ItemCommand = new MvxCommand(() => {
						ShowViewModel<GeneralKeyFuncViewModel>(); }) 
            	});
			}
			
			if(firmware[0].Value != "ANM 24 NET")
			{
		        cells.Add(new CellViewModel(null, null){
		            CellDisplayText = "Falhas que geram disparos", CellIsDescription = true, 
		            ItemCommand = new MvxCommand(() => {
						ShowViewModel<GeneralFailuresViewModel>(); }) 
		        });
				
		        cells.Add(new CellViewModel(null, null){
		            CellDisplayText = "Sensores", CellIsDescription = true, 
		            ItemCommand = new MvxCommand(() => {
						ShowViewModel<GeneralSensorsViewModel>(); }) 
		        });
			}
			
			// Both branches add an entry with the same text; only the target screen differs. The
			// two tested strings are routed to the alternate view model.
			if((firmware[0].Value != "ANM 24 NET") && (firmware[0].Value!="AMT 8000"))
			{
				cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Auto-ativação", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralAutoActivateViewModel>(); }) 
            	});
			}
			else
			{
				cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Auto-ativação", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralAutoActivate24NetViewModel>(); }) 
            	});	
			}
				
            cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Temporizações", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralTimingViewModel>(); }) 
            });

			if((firmware[0].Value != "AMT 8000")  && (firmware[0].Value != "ANM 24 NET"))
			{	
            	cells.Add(new CellViewModel(null, null){
                	CellDisplayText = "Ligação dos sensores", CellIsDescription = true, 
                	ItemCommand = new MvxCommand(() => {
						ShowViewModel<GeneralActivateSensorsViewModel>(); }) 
            	});
			}
			
			if(firmware[0].Value != "ANM 24 NET")
			{
				cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Configurações de data/hora", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralDateSetViewModel>(); }) 
            	});	
			}

			// The && short-circuits, so firmware[1] is parsed only for the one model string
			// tested. The invariant culture makes a dot the decimal separator on any device
			// locale. For example, "6.30" parses to the same float as 6.30F and passes, while
			// "6.29" does not.
			if((firmware[0].Value == "AMT 2018 E/EG") && //Erro somente para a AMT 2018
				float.Parse(firmware[1].Value, CultureInfo.InvariantCulture.NumberFormat) >= 6.30F) //verifica o firmware
			{
				cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Configurações de fuso horário", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() =>  {
					ShowViewModel<GeneralTimezoneViewModel>(); }) 
            	});
			}

			if((firmware[0].Value != "AMT 8000")  && (firmware[0].Value != "ANM 24 NET"))
			{	
            	if (si != null)
	            {
	                cells.Add(new CellViewModel(null, null){
	                    CellDisplayText = "Seleção da corrente das saídas auxiliar e sirene ", CellIsDescription = true, 
	                    ItemCommand = new MvxCommand(() => {
							ShowViewModel<GeneralCurrentSetViewModel>(); })
	                });
	            }
				
	            if (sm != null)
	            {
	                cells.Add(new CellViewModel(null, null){
	                    CellDisplayText = "Seleção do tempo de supervisão periódica", CellIsDescription = true, 
	                    ItemCommand = new MvxCommand(() => {
							ShowViewModel<GeneralSmartSupervisionTimeViewModel>(); }) 
	                });
	            }
				
	            // The null test comes first, so Items is never read from a null value. An empty
	            // list also hides the entry.
	            if (db != null && db.Items.Count>0)
	            {
	                cells.Add(new CellViewModel(null, null){
	                    CellDisplayText = "Dispositivos do barramento AB (485)", CellIsDescription = true, 
	                    ItemCommand = new MvxCommand(() => {
							ShowViewModel<GeneralDeviceBusABViewModel>(); }) 
	                });
	            }
				
				// A gap cell with a caption and no command, placed before the two event entries it
				// heads.
				cells.Add(new CellViewModel(null, null){CellDisplayText = "Somente para firmware 1.3 ou superior", CellIsGap = true});
				
				cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Eventos habilitados (abertura)", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralEventOpeningViewModel>(); }) 
            	}); 
				
				cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Eventos habilitados (fechamento)", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralEventClosingViewModel>(); }) 
            	});
			}
			
            // Unlike most tests above, this entry is added only when the first firmware value
            // equals the string tested.
            if(firmware[0].Value == "AMT 8000" )
			{
				cells.Add(new CellViewModel(null, null){
                CellDisplayText = "Pânico", CellIsDescription = true, 
                ItemCommand = new MvxCommand(() => {
					ShowViewModel<GeneralPanicViewModel>(); }) 
            	});
			}
            
			return cells.ToObservableCollection();
        } //END LoadCellVMs
    } //END CLASS
} //END NAMESPACE
