/*
 * Edits the central's RF channel as a radio group of switches. LoadData reads the general settings
 * from IGeneralService and takes its RfChannel Item. LoadCellVMs shows it as a header cell
 * followed by one switch per option in RadioOption.RfChannelAmt8000, switching on the option whose
 * Id equals the current Value. Saving writes the chosen option's Id into the service's RfChannel
 * item, sends it with UpdateAsync and reloads everything from the service.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Amt2k.Core.ViewModels
{
    public class RfChannelViewModel : BaseCellViewModel
    {
        List<CellViewModel> cells;

        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;

        public RfChannelViewModel(IGeneralService generalService, ICentralService centralService)
        {
            Title = WordsAndPhrases.RfChanel;
            ShowBottomBar = true;

            _generalService = generalService;
            _centralService = centralService;
        }

        /// <summary>
        /// Reloading goes through LoadData, so each Init reads the settings again before building
        /// the cells.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10.0;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            await ReloadData();
        }

        /// <summary>
        /// The connection check is posted to the main thread. IsBusy is set before posting and
        /// cleared at the end of that posted work, so a save attempted meanwhile is skipped.
        /// </summary>
        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>()
                        .RequestMainThreadAction(async () =>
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
                catch (Exception e) { Mvx.Error(e.Message); }
            }
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            var dataList = await LoadData();

            var dataList2 = RadioOption.RfChannelAmt8000;

            cells.Add(new CellViewModel() { CellIsGap = true, CellDisplayText = dataList.Name });

            foreach (var item in dataList2)
            {
                // Example: if RfChannel.Value equals the Id of the third option, only the third
                // switch starts "true". All switches carry RfChannel's Key, the value handed to
                // CheckRadioButton on each tap before the tapped switch is flipped.
                Item itens = new Item()
                {
                    Id = item.Id,
                    Key = dataList.Key,
                    Value = item.Id == dataList.Value ? "true" : "false",
                    TargetType = ItemType.Switch,
                };

                cells.Add(new CellViewModel(itens)
                {
                    CellDisplayText = item.Name,
                    ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                    {
                        cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);

                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    }),
                });
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Awaits a new read, then returns the wrapper's RfChannel Item; UpdateData later changes
        /// this same wrapper entry.
        /// </summary>
        private async Task<Item> LoadData()
        {
            await _generalService.ReadAsync();

            return _generalService.GeneralWrapper.RfChannel;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Discards unsaved switch taps by reloading from the service before the base reset.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// UpdateData traps its own errors, so the dialog is hidden and IsBusy is cleared whether
        /// or not saving works.
        /// </summary>
        public override async Task ExecuteSaveChangesCommand()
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
                // Null models are removed so that only cells carrying an Item are searched for the
                // one set to "true".
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                while (items.Contains(null))
                    items.Remove(null);

                // With no switch on, selectedItem is null, the assignment below throws, and the
                // catch only traces the message, so nothing is sent.
                var selectedItem = items.Find(x => x.Value == "true");

                // The RfChannel item in the service wrapper is changed in place before UpdateAsync
                // sends it. The cells are then rebuilt from a new read.
                _generalService.GeneralWrapper.RfChannel.Value = selectedItem.Id;

                await _generalService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception e)
            {
                Mvx.Trace(e.Message);
            }
        }
    }
}
