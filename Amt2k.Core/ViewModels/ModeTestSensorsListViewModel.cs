/*
 * Lists the sensors read through the sensor service as description cells. Tapping a cell runs its
 * command through ExecuteCellCommand, and that command navigates to SensorsGenericSensorViewModel
 * with the sensor's Id and a JSON serialization of the sensor. Init starts the periodic task
 * command and then loads the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;
using Cirrious.CrossCore.Platform;

namespace Amt2k.Core.ViewModels
{
    public class ModeTestSensorsListViewModel : BaseCellViewModel
    {
        private ICommand _cellCommand;
        private readonly ISensorService _sensorService;
        private readonly ICentralService _centralService;
        private IMvxJsonConverter _jsonConverter;

        /// <summary>
        /// This CellsVMs is typed to SensorCellViewModel and hides the base class member of the
        /// same name. Code that holds the object as BaseCellViewModel sees the base list, not this
        /// one.
        /// </summary>
        public ObservableCollection<SensorCellViewModel> CellsVMs
        {
            get { return _cellsVMs; }
            set { _cellsVMs = value; RaisePropertyChanged(() => CellsVMs); }
        }

        public ICommand CellCommand
        {
            // The command is created on first access and reused after that.
            get { return _cellCommand = _cellCommand ?? new MvxCommand<SensorCellViewModel>(ExecuteCellCommand); }
        }

        private ObservableCollection<SensorCellViewModel> _cellsVMs = new ObservableCollection<SensorCellViewModel>();

        public ModeTestSensorsListViewModel(ISensorService sensorService, ICentralService centralService)
        {
            Title = "Sensores";

            ShowBottomBar = false;
            _sensorService = sensorService;
            _centralService = centralService;
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
        }

        public async void Init()
        {
            this.StartPeriodicTaskCommand.Execute();
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Taps are ignored while IsBusy is set, for example during another operation. The cell
        /// command runs synchronously, so IsBusy is cleared right after it.
        /// </summary>
        public void ExecuteCellCommand(SensorCellViewModel cell)
        {
            if (!IsBusy && cell.ItemCommand != null)
            {
                IsBusy = true;
                cell.ItemCommand.Execute(cell);
                IsBusy = false;
            }
        }

        private async Task<ObservableCollection<SensorCellViewModel>> LoadCellVMs()
        {
            var cells = new List<SensorCellViewModel>();

            var items = await LoadData();

            foreach (var sensor in items)
            {
                cells.Add(new SensorCellViewModel(sensor)
                {
                    CellDisplayText = sensor.Name,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                    {
                        // Each closure captures its own sensor, and the sensor is serialized at
                        // tap time. The JSON therefore reflects that object's state when the cell
                        // is tapped.
                        ShowViewModel<SensorsGenericSensorViewModel>(new DetailParameters
                        {
                            Index = sensor.Id,
                            SerializedObject = _jsonConverter.SerializeObject(sensor)
                        });
                    })
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Sensors>> LoadData()
        {
            await _sensorService.ReadAsync();

            // Returns the wrapper's sensor list after ReadAsync.
            return _sensorService.Wrapper.Sensors;
        }
    }
}
