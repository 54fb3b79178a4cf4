/*
 * Edits the central's timezone and daylight-time settings held in
 * GeneralWrapper.TimezoneConfiguration. LoadCellVMs turns a RadioChoice item into a header plus
 * one radio cell per RadioOption.TimezoneOptions entry, and shows other items as true/false
 * toggles. On save, the checked radio cell's Id becomes the Timezone value and the Daylighttime
 * cell's value is copied. Both are written into the existing configuration items before
 * UpdateAsync and a reload. Init starts the timer that drives Refresh's keep-alive and reconnect.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace Amt2k.Core.ViewModels
{
    public class GeneralTimezoneViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;

        public GeneralTimezoneViewModel(IGeneralService generalService, ICentralService centralService)
        {
            _generalService = generalService;
            _centralService = centralService;
            Title = "Configurações de fuso horário";
            ShowBottomBar = true;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            await ReloadData();
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // IsBusy is cleared only inside the lambda after the refresh or reconnect, so
                    // later ticks skip until then.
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

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<Item> items = await LoadData();
            List<CellViewModel> cells = new List<CellViewModel>();

            foreach (Item item in items)
            {
                // A RadioChoice item becomes a header cell built with no item, followed by its
                // radio cells. The item's Value holds the Id of the selected option.
                if (item.TargetType == ItemType.RadioChoice)
                {

                    cells.Add(new CellViewModel(null, null)
                    {
                        CellIsGap = true,
                        CellDisplayText = item.Name
                    });

                    foreach (RadioOption ro in RadioOption.TimezoneOptions)
                    {

                        // Each option gets its own Item sharing the parent Key, with Id holding
                        // the option Id and Value marking selection. For example, item.Value "3"
                        // checks only the option whose Id is "3".
                        Item currentItemModel = new Item()
                        {
                            Id = ro.Id,
                            Key = item.Key,
                            Value = (ro.Id == item.Value) ? "true" : "false",
                            TargetType = ItemType.RadioChoice
                        };

                        cells.Add(new CellViewModel(currentItemModel, null)
                        {
                            CellDisplayText = ro.Name,
                            ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                            {
                                // CheckRadioButton receives the local list captured when the cells
                                // were built, and its result is stored back into that captured
                                // variable; only then does the tapped cell flip.
                                cells = CheckRadioButton(cells);
                                cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                            })
                        }
                        );
                    }
                }
                else
                {
                    // Items that aren't RadioChoice are plain toggles: "true" flips to "false",
                    // anything else to "true".
                    cells.Add(new CellViewModel(item, null)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                        {
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    }
                    );
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            // Returns the wrapper's own list. UpdateData later edits its elements in place.
            return _generalService.GeneralWrapper.TimezoneConfiguration;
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
            // Saving is gated only by IsBusy, which blocks a parallel write from a second tap.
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
                List<Item> currentItemModels = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // Every null entry is stripped so the lambdas below can read x.Key and x.Value
                // without throwing.
                while (currentItemModels.Contains(null))
                {
                    currentItemModels.Remove(null);
                }

                Item daylightItem = currentItemModels.Find(x => x.Key == ItemKeys.Daylighttime);
                // Only a radio cell under the Timezone key whose Value is "true" matches. If none
                // is checked, timezone is null, the write below throws, and the catch shows the
                // error.
                Item timezone = currentItemModels.Find(x => x.Value == "true" && x.Key == ItemKeys.Timezone);

                // The values are written into the items that LoadData read instead of replacing
                // the list, so any other entries in TimezoneConfiguration keep their values.
                _generalService.GeneralWrapper.TimezoneConfiguration.Find(x => x.Key == ItemKeys.Daylighttime).Value = daylightItem.Value;
                _generalService.GeneralWrapper.TimezoneConfiguration.Find(x => x.Key == ItemKeys.Timezone).Value = timezone.Id;

                await _generalService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                // A fixed message is shown for 5000 ms; the exception text goes only to the trace.
                UserDialogs.Instance.ShowError("Não foi possível salvar as configurações de fuso horário.", 5000);
            }
        }
    }
}
