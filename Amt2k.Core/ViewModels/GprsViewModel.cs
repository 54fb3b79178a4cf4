/*
 * Presents a fixed menu of eight GPRS setting screens and keeps the central connection refreshed
 * while it is open. Init starts the base class's periodic task and refresh, then builds the cells.
 * Unlike the configuration menu, the list does not depend on firmware, so nothing is read before
 * building it. Refresh uses the same pattern as the other menus: a busy guard, a refresh on the
 * main thread, and a reconnect behind a loading dialog when the refresh reports failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class GprsViewModel : BaseCellViewModel
    {
        private readonly ICentralService _centralService;

        public GprsViewModel(ICentralService centralService)
            : base()
        {
            _centralService = centralService;

            Title = "GPRS";
        }

        public async void Init()
        {
            // Same period value the other menus pass to the base class's periodic task.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// IsBusy is cleared inside the dispatched lambda, not in this method, so overlapping ticks
        /// are ignored until the dispatched refresh or reconnect finishes.
        /// </summary>
        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // Work is queued on the main thread and not awaited here, so this method
                    // returns while the refresh may still be running.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                        {
                            if (await _centralService.RefreshAsync())
                            {
                                Mvx.Trace("... Menu Refreshed");
                            }
                            else
                            {
                                // The loading dialog stays up until ConnectAsync returns true.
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

        /// <summary>
        /// Returns the eight cells in display order: SIM cards, DNS servers, link test,
        /// reconnection time, and then the three SMS screens. Each ItemCommand opens its screen
        /// only when tapped, and the labels are literals rather than WordsAndPhrases entries.
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var vms = new List<CellViewModel>();

            vms.Add(new CellViewModel(){
            CellDisplayText = "Cartão SIM 1",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsSimCard1ViewModel>()),
            });

            vms.Add(new CellViewModel(){
            CellDisplayText = "Cartão SIM 2",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsSimCard2ViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Servidores DNS",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsDnsServerViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Teste de link",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsLinkTestViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Tempo entre reconexões",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsReconnectionViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "SMS",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsSmsViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Telefone(s) para SMS",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsTelephoneViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Eventos SMS habilitados",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<GprsSmsEventsViewModel>()),
            });

            return vms.ToObservableCollection();
        }
    }
}
