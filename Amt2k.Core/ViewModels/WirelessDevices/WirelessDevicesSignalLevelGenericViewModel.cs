/*
 * Lets the user pick one wireless device index within a category and reads that device's signal
 * level. Init takes the category from DetailParameters.Index and reads the firmware list, and
 * LoadCellVMs then builds a header cell plus one selectable cell per index from LoadData. Both the
 * ranges and the key depend on the category and on the first firmware entry. On save, UpdateData
 * takes the single selected index, shifts it into the address space of the chosen category, and
 * polls the wireless service until a level other than 255 arrives or 10 seconds pass. The
 * inherited IsBusy flag keeps the periodic Refresh and the save from overlapping.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;

namespace Amt2k.Core
{
    public class WirelessDevicesSignalLevelGenericViewModel : BaseCellViewModel
    {
        #region Private Members
        string _itemDetailsJson = string.Empty;
        private readonly IWirelessDevicesService _wirelessDevicesService;
        private readonly ICentralService _centralService;
        /// <summary>
        /// Category index (0 to 8) taken from DetailParameters.Index. It selects the branch in both
        /// LoadData and UpdateData.
        /// </summary>
        private int deviceId;
        /// <summary>
        /// Only element 0 is read. Its Value string chooses the index ranges and offsets, so the
        /// list must be loaded and non-empty before cells are built.
        /// </summary>
        List<Item> firmware;
        private readonly IOnlineService _onlineService;
        #endregion

        #region Constructor

        public WirelessDevicesSignalLevelGenericViewModel(IWirelessDevicesService wirelessDevicesService, ICentralService centralService, IOnlineService onlineService)
        {
            _wirelessDevicesService = wirelessDevicesService;
            _centralService = centralService;
            _onlineService = onlineService;
            ShowBottomBar = true;
        }

        /// <summary>
        /// async void, so navigation does not wait for it. Firmware is awaited before LoadCellVMs
        /// because LoadData reads firmware[0].
        /// </summary>
        public async void Init(DetailParameters detailParameters)
        {
			TimePeriodicTask = 10;

			// Starts the inherited periodic machinery, with TimePeriodicTask set just above, which
			// drives Refresh.
			StartPeriodicTaskCommand.Execute(null);
			StartPeriodicRefreshCommand.Execute(null);

            Title = detailParameters.Name;
            deviceId = detailParameters.Index;

            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

		/// <summary>
		/// Skips the cycle while a save or an earlier refresh holds IsBusy. If RefreshAsync fails,
		/// it shows a reconnect dialog and tries ConnectAsync.
		/// </summary>
		public override async Task Refresh()
		{
			if (!IsBusy)
			{
				try
				{
					IsBusy = true;
					// The work runs later on the main thread, so the catch below only covers
					// resolving the dispatcher and queuing the action.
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
							// IsBusy is cleared inside the queued action rather than after the
							// try, so it stays set until the refresh or reconnect attempt has
							// finished.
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
        /// The gap cell goes first, and UpdateData relies on that: it drops element 0 before
        /// searching for the selection.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
			var cells = new List<CellViewModel>();
            var items = await LoadData();
            cells.Add(new CellViewModel
                {
                    CellDisplayText = "Índice do dispositivo",
                    CellIsGap = true
                });
            foreach (var item in items)
            {
                cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name + item.Id,
                        ItemCommand = new MvxCommand<CellViewModel>(
                            (cell) => 
                            { 
                                // The list is passed to the inherited CheckRadioButton and
                                // replaced by its result before the tapped cell flips.
                                cells = CheckRadioButton(cells);
                                // Values are the strings "true" and "false", not booleans.
                                // UpdateData looks for "true".
                                cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                            })
                    });
            }

			return cells.ToObservableCollection();
        }

		/// <summary>
		/// Produces one Item per id from initialValue to finalValue inclusive, all starting as
		/// "false". For example, category 1 with a firmware value matching none of the tested
		/// strings gives ids 25..48, which is 24 items keyed NSENSORS_WITH_CABLE. Any deviceId
		/// outside 0..8 keeps the defaults and yields a single item with id "0".
		/// </summary>
		private async Task<List<Item>> LoadData()
		{
            var values = new List<Item>();

            int initialValue = 0;
            int finalValue = 0;
            ItemKeys key = ItemKeys.NCONTROLS;
            // Categories 0, 7 and 8 do not consult firmware. Every other branch reads
            // firmware[0].Value.
            if(deviceId == 0) // Controls
            {
                initialValue = 0;
                finalValue = 60;
                key = ItemKeys.NCONTROLS;
            }
            else if(deviceId == 1) // Sensors
            {
                if(firmware[0].Value == "AMT 4010 Smart")
                {
                    initialValue = 17;
                    finalValue = 64;
                }
                else if(firmware[0].Value == "ANM 24 NET")
                {
                    initialValue = 5;
                    finalValue = 24;
                }
                else
                {
                    initialValue = 25;
                    finalValue = 48;
                }
                key = ItemKeys.NSENSORS_WITH_CABLE;
            }
            else if(deviceId == 2) // Panics
            {
                initialValue = 1;
                if(firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                {
                    finalValue = 60;
                }
                else if(firmware[0].Value == "ANM 24 NET")
                {
                    initialValue = 0;
                    finalValue = 29;    
                }
                else
                {
                    finalValue = 16;
                }
                key = ItemKeys.NPANICS;
            }
            else if(deviceId == 3) // Silent panics
            {
                initialValue = 1;
                if(firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                {
                    finalValue = 60;
                }
                else if(firmware[0].Value == "ANM 24 NET")
                {
                    initialValue = 0;
                    finalValue = 29;    
                }
                else
                {
                    finalValue = 16;
                }
                key = ItemKeys.NSILENT_PANICS;
            }
            else if(deviceId == 4) // Fire
            {
                initialValue = 1;
                if(firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                {
                    // With these firmware values the fire category collapses to the single id 1.
                    // UpdateData then replaces it with a fixed address anyway.
                    finalValue = 1;
                }
                else
                {
                    finalValue = 16;
                }
                key = ItemKeys.NFIRES;
            }
            else if(deviceId == 5) // Medical Emergency
            {
                if(firmware[0].Value == "ANM 24 NET")
                {
                    initialValue = 0;
                    finalValue = 29;    
                }
                else
                {
                    initialValue = 1;
                    finalValue = 1;
                }
                key = ItemKeys.NPMEDICAL_EMERGENCIES;
            }
            else if(deviceId == 6) // PGM
            {
                initialValue = 1;
                if(firmware[0].Value == "AMT 4010 Smart")
                {
                    finalValue = 19;
                    // The key also varies with firmware in this category: two branches use
                    // NPGM_OPTIONS_VER2 and one uses NPGMS.
                    key = ItemKeys.NPGM_OPTIONS_VER2;
                }
                else if(firmware[0].Value == "ANM 24 NET")
                {
                    initialValue = 0;
                    finalValue = 29;
                    key = ItemKeys.NPGMS;
                }
                else
                {
                    finalValue = 2;
                    key = ItemKeys.NPGM_OPTIONS_VER2;
                }
            }
            else if(deviceId == 7) // Total Activation
            {
                initialValue = 0;
                finalValue = 29;
                key = ItemKeys.NKEYSFA;
            }
            else if(deviceId == 8) // Partial Activation
            {
                initialValue = 0;
                finalValue = 29;
                key = ItemKeys.NKEYSAP;
            }

            // Inclusive upper bound: a range of 0..29 produces 30 items.
            for(int i = initialValue; i <= finalValue; i++)
            {
                var value = new Item { Key = key, Value = "false", Id = i.ToString(), TargetType = ItemType.NumberLabel };
                values.Add(value);
            }

            return values;
		}

		private async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs();
		}

        #endregion

        #region FinishCommands

        /// <summary>
        /// Rebuilding the cells resets every value to "false" before the base reset runs.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Does nothing while IsBusy is set. The loading dialog shown here is hidden by UpdateData
        /// on every path, including its catch.
        /// </summary>
        public override async Task ExecuteSaveChangesCommand()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingTitle);

                await UpdateData();
            
                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                // CurrentItemModel is read back from the cells, so a toggled ItemValue is expected
                // to appear in the item's Value.
                var items = CellsVMs.Select( i=> i.CurrentItemModel).ToList();
                // Removes the header gap cell, which was built without an item.
                items.RemoveAt(0);
                // Find returns the first "true" item, so if several cells were left true, the
                // lowest-listed one is used.
                var deviceSelected = items.Find(x => x.Value == "true");
                if(deviceSelected == null)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowError("Nenhum índice selecionado!");
                    return;
                }
                int deviceIndex = int.Parse(deviceSelected.Id);
                // For the firmware whose ranges start at 0, the parsed id is sent as is. For other
                // firmware, each category is shifted into its own address block.
                if(firmware[0].Value != "ANM 24 NET")
                {
                    if(deviceId == 0) // Controls
                    {
                        // Worked example: control id 5 becomes 105. Sensors (1), and categories 7
                        // and 8, are not shifted.
                        deviceIndex = deviceIndex + 100;
                    }
                    else if(deviceId == 2) // Panics
                    {
                        deviceIndex = deviceIndex + 170;
                    }
                    else if(deviceId == 3) // Silent panic
                    {
                        if(firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                        {
                            deviceIndex = deviceIndex + 170;    
                        }
                        else
                        {
                            deviceIndex = deviceIndex + 190;
                        }
                    }
                    else if(deviceId == 4) // Fire
                    {
                        if(firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                        {
                            // The selected id is ignored here, and one fixed address is used for
                            // fire. Medical emergency below works the same way.
                            deviceIndex = 231;  
                        }
                        else
                        {
                            deviceIndex = deviceIndex + 210;    
                        }
                    }
                    else if(deviceId == 5) // Medical Emergency
                    {
                        if(firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                        {
                            deviceIndex = 170; 
                        }
                        else
                        {
                            deviceIndex = 231; 
                        }
                    }
                    else if(deviceId == 6) // PGM
                    {
                        deviceIndex = deviceIndex + 231;
                    }
                }

                var lvl = await _wirelessDevicesService.DeviceSignalLevel(deviceId, deviceIndex);
                // 255 means no reading yet. The loading text switches to the add-device prompt
                // while polling.
                if(lvl == 255)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowLoading(WordsAndPhrases.AddWirelessDevice);
                }
                DateTime date = DateTime.Now.AddSeconds(10);
                // The deadline is 10 seconds after the first query. Each new query starts as soon
                // as the previous one returns.
                while(lvl == 255 && DateTime.Now < date)
                {
                    lvl = await _wirelessDevicesService.DeviceSignalLevel(deviceId, deviceIndex);
                }
                UserDialogs.Instance.HideLoading();
                // If the deadline passes with no reading, the dialog just closes and no message is
                // shown.
                if(lvl != 255)
                {
                    UserDialogs.Instance.ShowSuccess("Nível do sinal em " + lvl, 2000);
                }
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.ShowError(ex.Message);
            }
        }
        #endregion
	}
}
