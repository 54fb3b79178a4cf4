/*
 * Edits the first monitoring server's settings as a list of cells. Init starts the base class's
 * periodic work, reads the firmware list and then loads the server items through the IP monitoring
 * service. Each load puts a header cell first, so item n sits at cells[n+1]. Saving validates the
 * edited values, writes the items back into the service wrapper without the header, pushes them to
 * the device and reloads. Refresh and save share IsBusy, so neither starts while the other is
 * running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Item = Amt2k.Protocol.Models.Item;

namespace Amt2k.Core.ViewModels
{
    public class MonitoringIPServerIp1ViewModel : BaseCellViewModel
    {
        #region Fields

        /// <summary>
        /// Rebuilt by each LoadCellVMs call. Validate reads it by fixed index, and index 0 is the
        /// header cell.
        /// </summary>
        private List<CellViewModel> cells;
        readonly IIpMonitoringService _ipMonitoringService;
        readonly ICentralService _centralService;
        readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled in Init before the first load. Validate reads its first entry.
        /// </summary>
        private List<Item> firmware;
        #endregion

        #region Constructors

        public MonitoringIPServerIp1ViewModel(IIpMonitoringService ipMonitoringService, ICentralService centralService,
            IOnlineService onlineService)
        {
            Title = "Servidor 1";
            ShowBottomBar = true;
            _ipMonitoringService = ipMonitoringService;
            _centralService = centralService;
            _onlineService = onlineService;
        }

        #endregion

        #region Methods
      
        public async void Init()
        {
            // Set before the periodic commands start so that they use this interval.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            // Firmware is read before the cells are built so that Validate can consult it.
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // Skips this tick while an earlier refresh or a save is still running.
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                // IsBusy is cleared at the end of this main-thread action, after the refresh or
                // reconnect finishes, not when Refresh returns.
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

                        // After a failed refresh a loading dialog is shown and a reconnect is
                        // tried. The dialog is hidden here only when ConnectAsync returns true.
                        var result = await _centralService.ConnectAsync();
                        if (result)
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

        private bool Validate()
        {
            var isValid = false;
            var validationMessages = new System.Text.StringBuilder();

            // Rejects the save when the fourth cell holds this fixed host name, in any letter
            // case, and the first firmware entry equals this fixed value.
            if (cells[3].ItemValue.ToLower().Equals("cloud.alarm-vendor.example") && firmware[0].Value == "AMT 8000")
            {
                validationMessages.AppendLine("Operação inválida!\n A central de alarmes já está configurada para o Cloud Callazo.");
            }

            cells[1].ItemValue = Regex.Replace(cells[1].ItemValue, "0*([0-9]+)", "${1}");

            // An empty IP passes, because only non-empty values are checked.
            if (cells[1].ItemValue.Length > 0 && !ValidationHelpers.IsValidIPAddress2(cells[1].ItemValue))
            {
                validationMessages.AppendLine("O IP é inválido!");
            }

            if (!ValidationHelpers.IsValidPort(cells[2].ItemValue))
            {
                validationMessages.AppendLine("A porta informada não é válida!");
            }

            // All failures are gathered and shown together in one error dialog. The method returns
            // true only when none were found.
            if (validationMessages.Length > 0)
            {
                UserDialogs.Instance.ShowError(validationMessages.ToString(), 5000);
            }
            else
            {
                isValid = true;
            }
            return isValid;
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            var items = await LoadData();

            // Header cell at index 0. UpdateData removes its model again before saving.
            cells.Add(new CellViewModel { CellDisplayText = "Tipo de endereço", CellIsGap = true });

            foreach (var item in items)
            {
                switch (item.TargetType)
                {
                    case ItemType.PickerTextArray:
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemCommand =
                                new MvxCommand<CellViewModel>((cell) =>
                                {
                                    // Switches between "true" and "false". Any other value,
                                    // including an empty one, becomes "true".
                                    cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                                })
                        });
                        break;
                    default:
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                        });
                        break;
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // ReadAsync refreshes the wrapper before its Server1 list is returned.
            await _ipMonitoringService.ReadAsync();
            return _ipMonitoringService.Wrapper.Server1;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region Commands


        public override async Task ExecuteResetChangesCommand()
        {
            // Drops unsaved edits by reading the items from the device again.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }


        public override async Task ExecuteSaveChangesCommand()
        {
            // When validation fails, the errors have already been shown and IsBusy is left
            // unchanged.
            if (!Validate() || IsBusy)
                return;

            IsBusy = true;
            UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
            // UpdateData handles its own exceptions, so the loading dialog is hidden and IsBusy
            // reset even when the update fails.
            await UpdateData();
            UserDialogs.Instance.HideLoading();

            IsBusy = false;
        }

        #endregion

        #region Async Tasks

        private async Task UpdateData()
        {
            try
            {
                // Item models are taken in cell order. Removing the first one drops the header
                // cell's model, so the list lines up with Server1.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                items.Remove(items[0]);
            
                _ipMonitoringService.Wrapper.Server1 = items;
                // After the device update, ReloadData reads the items again so the cells show what
                // was stored.
                await _ipMonitoringService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                // Failures are traced and shown to the user instead of reaching the save command.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
