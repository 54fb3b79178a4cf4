/*
 * Edits the single smartphone setting of the central as one toggle cell. Init starts the periodic
 * tasks and loads the cell from the service's Smartphone item. Save writes that item back with
 * UpdateAsync and rebuilds the cell from a fresh read. No firmware check is made here.
 */
using Amt2k.Core.Services;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Amt2k.Protocol.Models;
using System.Threading.Tasks;
using System;

namespace Amt2k.Core.ViewModels
{
    public class CommunicationSmartphoneViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;

        #endregion

        #region Constructor

        public CommunicationSmartphoneViewModel(ICommunicationService communicationService, ICentralService centralService)
        {
            _centralService = centralService;

            //Dependency Injection
            _communicationService = communicationService; 

            Title = "Smartphone";

            ShowBottomBar = true;
        }

        /// <summary>
        /// No firmware read is needed, so cells load right after the periodic tasks start.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            await ReloadData();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Refreshes the communication.
        /// </summary>
        /// <returns>The communication.</returns>

        public override async Task Refresh()
        {
            // IsBusy stays true until the posted lambda clears it. A refresh that arrives
            // meanwhile does nothing.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                            IsBusy = false;
                            return;
                        }

                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace("... Connection Lost");
                        if (await _centralService.ConnectAsync())
                        {
                            UserDialogs.Instance.HideLoading();
                            IsBusy = false;
                            return;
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
        /// Builds exactly one cell. Its command turns "true" into "false" and any other string,
        /// including "", into "true".
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var smartphone = await LoadData();

            // The cell wraps the Item returned by the service, and its display text comes from
            // that Item's Name.
            cells.Add(new CellViewModel(smartphone)
            {
                CellDisplayText = smartphone.Name,
                ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                                                                                  {
                                                                                      cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                                                                                  })
            });

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Re-reads before returning, so reset and reload show the stored value and drop unsaved
        /// edits.
        /// </summary>
        private async Task<Item> LoadData()
        {
            await _communicationService.ReadAsync();

            return _communicationService.CommunicationWrapper.Smartphone;
        }

        /// <summary>
        /// Reloads the data.
        /// </summary>
        /// <returns>The data.</returns>
        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }


        /// <summary>
        /// Rebuilds the cell from the service, then hands over to the base reset.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // There is no validation; only IsBusy blocks a second save while one runs.
            if (IsBusy == false)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                await UpdateData();

                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Exceptions are traced and shown in a dialog, not rethrown. The caller still hides the
        /// loading dialog and clears IsBusy.
        /// </summary>
        private async Task UpdateData()
        {
            try
            {
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // FirstOrDefault takes the one cell's item, or null if the list is empty.
                _communicationService.CommunicationWrapper.Smartphone = items.FirstOrDefault();

                await _communicationService.UpdateAsync();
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
