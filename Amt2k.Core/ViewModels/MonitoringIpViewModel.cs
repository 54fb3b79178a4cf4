/*
 * Shows a three-entry menu for IP monitoring while keeping the central connection refreshed: two
 * server screens and a communication priority screen. Init starts the periodic task and refresh,
 * then builds the fixed cell list. The injected online service is stored, but the cells do not
 * depend on it. Refresh follows the busy guard and main-thread refresh-or-reconnect pattern of the
 * other menus.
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
    public class MonitoringIpViewModel : BaseCellViewModel
    {
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        public MonitoringIpViewModel(ICentralService centralService, IOnlineService onlineService)
            : base()
        {
            Title = "Monitoramento IP";
            _centralService = centralService;
            _onlineService = onlineService;
        }

        public async void Init()
        {
            // Same period value as the sibling menus, handed to the base class.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Ticks that arrive while IsBusy is true do nothing; the flag is reset at the end of the
        /// dispatched lambda, after the refresh or reconnect completes.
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
                                // Hidden again only after a successful ConnectAsync.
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
        /// Fixed order: server 1, server 2, then communication priority, each opening its own
        /// screen on tap.
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var vms = new List<CellViewModel>();

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Servidor 1",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<MonitoringIPServerIp1ViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Servidor 2",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<MonitoringIPServerIp2ViewModel>()),
            });

            vms.Add(new CellViewModel()
            {
                CellDisplayText = "Prioridade na comunicação",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<MonitoringIPCommunicationPriorityViewModel>()),
            });

            return vms.ToObservableCollection();
        }
    }
}
