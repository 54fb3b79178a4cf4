/*
 * Edits the DNS server addresses held in the central's GPRS settings. Init starts the periodic
 * task and refresh, then ReloadData reads the GPRS settings and builds one cell per item of the
 * DnsServer list. Saving first normalizes and validates the first two cells. It then copies every
 * cell's current item model back into the wrapper, writes the wrapper with UpdateAsync and reloads
 * from the central. Reset reloads before calling the base reset.
 */
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
    public class GprsDnsServerViewModel : BaseCellViewModel
    {
        private readonly IGprsService _gprService;
        private readonly ICentralService _centralService;

        /// <summary>
        /// The list built by the last LoadCellVMs call. Validate reads and rewrites entries 0 and 1
        /// through it, so at least two items are expected.
        /// </summary>
        private List<CellViewModel> cells;

        public GprsDnsServerViewModel(IGprsService gprService, ICentralService centralService)
        {
            Title = "Servidores DNS";
            ShowBottomBar = true;

            _gprService = gprService;
            _centralService = centralService;
        }

        public async void Init()
        {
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

                    // The check runs in a posted main-thread action. IsBusy is cleared only at the
                    // end of that action, so overlapping calls are skipped.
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

        private bool Validate()
        {
            bool v = false;
            StringBuilder sb = new StringBuilder();

            //Remove zeros left of the IP
			cells[0].ItemValue = Regex.Replace(cells[0].ItemValue, "0*([0-9]+)", "${1}");
			
            //Validate Primary DNS
            if (!ValidationHelpers.IsValidIPAddress2(cells[0].ItemValue))
            {
                sb.AppendLine("O servidor primário deve estar no formato IPv4, por exemplo: 192.168.1.1!");
            }
			
            //Remove zeros left of the IP
            cells[1].ItemValue = Regex.Replace(cells[1].ItemValue, "0*([0-9]+)", "${1}");
			
            //Validate secondary DNS
            if (!ValidationHelpers.IsValidIPAddress2(cells[1].ItemValue))
            {
                sb.AppendLine("O servidor secundário deve estar no formato IPv4, por exemplo: 192.168.1.1!");
            }
			
            //Show errors
            if (sb.Length > 0)
            {
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                v = true;
            }
            return v;
        }

        private async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();
            // Every load reads the settings from the central again, so rebuilt cells show the
            // stored values rather than earlier edits.
            var model = await LoadData();

            foreach (Item i in model)
            {
                // Each item becomes the model of its cell, labelled with its Name. UpdateData
                // later reads it back through CurrentItemModel.
                cells.Add(new CellViewModel(i, null)
                {
                    CellDisplayText = i.Name,
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
			await _gprService.ReadAsync();
            return _gprService.Wrapper.DnsServer;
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
            // Validation runs before the IsBusy test. If a refresh holds the flag, a valid save is
            // dropped without any message.
            if (Validate())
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
        }

        private async Task UpdateData()
        {
            try
            {
                // Rebuilds the DnsServer list from the cells in display order and replaces the
                // wrapper's list with it before UpdateAsync sends it. ReloadData then shows what
                // the central holds.
                List<Item> item = CellsVMs.Select(i => i.CurrentItemModel).ToList<Item>();
                _gprService.Wrapper.DnsServer = item;
                await _gprService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                // A failure while writing or reloading is traced and shown for 5000 ms, with the
                // exception text appended.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError("Não foi possível salvar os servidores DNS.\n" + ex.Message, 5000);
            }
        }
    }
}
