/*
 * Builds the event-code menu for the connected panel: a fixed list of navigation cells, each
 * opening a sub-screen for one event-code group. Init starts the base class's periodic task and
 * refresh commands, reads the firmware list through the online service, and only then builds the
 * cells, because the menu's contents depend on that read. Refresh, an override of the base class,
 * asks the central service to refresh and falls back to a reconnect behind a loading dialog. The
 * IsBusy flag from the base class keeps a new refresh from starting while one is still in flight.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class EventCodesViewModel : BaseCellViewModel
    {
        #region Fields
        /// <summary>
        /// Used only by Refresh, for the refresh-or-reconnect cycle.
        /// </summary>
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled in Init from the online service; only the first entry's Value is read, as the
        /// panel model that decides which menu cells appear.
        /// </summary>
        private List<Item> firmware;
        #endregion

        #region Constructors
        public EventCodesViewModel(ICentralService centralService, IOnlineService onlineService) : base()
        {
            _centralService = centralService;
            _onlineService = onlineService;
            Title = "Códigos de eventos";
        }
        #endregion

        #region Methods
        public async void Init()
        {
            // Period handed to the base class before both periodic commands start; its unit is set
            // by the base class.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            // Must complete before LoadCellVMs, which indexes firmware[0]; an empty list would
            // throw on that index.
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;
            CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            // A call that arrives while a previous refresh is still running returns at once and
            // does nothing.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // The work is posted to the main thread as an async lambda, so Refresh returns
                    // before that work completes; IsBusy stays true until the end of the lambda
                    // resets it.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {

                        // A false result is treated as a lost connection: a loading dialog goes up
                        // and ConnectAsync is tried once, and the dialog is hidden only when that
                        // reconnect succeeds.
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
                        // Reached on both branches, whatever the reconnect returned, so the next
                        // Refresh can run.
                        IsBusy = false;
                    });
                }
                catch (Exception e)
                {
                    Mvx.Error(e.Message);
                }
            }
        }
        /// <summary>
        /// Cells are added in a fixed display order, and each is marked as a description cell whose
        /// command only shows the matching view model. There is no await inside, so the returned
        /// task is already complete.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            cells.Add(new CellViewModel() {
                CellDisplayText = "Ativação pelo usuário",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesActivationUserViewModel>()),
            });
            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Desativação pelo usuário",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesDeactivationUserViewModel>()),
            });
            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Restauração",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesRestorationViewModel>()),
            });
            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Disparo",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesTriggeredViewModel>()),
            });
            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Fechamento tamper/curto",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesClosedTamperViewModel>()),
            });
            cells.Add(new CellViewModel()
            {
                CellDisplayText = "Abertura tamper/curto",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesOpenTamperViewModel>()),
            });
            // Any model other than "AMT 8000" gets six more groups, for 12 cells in all; "AMT
            // 8000" gets the two system-event groups instead, for 8 cells.
            if (firmware[0].Value != "AMT 8000")
            {
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Fechamento problema ou tamper teclado",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesClosedProblemTamperViewModel>()),
                });
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Fechamento problema receptor",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesClosedProblemReceptorViewModel>()),
                });
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Abertura problema ou tamper",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesOpenProblemTamperViewModel>()),
                });
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Abertura problema receptor",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesOpenProblemReceptorViewModel>()),
                });
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Bypass",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesByPassViewModel>()),
                });
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Outros eventos",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesOthersEventsViewModel>()),
                });
            }
            else
            {
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Abertura eventos de sistema",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesSystemOpeningViewModel>()),
                });
                cells.Add(new CellViewModel()
                {
                    CellDisplayText = "Fechamento eventos de sistema",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsCodesSystemRestorationViewModel>()),
                });
            }
            // This collection is what Init assigns to CellsVMs.
            return cells.ToObservableCollection();
        }
        #endregion
    }
}
