/*
 * Shows the IP monitoring communication priority as a group of radio cells and writes the chosen
 * one back to the device. Init starts the periodic refresh, reads the firmware list and only then
 * builds the cells, because the option set depends on the first firmware entry. Each cell holds an
 * Item whose Value is "true" or "false" depending on whether its option id matches the stored
 * priority. On save, the selected cell's Item replaces the service's CommunicationPriority, its
 * Value is set back to its Id, and then the data is written and reloaded. IsBusy is shared by
 * refresh and save, so only one of them runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;

using Amt2k.Core.Services;
using Amt2k.Core.Helpers;

using Amt2k.Protocol.Models;
using Acr.UserDialogs;
namespace Amt2k.Core.ViewModels
{
    public class MonitoringIPCommunicationPriorityViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly IIpMonitoringService _ipMonitoringService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Firmware list from the online service; only element 0 is read, to pick the option set.
        /// </summary>
        private List<Item> firmware;

        #endregion

        public MonitoringIPCommunicationPriorityViewModel(
            IIpMonitoringService ipMonitoringService,
            ICentralService centralService,
            IOnlineService onlineService)
        {
            Title = "Prioridade na comunicação";
            ShowBottomBar = true;
            _ipMonitoringService = ipMonitoringService;
            _centralService = centralService;
            _onlineService = onlineService;
        }

        #region MvxViewModel Life Cycle

        public async void Init()
        {
            // A periodic interval of 10 is set before the periodic commands start, so they use it.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            // The firmware must be loaded before ReloadData, because LoadCellVMs indexes
            // firmware[0].
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;
            await ReloadData();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The refresh work runs on the main thread because it shows loading dialogs.
                    // IsBusy is cleared only at the end of that work, so another refresh or a save
                    // cannot start while it is still pending.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                            Mvx.Trace("... Menu Refreshed");
                        else
                        {
                            // When a refresh fails, a reconnect is tried. The loading dialog is
                            // hidden only if the reconnect succeeds.
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");

                            if (await _centralService.ConnectAsync())
                                UserDialogs.Instance.HideLoading();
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

        #endregion

        #region Private Methods
                
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            var x = await LoadData();
            List<RadioOption> options = new List<RadioOption>();
            // Firmware "AMT 1016 NET" gets its own option list; every other value uses the general
            // list.
            if(firmware[0].Value != "AMT 1016 NET") {
                options = RadioOption.MonitoringIPCommunicationPriority;
            } else {
                options = RadioOption.MonitoringIPCommunicationPriority1016;
            }

            foreach (var o in options)
            {
                // Each option becomes a radio Item that keeps the stored priority's Key. For
                // example, if the stored Value equals the second option's Id, that cell starts as
                // "true" and all the others start as "false".
                Item item = new Item
                {
                    Id = (o.Id),
                    Key = x.Key,
                    Value = o.Id == x.Value ? "true" : "false",
                    TargetType = ItemType.Radio
                };

                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = o.Name,
                    ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                    {
                        // CheckRadioButton is applied to the whole list first, and then the tapped
                        // cell's value is flipped between "true" and "false".
                        cells = CheckRadioButton(cells);
                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                });
            }
            
            return cells.ToObservableCollection();
        }

        private async Task<Item> LoadData()
        {
            await _ipMonitoringService.ReadAsync();
            // ReadAsync refreshes the service's Wrapper, so the priority is read after the await.
            return _ipMonitoringService.Wrapper.CommunicationPriority;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        // Sobrepondo o método para implementar o funcionamento do componente
        public override async Task ExecuteResetChangesCommand()
        {
            // Reset rebuilds the cells from a new device read before the base reset runs.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                // UpdateData catches its own exceptions, so HideLoading and the IsBusy reset still
                // run when the write fails.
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
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                // The first cell marked "true" becomes the stored priority. If none is marked,
                // Find returns null, the next line throws, and the message is shown in the catch.
                _ipMonitoringService.Wrapper.CommunicationPriority = items.Find(x => x.Value == "true");
                // The radio model stores "true" in Value, so the stored format is restored by
                // putting the option Id back into Value.
                _ipMonitoringService.Wrapper.CommunicationPriority.Value = _ipMonitoringService.Wrapper.CommunicationPriority.Id;
                await _ipMonitoringService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
