/*
 * Lists the siren configuration items as toggle cells under one header and writes the edited items
 * back through the sirens service. Init starts the periodic tasks and reads the firmware list. It
 * then calls ReloadData, which reads the sirens from the service and rebuilds the cells. Tapping a
 * cell flips its ItemValue between "true" and "false". Saving replaces Wrapper.Configurations with
 * the cells' item models, calls UpdateAsync and reloads. Refresh works on the main thread and
 * reconnects to the central when a refresh fails.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using System.Collections.Generic;
using Amt2k.Protocol.Models;
using System.Collections.ObjectModel;
using System.Linq;

namespace Amt2k.Core.ViewModels
{
    public class SirenConfigViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Rebuilt by every LoadCellVMs call. CellsVMs is a separate collection made from this
        /// list.
        /// </summary>
        private List<CellViewModel> cells;

        private readonly ISirensService _sirenService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        /// <summary>
        /// Filled from the online service's firmware list in Init, before the first reload.
        /// </summary>
        private List<Item> firmware;

        public SirenConfigViewModel(ISirensService sirenService, ICentralService centralService, IOnlineService onlineService)
        {
            Title = "Configurações";
            ShowBottomBar = true;

            _sirenService = sirenService;
            _centralService = centralService;
            _onlineService = onlineService;
        }

        /// <summary>
        /// async void, so callers can't await it. Cells appear only after both the firmware read
        /// and the service read finish.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            Firmware model = await _onlineService.ReadFirmware();
            firmware = model.FirmwareList;

            await ReloadData();
        }

        /// <summary>
        /// Skipped while IsBusy is set. IsBusy is cleared inside the main-thread lambda, after the
        /// refresh or reconnect attempt.
        /// </summary>
        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction
                    (
                        async () =>
                        {
                            if (await _centralService.RefreshAsync())
                            {
                                Mvx.Trace("... Menu Refreshed");
                            }
                            else
                            {
                                UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                                Mvx.Trace("... Connection Lost");

                                // The loading dialog is hidden only when ConnectAsync returns
                                // true.
                                if (await _centralService.ConnectAsync())
                                {
                                    UserDialogs.Instance.HideLoading();
                                }
                            }

                            IsBusy = false;
                        }
                    );
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            var itens = await LoadData();

            // A single header cell built without an item heads the whole list.
            cells.Add(new CellViewModel() { CellIsGap = true, CellDisplayText = "Habilitar bipe da sirene nas partições" });

            foreach (var item in itens)
            {
                // The toggle only changes the cell. Nothing reaches the device until
                // ExecuteSaveChangesCommand runs UpdateData.
                cells.Add(new CellViewModel(item) { CellDisplayText = item.Name, ItemCommand = new MvxCommand<CellViewModel>((cell) => cell.ItemValue = (cell.ItemValue == "true" ? "false" : "true")) });
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// ReadAsync is awaited first so Wrapper.Configurations holds freshly read data when it is
        /// returned.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            await _sirenService.ReadAsync();

            return _sirenService.Wrapper.Configurations;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Reloading from the service discards unsaved toggles before the base reset runs.
        /// </summary>
        public async override Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public async override Task ExecuteSaveChangesCommand()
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
                // Null item models are removed one per pass until none remain, leaving only the
                // configuration items.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                while (items.Contains(null))
                    items.Remove(null);

                // Replaces the whole configuration list with the cell models, in display order.
                _sirenService.Wrapper.Configurations = items;

                await _sirenService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                // Failures are traced and shown in an error dialog for 5000 ms. The caller still
                // hides the loading dialog and clears IsBusy.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
