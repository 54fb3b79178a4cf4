/*
 * Presents the sirens menu with two fixed entries: one opens SirenConfigViewModel and the other
 * opens SirensListViewModel. Init starts the periodic tasks and builds these cells. Refresh runs
 * only when not busy. It refreshes the central on the main thread, tries to reconnect when that
 * fails, and clears IsBusy only once that attempt completes.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Amt2k.Core.ViewModels
{
    public class SirensViewModel : BaseCellViewModel
    {
        private readonly ICentralService _centralService;

        public SirensViewModel(ICentralService centralService)
        {
            Title = "Sirenes";

            _centralService = centralService;
        }

        /// <summary>
        /// IsBusy is reset inside the dispatched lambda, not when RequestMainThreadAction returns.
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
                                // This loading dialog is hidden only when ConnectAsync reports
                                // success.
                                UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                                Mvx.Trace("... Connection Lost");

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

        /// <summary>
        /// async void. TimePeriodicTask is set to 10 before both periodic commands are started.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Both cells are built without an item and their commands only navigate, so this screen
        /// has no values to save or reset.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            cells.Add(new CellViewModel() { CellDisplayText = "Configurações", CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<SirenConfigViewModel>()) });

            cells.Add(new CellViewModel() { CellDisplayText = "Sirenes", CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<SirensListViewModel>()) });

            return cells.ToObservableCollection();
        }
    }
}
