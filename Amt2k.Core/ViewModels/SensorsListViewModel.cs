/*
 * Lists the panel's sensors and opens either an info screen or the settings editor for the chosen
 * one. Init takes the navigation Index as the mode, starts the periodic work inherited from
 * BaseCellViewModel, and builds one SensorCellViewModel per sensor the service returns. The mode
 * picks each cell's target: 1 opens SensorInfoViewModel and any other value opens
 * SensorsGenericSensorViewModel, both given the sensor Id and its JSON. Taps go through
 * CellCommand, guarded by the same IsBusy flag that Refresh uses while it refreshes or reconnects
 * the central service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;

using Cirrious.MvvmCross.ViewModels;

using Amt2k.Protocol.Models;

using Amt2k.Core.Services;

using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
	public class SensorsListViewModel : BaseCellViewModel
	{
		#region Properties
        private ObservableCollection<SensorCellViewModel> _cellsVMs = new ObservableCollection<SensorCellViewModel>();
        public ObservableCollection<SensorCellViewModel> CellsVMs
        {
            get
            {
                return _cellsVMs;
            }
            set
            {
                _cellsVMs = value;
                RaisePropertyChanged(() => CellsVMs);
            }
        }

        private ICommand _cellCommand;
        public ICommand CellCommand
        {
            get
            {
                // Built once on first read and reused.
                return _cellCommand ?? (_cellCommand = new MvxCommand<SensorCellViewModel>(ExecuteCellCommand));
            }
        }

        private readonly ISensorService _sensorService;
        private readonly ICentralService _centralService;
		private IMvxJsonConverter _jsonConverter;
        #endregion

        /// <summary>
        /// Navigation mode taken from DetailParameters.Index in Init; LoadCellVMs reads it, so it
        /// must be set first.
        /// </summary>
        private int opcao;

        public SensorsListViewModel(ISensorService sensorService, ICentralService centralService)
        {
            Title = "Sensores";
            ShowBottomBar = false;

            _sensorService = sensorService;
            _centralService = centralService;
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			
        }

        public async override  Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The work runs on the main thread; IsBusy stays true until the lambda
                    // finishes, so taps are ignored meanwhile.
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
            // Set before LoadCellVMs so every cell's command is chosen with the right mode.
            opcao = parameters.Index;
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            CellsVMs = await LoadCellVMs();
        }

        public void ExecuteCellCommand(SensorCellViewModel cell)
        {
            if(!IsBusy)
            {
                if(cell.ItemCommand !=null )
                {
                    IsBusy = true;
                    // The cell is passed as the parameter, which the parameterless commands built
                    // in LoadCellVMs ignore.
                    cell.ItemCommand.Execute(cell);
                    IsBusy = false;
                }
            }
        }
        async Task<ObservableCollection<SensorCellViewModel>> LoadCellVMs()
        {
            var cells = new List<SensorCellViewModel>();

            var dados = await LoadData();

            // Unlike the controls list, no sensor is filtered out.
            foreach (var sensor in dados)
            {
                cells.Add(new SensorCellViewModel(sensor)
                    {
                        CellDisplayText = sensor.Name,
                        CellIsDescription = true,
                        ItemCommand = (opcao == 1) ? new MvxCommand(() => 
                        {
                            // The mode is checked once, when the cell is built; changing opcao
                            // later does not change commands that already exist.
                            ShowViewModel<SensorInfoViewModel>(new DetailParameters{Index = sensor.Id, SerializedObject = _jsonConverter.SerializeObject(sensor)});
                        }): new MvxCommand(() => 
                        {
                            // The sensor Id becomes the editor's sensor number, which it treats as
                            // one-based when saving.
                            ShowViewModel<SensorsGenericSensorViewModel>(new DetailParameters{Index = sensor.Id, SerializedObject = _jsonConverter.SerializeObject(sensor)});
                        }) 
                    });
            }

			return cells.ToObservableCollection();
        }

        async Task<List<Sensors>> LoadData()
        {
            await _sensorService.ReadAsync();

			// Returns the list held by the service's Wrapper once ReadAsync has completed.
			return _sensorService.Wrapper.Sensors;
        }

	}
}
