/*
 * Edits the function assigned to one button of a control as a radio group. Init records the
 * control index and the button's serialized Item. LoadItems reads that control's current data back
 * from the control service and picks the button by Key. LoadCellVMs turns it into a header cell
 * followed by one switch cell per option in RadioOption.ButtonFunctionsAmt8000. Saving reads the
 * control again, writes the selected option's Id as the button's Value, stores it back in the
 * service wrapper, pushes it with UpdateAsync and rebuilds the cells. Refresh only checks or
 * restores the central connection and leaves the cells as they are.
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
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Amt2k.Core.ViewModels
{
    public class ControlsGenericButtonViewModel : BaseCellViewModel
    {
        string _zonePartitionIdSelected;
        string _zoneTypeIdSelected;

        private string _controlDetailsJson = string.Empty;

        IDataService _dataService = DataService.Instance;

        private readonly IControlService _controlService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        private IMvxJsonConverter _jsonConverter;

        List<Item> firmware;
        /// <summary>
        /// One-based control index taken from DetailParameters.Index. The title shows it minus one,
        /// and UpdateData writes the Controls wrapper at controlNumber - 1.
        /// </summary>
        int controlNumber;

        public ControlsGenericButtonViewModel(IControlService controlService,
            ICentralService centralService, IOnlineService onlineService)
        {
            _controlService = controlService;
            _centralService = centralService;
            _onlineService = onlineService;

            ShowBottomBar = true;
        }

        /// <summary>
        /// Skips when another operation holds IsBusy. The work is posted to the main thread, so
        /// IsBusy is set here but cleared only at the end of the posted lambda, which keeps later
        /// calls out until the round trip ends. The catch covers only the posting call; the awaited
        /// calls run later inside the lambda.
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
                            // Reached when RefreshAsync reports failure: a loading dialog is shown
                            // and a reconnect is tried, and the dialog is hidden only when
                            // ConnectAsync returns true.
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
        /// Order matters: controlNumber, _controlDetailsJson and _jsonConverter must all be set
        /// before LoadCellVMs runs, since LoadItems reads them. Being async void, this method
        /// cannot be awaited by its caller.
        /// </summary>
        public async void Init(DetailParameters parameters)
        {
            TimePeriodicTask = 10.0;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            // For example, Index 3 shows "Controle 2" while controlNumber stays 3.
            Title = "Controle " + (parameters.Index-1).ToString();

            controlNumber = parameters.Index;

            _controlDetailsJson = parameters.SerializedObject;

            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();

            Firmware firmwareObj = await _onlineService.ReadFirmware();
            firmware = firmwareObj.FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// The button Item's Value holds the selected option's Id, so an option's switch starts
        /// "true" only where its Id matches. For example, a button whose Value equals the second
        /// option's Id yields one header cell and a switch list in which only the second option is
        /// on.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            var dataList = await LoadItems();
            var dataList2 = RadioOption.ButtonFunctionsAmt8000;

            foreach (var button in dataList)
            {
                cells.Add(new CellViewModel()
                {
                    CellIsGap = true,
                    CellDisplayText = button.Name
                });

                foreach (var item in dataList2)
                {
                    // Every option built for a button carries that button's Key, so all switches
                    // of one button share a Key, which is the value later passed to
                    // CheckRadioButton.
                    Item itens = new Item()
                    {
                        Id = item.Id,
                        Key = button.Key,
                        Value = item.Id == button.Value ? "true" : "false",
                        TargetType = ItemType.Switch,
                    };

                    cells.Add(new CellViewModel(itens)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                                                              {
                                                                  // CheckRadioButton receives the whole list and the
                                                                  // shared Key before the tapped cell's own value is
                                                                  // flipped between "true" and "false". The lambda
                                                                  // captures the local cells variable, so the
                                                                  // reassignment updates that captured list.
                                                                  cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);

                                                                  cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                                                              }),
                    });
                }
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Runs on a worker task. It fetches this control's serialized Controls and deserializes
        /// the Item passed to Init only to read its Key. It then returns a one-element list holding
        /// the stored Item with that Key, so the cells reflect the service's current data rather
        /// than the copy passed in.
        /// </summary>
        private async Task<List<Item>> LoadItems()
        {
            return await new TaskFactory().StartNew(() =>
            {
                List<Item> listaVMs = new List<Item>();

                var output = _controlService.GetSerialize(controlNumber);

                var controls0 = _jsonConverter.DeserializeObject<Controls>(output);
                var item = _jsonConverter.DeserializeObject<Item>(_controlDetailsJson);

                var itemCtrol = controls0.Items.Find(x => x.Key == item.Key);
                listaVMs.Add(itemCtrol);

                return listaVMs;
            });
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Discards unsaved switch changes by rebuilding the cells from the service before the base
        /// reset runs.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// UpdateData catches its own exceptions, so the loading dialog is hidden and IsBusy is
        /// cleared even when saving fails.
        /// </summary>
        public override async Task ExecuteSaveChangesCommand()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                await UpdateData();

                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // Drops cells with no Item model before searching.
                while (items.Contains(null))
                    items.Remove(null);

                // First switch whose Value is "true". With none on, this is null, the dereference
                // below throws, and the catch only traces it, so nothing is written.
                var selectedItem = items.Find(x => x.Value == "true");

                // The Controls are read again rather than reused from LoadItems. Only the matching
                // Item's Value is changed to the chosen option Id, and then the whole object
                // replaces slot controlNumber - 1 of the wrapper.
                var output = _controlService.GetSerialize(controlNumber);
                Controls controls = _jsonConverter.DeserializeObject<Controls>(output);

                controls.Items.Find(x => x.Key == selectedItem.Key).Value = selectedItem.Id;

                _controlService.Wrapper.Controls[controlNumber - 1] = controls;

                // Sends the updated wrapper through the control service, then rebuilds the cells
                // so they show the stored state.
                await _controlService.UpdateAsync();
                
                await ReloadData();
            }
            catch (Exception e)
            {
                Mvx.Trace(e.Message);
            }
        }
    }
}
