/*
 * Edits a single GPRS setting, the link test period, shown as one cell. Init starts the periodic
 * task and refresh and then loads. Every load reads the GPRS settings from the central and wraps
 * GprsLinkTestPeriod in a new cell, which both the cells field and CellsVMs hold. Save checks that
 * cell's value, writes the cell's current item model back to the wrapper, calls UpdateAsync and
 * reloads. Refresh reconnects on the main thread when the central stops answering.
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
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
    public class GprsLinkTestViewModel : BaseCellViewModel
    {
        private readonly IGprsService _gprService;
        private readonly ICentralService _centralService;

        private List<CellViewModel> cells;

        public GprsLinkTestViewModel(IGprsService gprService, ICentralService centralService)
        {
            Title = "Teste de link";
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

                    // IsBusy is reset inside the posted action, after the refresh or reconnection
                    // attempt has finished.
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

            // Only cells[0] exists, so this single check decides the result. The message gives the
            // accepted range as 0 to 255.
            if (!ValidationHelpers.IsValidOneByte(cells[0].ItemValue))
            {
                sb.AppendLine("O números de minutos deve estar entre 0 e 255!");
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
            Item model = await LoadData();

            // The setting itself becomes the cell's model and is labelled with its Name. Edits
            // made in the cell are later read back through CurrentItemModel.
            cells.Add(new CellViewModel(model, null)
            {
                CellDisplayText = model.Name,
            });

            return cells.ToObservableCollection();
        }

        private async Task<Item> LoadData()
        {
			await _gprService.ReadAsync();
            return _gprService.Wrapper.GprsLinkTestPeriod;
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
            // The value is validated before the IsBusy test. A valid save requested while a
            // refresh is running is ignored.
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
                List<Item> item = CellsVMs.Select(i => i.CurrentItemModel).ToList<Item>();
                // The list has one entry, so FirstOrDefault takes that cell's current model as the
                // new period. With an empty CellsVMs it would be null.
                _gprService.Wrapper.GprsLinkTestPeriod = item.FirstOrDefault(); 
                await _gprService.UpdateAsync();
                // Reloading after the write rebuilds the cell from what the central now reports.
                await ReloadData();
            }
            catch (Exception ex)
            {
                // The error is traced and then shown for 5000 ms with only the exception text.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
