/*
 * Edits the radio-button settings of one sensor and writes them back through the sensor service.
 * Init stores the sensor number from the navigation parameters, resolves the JSON converter and
 * builds the cells. LoadItems re-reads the sensor's JSON from the service and deserializes it. For
 * each item, LoadCellVMs lays out a header gap, one radio cell per option and a trailing gap.
 * Saving reads the selected options back from fixed positions in CellsVMs, so this layout and
 * UpdateData must stay in step; after the update the cells are rebuilt from the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Core;

using Cirrious.MvvmCross.ViewModels;

using Amt2k.Protocol.Models;

using Amt2k.Core.Services;

using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
	public class SensorsGenericSensorViewModel : BaseCellViewModel
	{
        #region Properties
        /// <summary>
        /// Resolved in Init rather than in the constructor; LoadItems uses it, so it must be set
        /// before the cells load.
        /// </summary>
        private IMvxJsonConverter _jsonConverter;
        private string _sensorDetailsJson = string.Empty;
        private readonly ISensorService _sensorService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        private IDataService _dataService = DataService.Instance;
        private List<Item> firmware;
        /// <summary>
        /// One-based: UpdateData stores the sensor at Sensors[sensorNumber - 1], so sensor 3 goes
        /// to position 2.
        /// </summary>
        private int sensorNumber;
        #endregion

        private string _zonePartitionIdSelected;
        private string _zoneTypeIdSelected;


        public SensorsGenericSensorViewModel(ISensorService sensorService, ICentralService centralService,
                                IOnlineService onlineService)
        {
            _sensorService = sensorService;
            _centralService = centralService;
            _onlineService = onlineService;

            ShowBottomBar = true;
        }

        public async override Task Refresh()
        {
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
        public async void Init(DetailParameters parameters)
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            Title = "Sensor "+ parameters.Index;
            sensorNumber = parameters.Index;
            _sensorDetailsJson = parameters.SerializedObject;
	        _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();

            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
        }
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {        	

			var cells = new List<CellViewModel>();


            var itemsRead = (await LoadItems());
            var sensorSensitivityOptions = RadioOption.SensorSensitivityOptionsAmt8000;
            var sensorLedOptions = RadioOption.SensorLedOptionsAmt8000;
            var sensorOperationModeOptions = RadioOption.SensorOperationModeOptionsAmt8000;

            foreach (var item in itemsRead)
            {
                // Battery, Enable and Tamper items get no header and, further down, no option
                // cells, but they still get the trailing gap.
                if(item.Key != ItemKeys.sensor1_Battery &&
                    item.Key != ItemKeys.sensor1_Enable &&
                    item.Key != ItemKeys.sensor1_Tamper)
                {
                    cells.Add(new CellViewModel { CellIsGap= true, CellDisplayText=item.Name });
                }

                // Sensitivity and LED mode have their own option lists; every other key, including
                // Battery, Enable and Tamper, falls to the operation-mode list, whose cells are
                // then skipped for those three.
                List<RadioOption> optionTemp =null;
                if(item.Key == ItemKeys.sensor1_Sensitivity)
                {
                    optionTemp = sensorSensitivityOptions;
                }
                else if(item.Key == ItemKeys.sensor1_LedMode)
                {
                    optionTemp = sensorLedOptions;
                }
                else
                {
                    optionTemp = sensorOperationModeOptions;
                }

                foreach (var option in optionTemp)
                {
                    // The item's Value holds the chosen option Id: if it equals the second
                    // option's Id, that cell starts as "true" and the rest as "false". UpdateData
                    // writes the chosen Id back the same way.
                    var model  = new Item(){ 
                        Id =option.Id,
                        Key = item.Key,
                        Value = (option.Id == item.Value)? "true":"false",
                        TargetType = ItemType.RadioTextRight
                    };

                    if(item.Key != ItemKeys.sensor1_Battery &&
                        item.Key != ItemKeys.sensor1_Enable &&
                        item.Key != ItemKeys.sensor1_Tamper)
                    {

                        cells.Add(new CellViewModel(model)
                            {
                                CellDisplayText = option.Name,
                                ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                                {
                                    // CheckRadioButton runs with the item's key before the tapped
                                    // cell's own value is flipped, so the flip is the last change
                                    // made to that cell.
                                    cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                    cell.ItemValue = (cell.ItemValue == "true") ? "false":"true";
                                })
                            });
                        
                    }
                }
                // Added for every item, so each group ends with a gap and the next header follows
                // it.
                cells.Add(new CellViewModel { CellIsGap= true}); 
            }

			return cells.ToObservableCollection();
        }

        async Task<List<Item>> LoadItems()
        {
            // Runs on a pool thread through TaskFactory.StartNew.
            return await new TaskFactory().StartNew(() =>
            {
                
                var itemsTemp = new List<Item>();

                // Replaces the JSON passed in navigation with the service's current serialization
                // of this sensor, so both the first load and every reload use the service's data.
                _sensorDetailsJson = _sensorService.GetSerialize(sensorNumber);
                var sensors = _jsonConverter.DeserializeObject<Sensors>(_sensorDetailsJson);
                // sensors.Items must not be null, or AddRange throws inside the task.
                itemsTemp.AddRange( sensors.Items);

                return itemsTemp;
            });
        }
		private async Task ReloadData()
		{
			CellsVMs = await LoadCellVMs();
		}

        public async override Task ExecuteResetChangesCommand()
        {
            // Rebuilds the cells from the service before the base reset runs, discarding unsaved
            // radio choices.
            await ReloadData();

			await base.ExecuteResetChangesCommand();
        }
        public async override Task ExecuteSaveChangesCommand()
        {
			

            // UpdateData catches its own exceptions, so the dialog is hidden and IsBusy cleared
            // even when saving fails.
            if(!IsBusy)
            {
                IsBusy=true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

				await UpdateData();

				UserDialogs.Instance.HideLoading();
				IsBusy=false;
            }
        }

		private async Task UpdateData()
		{
            try
            {
                // Positions here mirror LoadCellVMs. With items ordered sensitivity, LED mode,
                // operation mode and holding four, two and two options, the cells are header 0,
                // sensitivity 1–4, gap 5, header 6, LED 7–8, gap 9, header 10, operation mode
                // 11–12. Any other order or option count makes these loops read other cells.
                var itemListFiltered = CellsVMs.Select( i => i.CurrentItemModel).ToList();
				var sensor = new Sensors(sensorNumber);

                for(var i = 1; i<=4 ; i++)
    			{
    				// Each loop takes the first option found "true" and stops; a group with none
    				// selected adds no item.
    				if(itemListFiltered[i].Value == "true")
    				{
    					var itemModified = new Item{Key= ItemKeys.sensor1_Sensitivity, Value = itemListFiltered[i].Id, TargetType= ItemType.RadioTextRight};
                        sensor.Items.Add(itemModified);
                        break;
    				}
                }
                for(var i = 7; i<=8 ; i++)
                {
                    if(itemListFiltered[i].Value == "true")
                    {
                        var itemModified = new Item{Key= ItemKeys.sensor1_LedMode, Value = itemListFiltered[i].Id, TargetType= ItemType.RadioTextRight};
                        sensor.Items.Add(itemModified);
                        break;
                    }
                }
                for(var i = 11; i<=12 ; i++)
                {
                    if(itemListFiltered[i].Value == "true")
                    {
                        var itemModified = new Item{Key= ItemKeys.sensor1_OperationMode, Value = itemListFiltered[i].Id, TargetType= ItemType.RadioTextRight};
                        sensor.Items.Add(itemModified);
                        break;
                    }
                }
                // Replaces the whole list entry with the newly built object rather than changing
                // the loaded one.
                _sensorService.Wrapper.Sensors[sensorNumber-1] = sensor;

                // Rebuilding after UpdateAsync makes the screen show what the service now holds.
                await _sensorService.UpdateAsync();
                await ReloadData();

            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                // Any failure in building, storing or sending is logged and shown in an error
                // dialog instead of propagating.
                UserDialogs.Instance.ShowError(ex.Message, 5000);

            }			
		}

	}
}
