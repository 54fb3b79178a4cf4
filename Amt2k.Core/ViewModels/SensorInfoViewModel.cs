/*
 * Shows a read-only detail page for one sensor. Init takes the sensor index from DetailParameters,
 * reads the firmware list, builds the cells and only then starts the periodic task and refresh
 * commands. Each load asks the sensor and zone services for JSON by sensor number and deserializes
 * it. It then appends five zone items to the sensor's items and replaces coded values with
 * Portuguese labels, marking those items as Spinner. Refresh checks the central connection on the
 * main thread and reconnects when that fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;
using Cirrious.CrossCore.Platform;
using Amt2k.Core.Services;

namespace Amt2k.Core.ViewModels
{
    public class SensorInfoViewModel : BaseCellViewModel
    {
        private IMvxJsonConverter _jsonConverter;
        private readonly ISensorService _sensorService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        private readonly IZoneService _zoneService;

        /// <summary>
        /// Set from the navigation parameters in Init, then overwritten by each load with the
        /// sensor service's JSON.
        /// </summary>
        private string _sensorDetailsJson = string.Empty;
        private string _zoneDetailsJson = string.Empty;

        private IDataService _dataService = DataService.Instance;
        private ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();
        public ObservableCollection<CellViewModel> CellsVMs
        {
            get { return _cellsVMs; }
            set { _cellsVMs = value; RaisePropertyChanged(() => CellsVMs); }
        }

        public SensorInfoViewModel(
            ISensorService sensorService, ICentralService centralService,
            IOnlineService onlineService, IZoneService zoneService)
        {
            _sensorService = sensorService;
            _centralService = centralService;
            _onlineService = onlineService;
            _zoneService = zoneService;

            ShowBottomBar = false;
        }
        /// <summary>
        /// Filled in Init from the online service's firmware list.
        /// </summary>
        private List<Item> firmware;
        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // IsBusy stays true until this dispatched action finishes its connection
                    // check.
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
                    return;
                }
            }
        }

        /// <summary>
        /// The sensor number is the key used for both GetSerialize calls in LoadItems.
        /// </summary>
        int sensorNumber;

        public async void Init(DetailParameters parameters)
        {
            Title = "Informações Sensor " + parameters.Index;
            sensorNumber = parameters.Index;
            _sensorDetailsJson = parameters.SerializedObject;
            // The converter must be resolved before LoadCellVMs runs, because LoadItems uses it to
            // deserialize.
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();

            var wrapper = await _onlineService.ReadFirmware();

            firmware = wrapper.FirmwareList;

            // Cells are built before the periodic commands start, so they exist when those
            // commands first run.
            CellsVMs = await LoadCellVMs();

            TimePeriodicTask = 10;
            this.StartPeriodicTaskCommand.Execute();
            this.StartPeriodicRefreshCommand.Execute();
        }

        /// <summary>
        /// The label mapping below changes the Item objects in place. Because every load
        /// deserializes fresh objects, a label is never mapped a second time.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            var items = await LoadData();

            foreach (var d in items)
            {
                if (d.Key == ItemKeys.TypeSensor)
                {
                    d.TargetType = ItemType.Spinner;
                    // Only "0", "1" and "2" have their own labels, and any other value becomes
                    // "Máxima".
                    if (d.Value.Equals("0"))
                        d.Value = "Mínima";
                    else if (d.Value.Equals("1"))
                        d.Value = "Normal";
                    else if (d.Value.Equals("2"))
                        d.Value = "Intermediária";
                    else 
                        d.Value = "Máxima";
                }

                if (d.Key == ItemKeys.LedConnectZone)
                {
                    d.TargetType = ItemType.Spinner;
                    // "0" means always off, and any other value becomes the on-when-triggered
                    // label.
                    if (d.Value.Equals("0"))
                        d.Value = "Sempre Desligado";
                    else
                        d.Value = "Ligado quando dispara";
                }

                if (d.Key == ItemKeys.ModeSensor)
                {
                    d.TargetType = ItemType.Spinner;
                    // "0" is economy mode, and any other value is continuous mode.
                    if (d.Value.Equals("0"))
                        d.Value = "Modo econômico";
                    else
                        d.Value = "Modo contínuo";
                }

                if (d.Key == ItemKeys.ZoneType)
                {
                    d.TargetType = ItemType.Spinner;

					// Codes "0" through "7" get labels; for example, "5" becomes "Pânico". Any
					// other value keeps its raw text.
					switch (d.Value)
                    {
                        case "0":
                            d.Value = "Desativada";
                            break;
                        case "1":
                            d.Value = "Comum";
                            break;
                        case "2":
                            d.Value = "Temporizada";
                            break;
                        case "3":
                            d.Value = "Seguidora";
                            break;
                        case "4":
                            d.Value = "24 horas";
                            break;
                        case "5":
                            d.Value = "Pânico";
                            break;
                        case "6":
                            d.Value = "Emergência médica";
                            break;
                        case "7":
                            d.Value = "Incêndio";
                            break;
                        default:
                            break;
                    }
                }

                if (d.Key == ItemKeys.Association)
                {
                    d.TargetType = ItemType.Spinner;
                    // Only "0" is relabelled, and other association values are shown as they are.
                    if (d.Value == "0")
						d.Value = "Nenhuma";
                }

                if (d.Key == ItemKeys.SilentZone ||
                    d.Key == ItemKeys.FastZone ||
                    d.Key == ItemKeys.NAZone)
                {
                    d.TargetType = ItemType.Spinner;
					// The comparison ignores case, so "True" becomes "Sim" while anything other
					// than "true" becomes "Não".
					if (d.Value.ToLower() == "true")
						d.Value = "Sim";
                    else
                        d.Value = "Não";
                }

                // No ItemCommand is assigned, so these cells only display values.
                var vm = new CellViewModel(d)
                {
                    CellDisplayText = d.Name,
                    ItemValue = d.Value,
                };
                cells.Add(vm);
            }

            return cells.ToObservableCollection();
        }

        public async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        private async Task<List<Item>> LoadData()
        {
            return await LoadItems();
        }

        async Task<List<Item>> LoadItems()
        {
            // The synchronous GetSerialize and deserialize calls are wrapped in a task so LoadData
            // can await them.
            return await Task.Factory.StartNew(() =>
           {
               var itemList = new List<Item>();

               _sensorDetailsJson = _sensorService.GetSerialize(sensorNumber);
               Sensors sensorDetails = _jsonConverter.DeserializeObject<Sensors>(_sensorDetailsJson);

               _zoneDetailsJson = _zoneService.GetSerialize(sensorNumber);
               Zone zoneDetails = _jsonConverter.DeserializeObject<Zone>(_zoneDetailsJson);

               // Cell order follows this list: the sensor's items first, then Partition, ZoneType,
               // SilentZone, NAZone and FastZone.
               itemList.AddRange(sensorDetails.Items);
               itemList.Add(zoneDetails.Partition);
               itemList.Add(zoneDetails.ZoneType);
               itemList.Add(zoneDetails.SilentZone);
               itemList.Add(zoneDetails.NAZone);
               itemList.Add(zoneDetails.FastZone);

               return itemList;
           });
        }
    }
}
