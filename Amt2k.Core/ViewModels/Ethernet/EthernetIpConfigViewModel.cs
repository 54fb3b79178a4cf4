/*
 * Edits the controller's Ethernet IP settings as a list of editable cells. Init starts the base
 * class's periodic refresh and then loads the cells. Loading reads the Ethernet service and wraps
 * each IpConfigurations item in a CellViewModel, and the DHCP item gets a toggle command. Refresh
 * only keeps the connection alive and reconnects when RefreshAsync reports failure. Saving
 * normalizes and validates the first five values, copies the cells' models into the service
 * wrapper, sends them with UpdateAsync and reloads. IsBusy is shared by Refresh and the save path,
 * so each skips its work while the other has it set.
 */
using Acr.UserDialogs;
using ItemKey = Amt2k.Protocol.Models.ItemKeys;
using Amt2k.Core.Helpers;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
	public class EthernetIpConfigViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Backing list from the last LoadCellVMs call. Validate indexes it by position, so a load
        /// must have finished before saving.
        /// </summary>
        private List<CellViewModel> cells;
        private readonly IEthernetService _ethernetService;
        private readonly ICentralService _centralService;

        public EthernetIpConfigViewModel(IEthernetService ethernetService, ICentralService centralService)
        {
			Title = "Configuração IP";
            ShowBottomBar = true;
            _ethernetService = ethernetService;
            _centralService = centralService;
        }

        public async void Init()
        {
            // Sets the base class's periodic interval before the periodic commands start. Because
            // the method is async void, its caller does not wait for the data load that follows.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            await ReloadData();
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // IsBusy is set before dispatching and is cleared only inside the lambda, once
                    // the refresh or reconnect finishes, so periodic ticks skip until then. The
                    // catch below only sees exceptions raised while requesting the dispatch.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // The loading dialog covers the screen during the reconnect and is
                            // hidden here only when ConnectAsync returns true.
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
		/// Normalizes and checks cells 0 to 4 by position: local IP, subnet mask, gateway, DNS 1
		/// and DNS 2, matching the messages. It needs at least five cells in that order. Every
		/// failure adds one line, all lines go into a single error dialog, and it returns true only
		/// when nothing failed.
		/// </summary>
		bool Validate()
		{
			bool valid = false;
			StringBuilder message = new StringBuilder ();
			
			cells [0].ItemValue = Regex.Replace (cells [0].ItemValue, "0*([0-9]+)", "${1}");
			if (!ValidationHelpers.IsValidIPAddress2 (cells [0].ItemValue))
				message.AppendLine ("O IP local é inválido!");
			
			cells [1].ItemValue = Regex.Replace (cells [1].ItemValue, "0*([0-9]+)", "${1}");
			if (!ValidationHelpers.IsValidIPAddress2 (cells [1].ItemValue))
				message.AppendLine ("A máscara de sub-rede é inválida!");

			cells [2].ItemValue = Regex.Replace (cells [2].ItemValue, "0*([0-9]+)", "${1}");
			if (!ValidationHelpers.IsValidIPAddress2 (cells [2].ItemValue))
				message.AppendLine ("O gateway é inválido!");

			cells [3].ItemValue = Regex.Replace (cells [3].ItemValue, "0*([0-9]+)", "${1}");
			if (!ValidationHelpers.IsValidIPAddress2 (cells [3].ItemValue))
				message.AppendLine ("O servidor DNS 1 é inválido!");

			cells [4].ItemValue = Regex.Replace (cells [4].ItemValue, "0*([0-9]+)", "${1}");
			if (!ValidationHelpers.IsValidIPAddress2 (cells [4].ItemValue))
				message.AppendLine ("O servidor DNS 2 é inválido!");

			if (message.Length > 0)
				UserDialogs.Instance.ShowError (message.ToString ());
			else
				valid = true;

			return valid;
		}

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();
            var items = await LoadData();
            foreach (var item in items)
            {
				// The DHCP cell's command flips the string value. "true" becomes "false", and any
				// other value, including null, becomes "true".
				if (item.Key == ItemKey.Dhcp) {
					cells.Add (new CellViewModel (item) { 
						 CellDisplayText = "Obter endereço de IP automaticamente (DHCP)",
						 ItemCommand = new MvxCommand<CellViewModel>((cell) => { cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true"; }),
					});
				}	
				else
					cells.Add(new CellViewModel(item) { CellDisplayText = item.Name });
            }
            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _ethernetService.ReadAsync();
            return _ethernetService.Wrapper.IpConfigurations;
        }

        private async Task ReloadData()
        {
            // Replaces the whole collection with freshly read cells, so any unsaved edits are
            // discarded.
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // Re-reads from the device before the base class finishes its own reset handling.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
			// Validate runs before the IsBusy test. Its normalization and error dialog therefore
			// happen even while a refresh holds IsBusy; only the save itself is skipped.
			if (Validate() && !IsBusy) {
				IsBusy = true;
				UserDialogs.Instance.ShowLoading (WordsAndPhrases.SavingMessage);
				await UpdateData ();
				UserDialogs.Instance.HideLoading ();
				IsBusy = false;
			}
        }

        private async Task UpdateData()
        {
            try
            {
                // Collects each cell's CurrentItemModel in display order, including the DHCP item,
                // and replaces the wrapper's list with it before sending.
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                _ethernetService.Wrapper.IpConfigurations = items;
                await _ethernetService.UpdateAsync();
                // Reloads after a successful update so the cells show the values read back from
                // the device.
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                // A failure in either the update or the reload shows the exception text for 5000
                // ms. The caller hides the loading dialog afterwards in both cases.
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
	}
}
