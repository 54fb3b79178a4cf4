/*
 * Edits the Wi-Fi network name, key and security type, read through IEthernetService. The radio
 * item becomes a header cell plus one cell per option in RadioOption.WifiSecurityType, and every
 * other item becomes a plain cell. Saving first checks the length limits (name at most 32
 * characters, key at most 40). It then writes the name, the key and the checked option's Id into
 * the wrapper's WifiConfiguration list, sends it with UpdateAsync and reloads. Failures are traced
 * and shown in an error dialog. Refresh keeps the connection alive and reconnects when a refresh
 * fails.
 */
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class WifiConfigViewModel : BaseCellViewModel
    {
        private List<CellViewModel> cells;
        private readonly IEthernetService _ethernetService;
        private readonly ICentralService _centralService;

        public WifiConfigViewModel(IEthernetService ethernetService, ICentralService centralService)
        {
            Title = "Configuração Wifi";
            ShowBottomBar = true;

            _ethernetService = ethernetService;
            _centralService = centralService;
        }

        /// <summary>
        /// async void: the periodic commands start before the first ReadAsync, so a refresh can
        /// overlap that read.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            await ReloadData();
        }

        public override async Task Refresh()
        {
            // IsBusy is shared with the save command and cleared only when the dispatched lambda
            // completes.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                                                                                                {
                                                                                                    //será feito a conecção aqui se ouver perda de conecção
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
                catch (System.Exception exception)
                {
                    Mvx.Error(exception.Message);
                }
            }
        }

        /// <summary>
        /// Reads the name and key from the current cells rather than from the wrapper, so unsaved
        /// edits are checked. A 33-character name together with a 41-character key produces both
        /// messages, one per line, in a single dialog shown for 5000 ms. Returns true only when
        /// neither limit is exceeded.
        /// </summary>
        private bool Validate()
        {
            var isOk = false;
            var erros = new StringBuilder();

            var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
            var ssid = items.Find(x => x.Key == ItemKeys.NetworkNameIdOptionsAmt8000);
            var wifiKey = items.Find(x => x.Key == ItemKeys.KeyNetworkNameOptionsAmt8000);

            if (ssid.Value.Length > 32)
            {
                erros.AppendLine("O nome da rede deve ter no máximo 32 caracteres!");
            }

            if (wifiKey.Value.Length > 40)
            {
                erros.AppendLine("A senha deve ter no máximo 40 caracteres!");
            }

            if (erros.Length > 0)
            {
                UserDialogs.Instance.ShowError( erros.ToString(), 5000);
            }
            else
            {
                isOk = true;
            }
            return isOk;
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            var items = await LoadData();
            // The security options come from a fixed list, not from the device.
            var values = RadioOption.WifiSecurityType;

            foreach (var item in items)
            {
                if (item.TargetType == ItemType.Radio)
                {
                    cells.Add(new CellViewModel()
                    {
                        CellIsGap = true,
                        CellDisplayText = item.Name
                    });

                    // An option starts as "true" only when its Id equals the stored security
                    // value.
                    foreach (var value in values)
                    {
                        var subItem = new Item
                        {
                            Id = value.Id,
                            Key = item.Key,
                            Value = value.Id == item.Value ? "true" : "false",
                            TargetType = ItemType.Radio,
                        };

                        cells.Add(new CellViewModel(subItem)
                        {
                            CellDisplayText = value.Name,
                            ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                            {
                                // Called without a key, unlike the panic page. cells is reassigned
                                // to the returned list, and later taps see it through the captured
                                // local; the tapped cell flips afterwards.
                                cells = CheckRadioButton(cells);
                                cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                            })
                        });
                    }
                }
                else
                {
                    // Non-radio items get no command.
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name
                    });
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // Reads from the device first; the returned list is the wrapper's own
            // WifiConfiguration.
            await _ethernetService.ReadAsync();
            return _ethernetService.Wrapper.WifiConfiguration;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // Reloads from the device before the base reset runs.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the IsBusy check, so invalid input is reported even during a
            // refresh, while a valid save requested while busy is silently skipped.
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
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                // Remove deletes only the first null entry. The Find predicates below dereference
                // each element they reach before a match.
                items.Remove(null);

                var ssid = items.Find(x => x.Key == ItemKeys.NetworkNameIdOptionsAmt8000);
                var wifiKey = items.Find(x => x.Key == ItemKeys.KeyNetworkNameOptionsAmt8000);
                // The first radio sub-item marked "true"; its Id, the option id, is the value
                // stored for the security type.
                var security = items.Find(x => x.TargetType == ItemType.Radio && x.Value == "true");

                // data is the wrapper's list object, so the three assignments change it in place
                // before it is assigned back. A missing key makes Find return null, and the
                // assignment then throws into the catch below.
                var data = _ethernetService.Wrapper.WifiConfiguration;
                data.Find(x => x.Key == ItemKeys.NetworkNameIdOptionsAmt8000).Value = ssid.Value;
                data.Find(x => x.Key == ItemKeys.KeyNetworkNameOptionsAmt8000).Value = wifiKey.Value;
                data.Find(x => x.Key == ItemKeys.WifiKeyTypeOptionsAmt8000).Value = security.Id;

                _ethernetService.Wrapper.WifiConfiguration = data;

                // Writes to the device, then reloads so the cells show the stored values.
                await _ethernetService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception ex)
            {
                // The failure is both traced and shown to the user with the exception text for
                // 5000 ms.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError("Não foi possível salvar as alterações!\n" + ex.Message, 5000);
            }
        }
    }
}
