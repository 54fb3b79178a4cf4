/*
 * Shows the menu of wireless device categories that can be enrolled and opens the enrollment
 * screen for the one tapped. Init reads the firmware list, and LoadCellVMs then builds rows whose
 * presence depends on the first firmware value. Each row navigates with a DetailParameters whose
 * Index selects the category branch and whose Name becomes the next screen's Title. Refresh, run
 * on the periodic timer, re-reads the central's menu and tries to reconnect when that fails.
 */
using System;
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;

using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Acr.UserDialogs;
using System.Collections.ObjectModel;

namespace Amt2k.Core
{	
	/// <summary>
	/// Rows are stored in the base class's CellsVMs. This screen has no save action, and its bottom
	/// bar is turned off in the constructor.
	/// </summary>
	public class WirelessDevicesAddViewModel : BaseCellViewModel
	{
        private string _itemDetailsJson = string.Empty;
        private readonly Cirrious.CrossCore.Platform.IMvxJsonConverter _jsonConverter;
        private readonly ICentralService _centralService;
        private Int32 pgmId;
        private System.Collections.Generic.List<Item> firmware;
        private readonly IOnlineService _onlineService;

        public WirelessDevicesAddViewModel (ICentralService centralService, IOnlineService onlineService)
		{
            _onlineService = onlineService;
            _centralService = centralService;
            ShowBottomBar = false;
        }

        /// <summary>
        /// async void, so the rows only appear after the firmware read completes; the periodic
        /// refresh starts before that.
        /// </summary>
        public async void Init() {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute();

            Title = "Novo dispositivo sem fio";

            // Must finish before LoadCellVMs, which reads firmware[0] in several branches.
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Same guard-and-post flow as the enrollment screen's Refresh: IsBusy blocks overlapping
        /// ticks and is cleared only at the end of the lambda posted to the main thread.
        /// </summary>
        public override async Task Refresh() {
            if (IsBusy) 
                return;
            else {
                try {
                    IsBusy = true;

                    Cirrious.CrossCore.Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>().RequestMainThreadAction(async () => {
                        var readMenu = await _centralService.RefreshAsync();

                        if (readMenu)
                            Cirrious.CrossCore.Mvx.Trace("... Menu Refreshed");
                        else {
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Cirrious.CrossCore.Mvx.Trace("... Connection Lost");
                            
                            var connected = await _centralService.ConnectAsync();
                            if (connected) {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        IsBusy = false;
                    });
                }
                catch (Exception e) {
                    Cirrious.CrossCore.Mvx.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Which rows appear, and their order, depend only on the first firmware value. A value
        /// that passes the keyboard, siren and repeater test gives 7 rows: header, control,
        /// keyboard, siren, repeater, PGM, sensor. The value excluded by the first test gives 8:
        /// header, two activation rows, PGM, sensor, panic, silent panic, medical emergency. Any
        /// other value gives 8: header, control, PGM, sensor, panic, silent panic, fire, medical
        /// emergency.
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs() {

            var cells = new System.Collections.Generic.List<CellViewModel>();
            // Informational header row with no command attached.
            cells.Add(new CellViewModel { CellDisplayText = "O dispositivo precisa estar ao alcance do receptor.", CellIsGap = true });

            // Controls are offered for every firmware value except the one tested here; that value
            // gets the two activation rows in the else branch instead.
            if (firmware[0].Value != "ANM 24 NET") {
                cells.Add(new CellViewModel {
                    CellDisplayText = "Controle",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => 
                    {
                        // Index must match a deviceId branch in the enrollment screen's LoadData,
                        // where 0 selects the controls range.
                        ShowViewModel<WirelessDevicesAddGenericViewModel>(
                            new DetailParameters { 
                                Index = 0,
                                Name = "Novo controle"
                            });
                    })
                });

                // Keyboard, siren and repeater use indices 9, 10 and 11, which LoadData handles
                // without any firmware test.
                if (firmware[0].Value == "AMT 8000") {
                    cells.Add(new CellViewModel {
                        CellDisplayText = "Teclado",
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() =>
                        {
                            ShowViewModel<WirelessDevicesAddGenericViewModel>(
                                new DetailParameters
                                {
                                    Index = 9,
                                    Name = "Novo Teclado"
                                });
                        })
                    });

                    cells.Add(new CellViewModel {
                        CellDisplayText = "Sirene",
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() =>
                        {
                            ShowViewModel<WirelessDevicesAddGenericViewModel>(
                                new DetailParameters
                                {
                                    Index = 10,
                                    Name = "Nova Sirene"
                                });
                        })
                    });

                    cells.Add(new CellViewModel {
                        CellDisplayText = "Repetidor",
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() =>
                        {
                            ShowViewModel<WirelessDevicesAddGenericViewModel>(
                                new DetailParameters
                                {
                                    Index = 11,
                                    Name = "Novo Repetidor"
                                });
                        })
                    });
                }
            }
            else if (firmware[0].Value != "AMT 8000") {
                // Reached only when the first test failed, so the firmware value here is the one
                // that test excluded. Indices 7 and 8 select the activation and deactivation
                // branches in LoadData.
                cells.Add(new CellViewModel {
                    CellDisplayText = "Ativação total",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                    {
                        ShowViewModel<WirelessDevicesAddGenericViewModel>(
                            new DetailParameters
                            {
                                Index = 7,
                                Name = "Novo ativação total"
                            });
                    })
                });

                cells.Add(new CellViewModel {
                    CellDisplayText = "Ativação parcial",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                    {
                        ShowViewModel<WirelessDevicesAddGenericViewModel>(
                            new DetailParameters
                            {
                                Index = 8,
                                Name = "Novo ativação parcial"
                            });
                    })
                });
            }
            // PGM and sensor rows are added for every firmware value.
            cells.Add(new CellViewModel {
                CellDisplayText = "PGM",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() =>
                {
                    ShowViewModel<WirelessDevicesAddGenericViewModel>(
                    new DetailParameters
                    {
                        Index = 6,
                        Name = "Nova PGM"
                    });
                })
            });

            cells.Add(new CellViewModel {
                CellDisplayText = "Sensor",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() =>
                {
                    ShowViewModel<WirelessDevicesAddGenericViewModel>(
                    new DetailParameters
                    {
                        Index = 1,
                        Name = "Novo sensor"
                    });
                })
            });

            // Panic, silent panic and medical emergency are left out for the firmware value tested
            // here.
            if (firmware[0].Value != "AMT 8000") {
                cells.Add(new CellViewModel {
                    CellDisplayText = "Pânico",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                    {
                        ShowViewModel<WirelessDevicesAddGenericViewModel>(
                        new DetailParameters
                        {
                            Index = 2,
                            Name = "Novo pânico"
                        });
                    })
                });

                cells.Add(new CellViewModel {
                    CellDisplayText = "Pânico silencioso",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                    {
                        ShowViewModel<WirelessDevicesAddGenericViewModel>(
                        new DetailParameters
                        {
                            Index = 3,
                            Name = "Novo pânico silencioso"
                        });
                    })
                });
                
                // Fire is also left out for the value tested here, so that firmware never gets an
                // index 4 row.
                if (firmware[0].Value != "ANM 24 NET") {
                    cells.Add(new CellViewModel {
                        CellDisplayText = "Incêndio",
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() =>
                        {
                            ShowViewModel<WirelessDevicesAddGenericViewModel>(
                            new DetailParameters
                            {
                                Index = 4,
                                Name = "Novo incêndio"
                            });
                        })
                    });
                }

                cells.Add(new CellViewModel {
                    CellDisplayText = "Emergência médica",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                    {
                        ShowViewModel<WirelessDevicesAddGenericViewModel>(
                        new DetailParameters
                        {
                            Index = 5,
                            Name = "Nova emergência médica"
                        });
                    })
                });
            }
            
            // Wrapped in a new collection on each call, so assigning it to CellsVMs replaces the
            // whole list.
            return new ObservableCollection<CellViewModel>(cells);
        }

        async Task ReloadData() {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Rebuilds the menu from the current firmware list before the base reset runs.
        /// </summary>
        public override async Task ExecuteResetChangesCommand() {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }
    }
}
