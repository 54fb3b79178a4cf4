/*
 * View model for a screen that edits the siren current mode by offering one radio cell per entry
 * in RadioOption.GeneralSirenMode. Init sets up periodic work and loads the cells: LoadData reads
 * through the general service, and LoadCellVMs marks the option whose Id equals the stored Value.
 * Saving writes the cell marked "true" back into GeneralWrapper.SirenCurrentMode, sends it with
 * UpdateAsync and rebuilds the cells. Refresh polls the central service and tries to reconnect
 * when polling fails. IsBusy keeps Refresh and save from overlapping.
 */
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class GeneralCurrentSetViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;


        public GeneralCurrentSetViewModel(IGeneralService generalService, ICentralService centralService)
        {
            _generalService = generalService;
            _centralService = centralService;

            Title = "Seleção da corrente de saída da sirene auxiliar";
            ShowBottomBar = true;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            // Init is async void, so callers cannot await it, and an exception from ReloadData
            // does not reach them.
            await ReloadData();
        }

        #region Refresh

        public override async Task Refresh()
        {
            if (IsBusy == false)
            {
                try
                {
                    IsBusy = true;
                    // IsBusy is cleared inside the dispatched action rather than here. The flag
                    // therefore stays set until the main-thread work ends. The surrounding catch
                    // only sees errors raised while scheduling, not errors inside the async
                    // lambda.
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
                            // The loading overlay is hidden once ConnectAsync returns true.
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

        #endregion

        #region LoadCellVMs

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var item = await LoadData();

            var cells = new List<CellViewModel>();
            foreach (var radioButton in RadioOption.GeneralSirenMode)
            {
                // Every option shares the stored item's Key. Value is "true" only where the option
                // Id equals the stored Value; for example, a stored Value "2" marks the option
                // with Id "2".
                var sirenMode = new Item
                {
                    Id = radioButton.Id,
                    Key = item.Key,
                    Value = radioButton.Id == item.Value ? "true" : "false",
                    TargetType = ItemType.RadioEdit
                };

                cells.Add(new CellViewModel(sirenMode, null)
                {
                    CellDisplayText = radioButton.Name,
                    ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                    {
                        // CheckRadioButton runs over all cells first, then the tapped cell's value
                        // flips between "true" and "false".
                        cells = CheckRadioButton(cells);
                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                });
            }
            return cells.ToObservableCollection();
        }

        private async Task<Item> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.SirenCurrentMode;
        }

        #endregion

        #region ReloadData

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region Reset and Update

        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            // The cells are rebuilt from a fresh read before the base reset runs.
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            if (IsBusy == false)
            {
                // The busy flag blocks a second save from starting while one is still running.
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
                var itemList = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                // Find takes the first cell whose Value is "true". If none matches,
                // SirenCurrentMode becomes null, the next line throws, and the catch shows the
                // message.
                _generalService.GeneralWrapper.SirenCurrentMode = itemList.Find(x => x.Value == "true");
                // The chosen option's Id is stored as Value, which is what LoadCellVMs compares
                // against on the next load.
                _generalService.GeneralWrapper.SirenCurrentMode.Value = _generalService.GeneralWrapper.SirenCurrentMode.Id;
                await _generalService.UpdateAsync();
                // Reloading reads the device state back, so the cells show what was actually
                // saved.
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }

        #endregion
    }
}
