/*
 * Lists the items of one control as tappable description cells, each opening
 * ControlsGenericButtonViewModel for that item. Init stores the control index, starts the periodic
 * tasks and builds the cells. LoadItems reads the control's serialized data from the control
 * service on a worker task and returns all of its Items. Refresh only checks the central
 * connection and reconnects on failure, leaving the cells unchanged.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
    public class ControlsGenericViewModel : BaseCellViewModel
    {
        private string _controlDetailsJson = string.Empty;

        IDataService _dataService = DataService.Instance;

        private readonly IControlService _controlService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        private IMvxJsonConverter _jsonConverter;

        List<Item> firmware;

        /// <summary>
        /// Index from DetailParameters, passed on unchanged to the button screen so both titles
        /// show the same number.
        /// </summary>
        int controlNumber;

        public ControlsGenericViewModel(IControlService controlService,
            ICentralService centralService, IOnlineService onlineService)
        {
            _controlService = controlService;
            _centralService = centralService;
            _onlineService = onlineService;

            // The bottom bar stays hidden here; the button screen shows it and handles saving.
            ShowBottomBar = false;
        }

        /// <summary>
        /// IsBusy is released only inside the main-thread lambda, after the refresh or reconnect
        /// attempt finishes, so overlapping calls are skipped until then.
        /// </summary>
        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>()
                        .RequestMainThreadAction(async () =>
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
                catch (Exception e) { Mvx.Error(e.Message); }
            }
        }

        /// <summary>
        /// The title shows Index - 1, so Index 1 gives "Controle 0". The firmware read completes
        /// before the cells are built.
        /// </summary>
        public async void Init(DetailParameters parameters)
        {
            TimePeriodicTask = 10.0;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            Title = "Controle " + (parameters.Index - 1).ToString();

            controlNumber = parameters.Index;

            _controlDetailsJson = parameters.SerializedObject;

            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();

            Firmware firmwareObj = await _onlineService.ReadFirmware();
            firmware = firmwareObj.FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Each command captures its own button, so tapping the third cell serializes the third
        /// Item. The target screen uses that Item's Key to find it again in the control's data.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            var dataList = await LoadItems();

            foreach (var button in dataList)
            {
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = button.Name,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<ControlsGenericButtonViewModel>(new DetailParameters() { Index = controlNumber, SerializedObject = _jsonConverter.SerializeObject(button) }))
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadItems()
        {
            return await new TaskFactory().StartNew(() =>
            {
                List<Item> listaVMs = new List<Item>();

                // Overwrites the JSON passed through Init with the control's current serialized
                // data.
                _controlDetailsJson = _controlService.GetSerialize(controlNumber);

                Controls controls = _jsonConverter.DeserializeObject<Controls>(_controlDetailsJson);

                listaVMs.AddRange(controls.Items);

                return listaVMs;
            });
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }
    }
}
