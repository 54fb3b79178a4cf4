/*
 * Shows the panel's sensor-connection setting as radio-button cells, one per option in
 * RadioOption.GeneralActivateSensors, and writes the chosen option back through IGeneralService.
 * Init starts the base class's periodic task and refresh, then builds the cells. Refresh checks
 * the central connection on the main thread and tries to reconnect when that check fails. Reading
 * and saving share GeneralWrapper.SensorsConnection: LoadData takes it after ReadAsync, and
 * UpdateData replaces it before UpdateAsync. Both save and reset end by rebuilding the cells from
 * a fresh read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Protocol.Models;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class GeneralActivateSensorsViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;

        public GeneralActivateSensorsViewModel(IGeneralService generalService, ICentralService centralService)
        {
            _generalService = generalService;
            _centralService = centralService;
            Title = "Ligação dos sensores";
            ShowBottomBar = true;
        }

        /// <summary>
        /// The periodic commands start before the first read is awaited, so refreshes can begin
        /// while the initial load is still pending.
        /// </summary>
        public async void Init()
        {
            // Interval handed to the base class's periodic task; its unit is defined there.
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);

            StartPeriodicRefreshCommand.Execute(null);

            await ReloadData();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // IsBusy stays true until the dispatched action finishes, so a Refresh
                    // arriving meanwhile returns at once and a save is skipped.
                    IsBusy = true;
                    // The catch below only sees exceptions raised while requesting the dispatch,
                    // not those thrown inside the async lambda after it starts.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {

                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // The loading dialog is hidden only when ConnectAsync returns true.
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
                catch (Exception e)
                {
                    Mvx.Error(e.Message);
                }
            }
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var data = await LoadData();

            var cells = new List<CellViewModel>();

            // Every cell shares the setting's Key, and only the option whose Id equals the stored
            // Value starts as "true": if Value matches option B's Id, B is marked and every other
            // option is "false".
            foreach (var ra in RadioOption.GeneralActivateSensors)
            {
                var item = new Item()
                {
                    Id = ra.Id,
                    Key = data.Key,
                    Value = ra.Id == data.Value ? "true" : "false",
                    TargetType = ItemType.RadioButton
                };

                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = ra.Name,
                    ItemCommand = new MvxCommand<CellViewModel>(cell =>
                    {
                        // CheckRadioButton runs over the whole captured list, whose result
                        // replaces it, before the tapped cell's value is flipped between "true"
                        // and "false".
                        cells = CheckRadioButton(cells);
                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<Item> LoadData()
        {
            // The panel is read first, then the SensorsConnection item is taken from the service's
            // wrapper.
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.SensorsConnection;

        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public async override Task ExecuteResetChangesCommand()
        {
            // Unsaved taps are dropped by rebuilding the cells from a new read before the base
            // reset runs.
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        public async override Task ExecuteSaveChangesCommand()
        {
            // While a refresh holds IsBusy, a save request is dropped rather than queued.
            if (!IsBusy) {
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
                // The first cell marked "true" becomes the new setting, with its option Id as
                // Value; when no cell is marked, FirstOrDefault gives null and null is stored.
                var item = CellsVMs.Where(i => i.ItemValue == "true").Select(i => new Item()
                {
                    Key = i.CurrentItemModel.Key,
                    Value = i.CurrentItemModel.Id,
                    TargetType = i.CurrentItemModel.TargetType
                }).FirstOrDefault(); ;

                _generalService.GeneralWrapper.SensorsConnection = item;
                await _generalService.UpdateAsync();
                // Reloading after the write makes the cells show what the panel now reports.
                await ReloadData();
            }
            catch (Exception e)
            {
                Mvx.Trace(e.Message);
                // Errors are logged and also shown to the user for five seconds.
                UserDialogs.Instance.ShowError(e.Message, 5000);
            }
        }
    }
}
