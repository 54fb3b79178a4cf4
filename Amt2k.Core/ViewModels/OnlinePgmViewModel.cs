/*
 * Shows each PGM from the online service's data as a toggleable cell and keeps that list current.
 * The constructor fills the list with one placeholder gap cell, and Init replaces it with real
 * data and then starts the periodic refresh. Refresh is the manual path and UpdateStatus is the
 * per-cell toggle path. Both share the _commandSent flag, so only one of them runs at a time and
 * calls made while one is running return at once. Each path ends by rereading the live feed and
 * rebuilding CellsVMs through ReloadData.
 */
namespace Amt2k.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Amt2k.Core.Services;
    using Amt2k.Protocol.Models;
    using Cirrious.CrossCore;
    using Cirrious.CrossCore.Core;
    using Cirrious.MvvmCross.Plugins.File;
    using Cirrious.MvvmCross.ViewModels;
    using PartitionType = Amt2k.Protocol.Models.PartitionType;

    /// <summary>
    /// Online PGM View Model
    /// </summary>
    public class OnlinePgmViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Gets the Control Panel Online Service
        /// </summary>
        private readonly IOnlineService _onlineService;

        /// <summary>
        /// Gets the Control Panel Central Service
        /// </summary>
        private ICentralService _centralService;

        /// <summary>
        /// Gets the Cell View Model Collection
        /// </summary>
        private ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();

        /// <summary>
        /// Gets a value that indicates if a command is being sent
        /// </summary>
        private bool _commandSent;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlinePgmViewModel"/> class.
        /// </summary>
        /// <param name="onlineService">
        /// Online Service, defined by the Dependency Injector
        /// </param>
        /// <param name="centralService">
        /// Central Service, defined by the Dependency Injector
        /// </param>
        public OnlinePgmViewModel(
            IOnlineService onlineService,
            ICentralService centralService) : base()
        {
            this.Title = "PGM";
            this._onlineService = onlineService;
            this._centralService = centralService;

            // One gap cell holds the loading text, so the bound view has something to show before
            // the first ReloadData replaces the whole collection.
            List<CellViewModel> cells = new List<CellViewModel>
                                            {
                                                new CellViewModel
                                                    {
                                                        CellDisplayText = "Carregando dados...",
                                                        CellIsGap = true
                                                    }
                                            };

            this.CellsVMs = cells.ToObservableCollection();
        }

        #region Public Methods and Operators

        /// <summary>
        /// On View Model Loaded Event Handler  
        /// </summary>
        public async void Init()
        {
            // Stops any refresh timer left running by an earlier Init, so that reloading and
            // restarting the timer cannot overlap with a previous cycle.
            this.CancelPeriodicRefreshCommand.Execute();
            this.IsBusy = false;
            await this.ReloadData();
            // The period is set after the first load completes, so the refresh timer starts only
            // once real cells exist.
            this.TimePeriodicTask = 15;
            this.StartPeriodicRefreshCommand.Execute();
        }

        /// <summary>
        /// Refreshes the view model manually
        /// </summary>
        /// <returns>Updating task</returns>
        public override async Task Refresh()
        {
            // The flag is also set during an UpdateStatus toggle, so a manual refresh is skipped
            // while a PGM command is still pending.
            if (this._commandSent)
            {
                return;
            }

            try
            {
                this.IsBusy = true;
                this._commandSent = true;
                // The work is queued on the main thread and not awaited, so Refresh returns right
                // away and the flags are cleared later, inside the queued action.
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(
                async () =>
                {
                    try
                    {
                        // When RefreshAsync reports failure, the code tries to reconnect instead
                        // of reloading, and the cells keep their previous values.
                        if (await this._centralService.RefreshAsync())
                        {
                            await this._onlineService.ReadLiveFeedAsync();
                            await this.ReloadData();
                            Mvx.Trace("... Online PGM background Task");
                        }
                        else
                        {
                            await this._centralService.ConnectAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        Mvx.Error(ex.Message);
                    }

                    // These run whether the queued work succeeded or threw, which releases the
                    // guard for later refreshes and toggles.
                    this.IsBusy = false;
                    this._commandSent = false;
                });
            }
            catch (Exception ex)
            {
                // This catch only sees failures while queuing the action, since exceptions inside
                // the action are handled by the inner catch.
                Mvx.Error(ex.Message);
                this.IsBusy = false;
                this._commandSent = false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load Cells View Models
        /// </summary>
        /// <returns>Corresponding Task</returns>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            List<Amt2k.Protocol.Models.Pgm> lstPgm = await this.LoadData();

            foreach (Amt2k.Protocol.Models.Pgm pgm in lstPgm)
            {
                // Each cell is built from the PGM's Active value, and its command calls
                // UpdateStatus with that same cell when the user acts on it.
                cells.Add(new CellViewModel(pgm.Active)
                    {
                        CellDisplayText = pgm.Name,
                        ItemValue = pgm.Active.Value,
                        ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                    });
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Load Data into View Model Bindings
        /// </summary>
        /// <returns>Corresponding Task</returns>
        private async Task<List<Amt2k.Protocol.Models.Pgm>> LoadData()
        {
            List<Amt2k.Protocol.Models.Pgm> lstPgm = new List<Amt2k.Protocol.Models.Pgm>();
            // The list returned is the online wrapper's current PGMs, so it reflects whatever the
            // last ReadLiveFeedAsync stored.
            lstPgm = this._onlineService.OnlineWrapper.PGMs;
            return lstPgm;
        }

        /// <summary>
        ///  Gets or sets the Cell View Model Collection
        /// </summary>
        public ObservableCollection<CellViewModel> CellsVMs
        {
            get
            {
                return this._cellsVMs;
            }

            set
            {
                this._cellsVMs = value;
                // Change notification is raised on every assignment, because ReloadData swaps in a
                // whole new collection rather than editing items in place.
                this.RaisePropertyChanged(() => this.CellsVMs);
            }
        }

        /// <summary>
        /// Reload All Status
        /// </summary>
        /// <returns>Updating task</returns>
        private async Task ReloadData()
        {
            // Replaces the whole collection, so any cell references the view held before are
            // dropped.
            this.CellsVMs = await this.LoadCellVMs();
        }

        /// <summary>
        /// Update the PGM status
        /// </summary>
        /// <param name="cell">Cell to be updated.</param>
        /// <returns>Returns the corresponding Task</returns>
        private async Task UpdateStatus(CellViewModel cell)
        {
            if (this._commandSent)
            {
                return;
            }

            // Setting the guard before any await stops a second tap or a manual Refresh from
            // starting while this toggle is in progress.
            this._commandSent = true;
            this.CancelPeriodicTaskCommand.Execute();
            // The PGM number comes from the display text; for example, "PGM 3" becomes 3, and a
            // name in any other form makes Convert throw here, before the try block.
            int pgmNumber = Convert.ToInt32(cell.CellDisplayText.Replace("PGM ", ""));

            try
            {
                if (!Convert.ToBoolean(cell.ItemValue))
                {
                    UserDialogs.Instance.ShowLoading("Ativando");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Desativando");
                }

                // The value is flipped before sending; for example, "False" becomes "True", and
                // EnablePgm is then asked to enable the PGM.
                cell.ItemValue = Convert.ToString(!Convert.ToBoolean(cell.ItemValue));
                bool enablePgm = await DataService.Instance.OnlineInformation.EnablePgm(pgmNumber, Convert.ToBoolean(cell.ItemValue));
                // The delay comes before the live feed is reread, so the panel has time to apply
                // the command before the new state is loaded.
                await Task.Delay(2000);
                await this._onlineService.ReadLiveFeedAsync();
                await this.ReloadData();
                UserDialogs.Instance.HideLoading();
                await Task.Delay(500);
                // A false result does not throw, so the protocol error list is joined, one message
                // per line, and shown to the user.
                if (!enablePgm)
                {
                    List<string> errorMessageList = DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList;
                    string txt = "";
                    foreach (string s in errorMessageList)
                    {
                        txt += (s + " \n");
                    }

                    UserDialogs.Instance.ShowError(txt, 2000);
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Task.Delay(500);
                UserDialogs.Instance.ShowError("Ocorreu um problema durante a atualização.", 3500);
                // On an exception the earlier flip is undone, so the cell shows its previous value
                // again before a reconnect is attempted.
                cell.ItemValue = Convert.ToString(!Convert.ToBoolean(cell.ItemValue));
                await this._centralService.ConnectAsync();
            }

            // Both the success and the failure path reach this point, releasing the guard and
            // restarting the periodic work stopped at the start of the method.
            this._commandSent = false;
            this.StartPeriodicTaskCommand.Execute();
            this.StartPeriodicRefreshCommand.Execute();
        }

        #endregion
    }
}
