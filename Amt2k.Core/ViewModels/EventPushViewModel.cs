/*
 * Presents push-event settings as radio cells and writes the user's choices back through the
 * events push service. Init starts the base class's periodic task and refresh commands with
 * TimePeriodicTask set to 10, then builds the cells from the service's list. Save copies every
 * cell's item model into the service wrapper, calls UpdateAsync and rebuilds the cells. Reset only
 * rebuilds them before calling the base reset. Refresh and Save share the IsBusy flag, so a save
 * requested while a refresh is still pending is skipped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Core.Models;
using Amt2k.Protocol.Models;
using Amt2k.Protocol;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class EventPushViewModel : BaseCellViewModel
    {
        private readonly IEventsPushService _eventsPushService;
        private readonly ICentralService _centralService;

        public EventPushViewModel(IEventsPushService eventsPushService, ICentralService centralService)
        {
            _eventsPushService = eventsPushService;
            _centralService = centralService;

            Title = "Eventos para Push";
            ShowBottomBar = true;
        }

        /// <summary>
        /// IsBusy is set here but cleared only at the end of the dispatched action, so it stays
        /// true until the connection check and any reconnect attempt finish.
        /// </summary>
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
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                    return;
                }
            }
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            this.StartPeriodicTaskCommand.Execute();
            this.StartPeriodicRefreshCommand.Execute();

            await ReloadData();
        }

        /// <summary>
        /// Each item from the service gets one radio cell per option in
        /// RadioOption.EventsPushAmt8000. The cell is checked when the option Id equals the item's
        /// Value. For example, with three options where the item's Value matches the second
        /// option's Id, the cells read false, true, false. An item whose TargetType is not Radio
        /// also gets its own toggle cell after its option cells.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var items = await LoadData();
            var option = RadioOption.EventsPushAmt8000;

            foreach (var d in items)
            {
                foreach (var i in option)
                {
                    var item = new Item
                    {
                        Id = i.Id,
                        Key = d.Key,
                        Value = i.Id == d.Value ? "true" : "false",
                        TargetType = ItemType.Radio
                    };

                    var vm = new CellViewModel(item)
                    {
                        CellDisplayText = i.Name,
                        ItemCommand = new MvxCommand<CellViewModel>(cell =>
                        {
							// The lambda reads the captured local cells when tapped, so
							// CheckRadioButton receives the fully built list and the tapped item's
							// Key. Only after that is the tapped cell flipped.
							cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    };
                    cells.Add(vm);
                }

                if (d.TargetType != ItemType.Radio)
                {
                    var vm = new CellViewModel(d)
                    {
                        CellDisplayText = d.Name,
                        ItemCommand = new MvxCommand<CellViewModel>(cell =>
                        {
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    };
                    cells.Add(vm);
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _eventsPushService.ReadAsync();

            // Returns the wrapper's list as it stands after ReadAsync completes.
            return _eventsPushService.EventPushWrapper.EventsPushList;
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
            if (!IsBusy)
            {
                IsBusy = true;
                // UpdateData catches its own exceptions, so HideLoading and the IsBusy reset still
                // run after a failed save.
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
                // The list sent back holds one item per radio option, carrying the option Id, the
                // source Key and "true" or "false", plus the non-radio items. It does not hold the
                // list as it was read.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                _eventsPushService.EventPushWrapper.EventsPushList = items;

                await _eventsPushService.UpdateAsync();

                // Rebuilding after the update makes the cells show what the service reads back.
                await ReloadData();
            }
            catch (Exception ex)
            {
                // On failure the exception message is only traced, and the cells are not rebuilt.
                Mvx.Trace(ex.Message);
            }
        }
    }
}
