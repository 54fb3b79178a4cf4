/*
 * Shows the options for monitoring protocol 2 as a radio-button group. Init reads the firmware
 * list, then builds one cell per protocol option. The model in firmware[0].Value picks which
 * option list is used. The stored MonitoringProtocol2 item holds the chosen option's Id in its
 * Value, and cells turn that into "true"/"false". On save, UpdateData turns the checked cell back
 * into an Id and writes it through the communication service.
 */
using Amt2k.Core.Services;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Amt2k.Protocol.Models;
using System.Threading.Tasks;
using System;

namespace Amt2k.Core.ViewModels
{
    public class CommunicationProtocol2ViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        /// <summary>
        /// Read in Init. It must be set before LoadCellVMs, which reads element 0.
        /// </summary>
        List<Item> firmware;

        #endregion

        #region Constructor

        public CommunicationProtocol2ViewModel(ICommunicationService communicationService, ICentralService centralService, IOnlineService onlineService)
        {
            _centralService = centralService;

            //Dependency Injection
            _communicationService = communicationService;
            _onlineService = onlineService; 

            Title = "Protocolo monitoramento #2";

            ShowBottomBar = true;
        }

        /// <summary>
        /// Periodic tasks start before the firmware read. ReloadData waits for the firmware read.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            var firmwareWrapper = await _onlineService.ReadFirmware();
            firmware = firmwareWrapper.FirmwareList;

            await ReloadData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the communication.
        /// </summary>
        /// <returns>The communication.</returns>
        public override async Task Refresh()
        {
            // IsBusy guards against overlap with save. It is cleared by the posted lambda, not
            // when Refresh returns.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                            IsBusy = false;
                            return;
                        }

                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace("... Connection Lost");
                        if (await _centralService.ConnectAsync())
                        {
                            UserDialogs.Instance.HideLoading();
                            IsBusy = false;
                            return;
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

        /// <summary>
        /// Rebuilds all radio cells from a fresh read. Each cell's item carries the stored Key, so
        /// whichever cell is saved keeps the key of the setting.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var communication = await LoadData();

            List<RadioOption> protocols = new List<RadioOption>();

            // AMT 8000 has its own option list. AMT 1016 NET and AMT 2016 E3G share another list.
            // All other models use the default list.
            if (firmware[0].Value == "AMT 8000")
            {
                protocols = RadioOption.CommunicationProtocolAmt8000;
            }
            else if(firmware[0].Value == "AMT 1016 NET" || firmware[0].Value == "AMT 2016 E3G")
            {
                protocols = RadioOption.CommunicationProtocol1016;
            }
            else
            {
                protocols = RadioOption.CommunicationProtocol;
            }

            foreach (var protocol in protocols)
            {
                // An option starts checked only when its Id equals the stored Value. If the stored
                // Value matches the second option's Id, only the second cell holds "true".
                var item = new Item
                {
                    Id = protocol.Id,
                    Key = communication.Key,
                    Value = (protocol.Id == communication.Value) ? "true" : "false",
                    TargetType = ItemType.RadioButton
                };

                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = protocol.Name,
                    ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                                                                                      {
                                                                                          // CheckRadioButton runs over the captured cells list
                                                                                          // before the tapped cell is toggled, so the toggle
                                                                                          // is applied last.
                                                                                          cells = CheckRadioButton(cells);
                                                                                          cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                                                                                      })
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<Item> LoadData()
        {
            await _communicationService.ReadAsync();

            // Returns one Item, not a list. Its Value is the selected option's Id.
            return _communicationService.CommunicationWrapper.MonitoringProtocol2;
        }

        /// <summary>
        /// Reloads the data.
        /// </summary>
        /// <returns>The data.</returns>
        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }


        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Unlike the other editors there is no Validate step. Only IsBusy gates the save.
            if (IsBusy == false)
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

                //Radio button
                _communicationService.CommunicationWrapper.MonitoringProtocol2 = items.Find(x => x.Value == "true");
                // Find keeps the first "true" cell. Copying its Id into Value turns the item back
                // into stored form. If no cell is "true", Find yields null, this line throws, and
                // the catch shows the error.
                _communicationService.CommunicationWrapper.MonitoringProtocol2.Value = _communicationService.CommunicationWrapper.MonitoringProtocol2.Id;

                await _communicationService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
