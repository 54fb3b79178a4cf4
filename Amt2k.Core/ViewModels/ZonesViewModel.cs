/*
 * Builds the top-level zones menu: two description cells whose commands open the zone settings
 * screen and the zone list screen. Init starts the base class periodic tasks with a period of 10
 * and then sets the cells. Refresh checks on each call that the central still answers and tries to
 * reconnect when it does not.
 */
using System;
using Amt2k.Core.Services;
using Amt2k.Core.Models;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;


namespace Amt2k.Core.ViewModels
{
    /// <summary>
    /// Atributos de um menu de uma Central
    /// </summary>
    public class ZonesViewModel : BaseCellViewModel
    {
        private readonly ICentralService _centralService;

        public ZonesViewModel(ICentralService centralService)
        {
			Title = "Zonas";
			this._centralService = centralService;
        }

        /// <summary>
        /// Async void, so the caller cannot await it; the two cells are built without any service
        /// call.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                // IsBusy is cleared inside this main-thread action once RefreshAsync, or
                // ConnectAsync after it, finishes, so overlapping refreshes return early until
                // then; exceptions in the action do not reach the catch.
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                {
                    var isAlive = await _centralService.RefreshAsync();
                    if (isAlive)
                    {
                        Mvx.Trace("... Menu Refreshed");
                    }
                    else
                    {
                        // When the central does not answer, the loading dialog stays up while
                        // ConnectAsync runs and is hidden only on a successful reconnect.
                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace("... Connection Lost");
                        var success = await _centralService.ConnectAsync();

                        if (success)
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

        /// <summary>
        /// Both cells are marked as descriptions, and their commands open the settings or the zone
        /// list screen when tapped; nothing here reads zone data.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            cells.Add(new CellViewModel
            {
                CellDisplayText = "Configurações",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() =>
                {
                    this.ShowViewModel<ZonesConfigViewModel>();
                })
            });

            cells.Add(new CellViewModel
            {
                CellDisplayText = "Zonas",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() =>
                {
                    this.ShowViewModel<ZonesListViewModel>();
                })
            });

            return cells.ToObservableCollection();
        }
    }
}
