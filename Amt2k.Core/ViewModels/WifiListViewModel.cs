/*
 * Scans for Wi-Fi networks through IEthernetService and lets the user pick one as the central's
 * selected SSID. LoadCellVMs pauses the periodic refresh during WifiScan. It then builds a header
 * and one radio cell per scanned network, checking the one that equals the WifiSelectedssid
 * configuration value. Saving finds the checked cell, writes its Id into that configuration item,
 * calls UpdateAsync and then rescans. Refresh runs the timer-driven keep-alive and reconnects on
 * failure.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace Amt2k.Core.ViewModels
{
    public class WifiListViewModel : BaseCellViewModel
    {
        private IMvxJsonConverter _jsonConverter;
        private readonly ICentralService _centralService;
        private readonly IEthernetService _ethernetService;
        private string _eventDetailsJson = string.Empty;

        public WifiListViewModel(IEthernetService ethernetService, ICentralService centralService)
        {
            _centralService = centralService;
            _ethernetService = ethernetService;

            Title = "Redes disponíveis";
            ShowBottomBar = true;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            // The loading dialog covers the whole scan, and a two-second success toast follows
            // once the cells are set.
            UserDialogs.Instance.ShowLoading("Buscando redes");
            CellsVMs = await LoadCellVMs();
            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.ShowSuccess("Busca finalizada", 2000);
        }

        public override async Task Refresh()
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

        /// <summary>
        /// Always returns true, so ExecuteSaveChangesCommand is gated only by IsBusy.
        /// </summary>
        bool Validate()
        {
            return true;
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            // The refresh is cancelled during WifiScan and restarted as soon as the scan returns,
            // before the cells are built.
            CancelPeriodicRefreshCommand.Execute();
            List<CellViewModel> cells = new List<CellViewModel>();

            List<Item> items = await LoadItems();
            StartPeriodicRefreshCommand.Execute();

            // This value is read from the cached Wrapper, not the scan. Find returns null when no
            // WifiSelectedssid item exists, and the comparison below then throws for a non-empty
            // scan.
            Item selectedNetwork = _ethernetService.Wrapper.WifiConfiguration.Find(x => x.Key == ItemKeys.WifiSelectedssid);

            // An empty scan shows only an informational header and no radio cells, so a later save
            // reports that no network is selected.
            if (items.Count() == 0)
            {
                cells.Add(new CellViewModel(null, null)
                {
                    CellIsGap = true,
                    CellDisplayText = "Nenhuma rede localizada"
                });
            }
            else
            {
                cells.Add(new CellViewModel(null, null)
                {
                    CellIsGap = true,
                    CellDisplayText = "Selecione a rede"
                });

                foreach (Item item in items)
                {

                    // Each network's Item keeps the scan Key, uses the network name as Id and
                    // "true"/"false" as Value. For example, with the selected SSID "Home", only
                    // the scanned entry "Home" starts checked.
                    Item currentItemModel = new Item()
                    {
                        Id = item.Value,
                        Key = item.Key,
                        Value = (item.Value == selectedNetwork.Value) ? "true" : "false",
                        TargetType = ItemType.RadioChoice
                    };

                    cells.Add(new CellViewModel(currentItemModel, null)
                    {
                       
                        CellDisplayText = item.Value,
                    
                        ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                        {
                            // The captured local list goes through CheckRadioButton and is
                            // reassigned, and then the tapped cell's value flips.
                            cells = CheckRadioButton(cells);
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    }
                    );
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadItems()
        {
            List<Item> listItems = await _ethernetService.WifiScan();
            return listItems;
        }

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
            if (Validate() && !IsBusy)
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



                List<Item> currentItemModels = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                // List.Remove drops only the first null entry.
                currentItemModels.Remove(null);

                if (currentItemModels.Count() > 0)
                {
                    
                    // The match requires the Wifibss key, so a checked cell is found only when the
                    // scanned items carried that Key; otherwise the no-selection error appears.
                    Item selectedItem = currentItemModels.Find(x => x.Key == ItemKeys.Wifibss && x.Value == "true");

                    if (selectedItem != null)
                    {
                        List<Item> configList = _ethernetService.Wrapper.WifiConfiguration;
                        Item selectedNetwork = configList.Find(x => x.Key == ItemKeys.WifiSelectedssid);
                        // The checked cell's Id is the network name. It is written into the
                        // existing config item, and the list is reassigned to the Wrapper before
                        // UpdateAsync sends it.
                        selectedNetwork.Value = selectedItem.Id;
                        _ethernetService.Wrapper.WifiConfiguration = configList;
                       
                        await _ethernetService.UpdateAsync();
                        // ReloadData rescans and rechecks the networks against the updated
                        // WifiSelectedssid value.
                        await ReloadData();
                    }
                    else
                    {
                        UserDialogs.Instance.ShowError("Nenhuma rede selecionada", 2000);
                    }
                }
                else
                {
                    UserDialogs.Instance.ShowError("Nenhuma rede selecionada", 2000);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only traced, with no error dialog, although the caller still
                // hides the loading dialog and clears IsBusy.
                Mvx.Trace(ex.Message);
            }
        }
    }
}
