/*
 * Shows the panel's partitions as a list of toggle cells and sends an enable command when a cell
 * is tapped. Init reads the partitioning flag, builds the cells from the online service's
 * partition list through LoadData and LoadCellVMs, and then starts the periodic refresh. Each
 * Refresh posts UpdateOnlinePanel to the main thread, where the central is refreshed, the live
 * feed re-read and the cells rebuilt, or a reconnect is tried when the refresh fails. A tap runs
 * UpdateStatus, which pauses the periodic refresh, flips the cell's value before the command is
 * sent, reverts it on failure and restarts the refresh. The _updating flag is checked by both
 * Refresh and UpdateStatus, and each returns at once while it is set.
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
    /// Online Partitions View Model
    /// </summary>
    public class OnlinePartitionsViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Gets the Control Panel Online Service
        /// </summary>
        private readonly IOnlineService _onlineService;

        /// <summary>
        /// Gets the Control Panel Central Service
        /// </summary>
        private readonly ICentralService _centralService;

        /// <summary>
        /// Gets the Cell View Model Collection
        /// </summary>
        private ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();

        /// <summary>
        /// Gets a value that indicates the partionning type
        /// </summary>
        private bool _partitioningType;

        /// <summary>
        /// Gets a value that indicates if some update is ocurring
        /// </summary>
        private bool _updating;

        /// <summary>
        /// Gets a value that indicates if the page is refreshing
        /// </summary>
        private bool _refreshing;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlinePartitionsViewModel"/> class.
        /// </summary>
        /// <param name="onlineService">
        /// Online Service, defined by the Dependency Injector
        /// </param>
        /// <param name="centralService">
        /// Central Service, defined by the Dependency Injector
        /// </param>
        public OnlinePartitionsViewModel(
            IOnlineService onlineService,
            ICentralService centralService) : base()
        {
            this.Title = "Ativar/Desativar";
            this._onlineService = onlineService;
            this._centralService = centralService;
            // Until the first load finishes, the list holds one gap cell carrying a loading text,
            // so the view has something to bind to before any partition data is read.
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

        #region Properties

        /// <summary>
        /// Gets or sets the Cell View Model Collection
        /// </summary>
        public ObservableCollection<CellViewModel> CellsVMs
        {
            get
            {
                return this._cellsVMs;
            }

            set
            {
                // Every reload assigns a new collection here rather than editing the old one, so
                // the property change notification is what makes bound views pick up the rebuilt
                // list.
                this._cellsVMs = value;
                this.RaisePropertyChanged(() => this.CellsVMs);
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// On View Model Loaded Event Handler  
        /// </summary>
        /// <param name="parameters">IMvxBundle Parameters, containing the partitioning type</param>
        public async void Init(IMvxBundle parameters)
        {
            // IsBusy starts cleared; Refresh sets it and UpdateOnlinePanel clears it again.
            this.IsBusy = false;
            // The flag is read only when the bundle carries the key, and otherwise keeps its
            // earlier value, false by default; Convert.ToBoolean accepts True or False in any
            // letter case and throws FormatException for other text.
            if (parameters.Data.ContainsKey("partitioningType"))
            {
                this._partitioningType = Convert.ToBoolean(parameters.Data["partitioningType"]);
            }

            await this.ReloadData();
            // The period is assigned before the periodic refresh is started on the last line.
            this.TimePeriodicTask = 15;
            this.CellsVMs = await this.LoadCellVMs();
            this.StartPeriodicRefreshCommand.Execute();
        }

        /// <summary>
        /// Initializes the view model from the specified bundle
        /// </summary>
        /// <param name="parameters">Bundle containing data for init</param>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Parses the same key as Init, so the flag is set whichever entry point receives the
            // bundle, and then hands the bundle to the base class.
            if (parameters.Data.ContainsKey("partitioningType"))
            {
                this._partitioningType = Convert.ToBoolean(parameters.Data["partitioningType"]);
            }

            base.InitFromBundle(parameters);
        }

        /// <summary>
        /// Refreshes the view model manually
        /// </summary>
        /// <returns>Updating task</returns>
        async public override Task Refresh()
        {
            // Returns at once while a toggle in UpdateStatus or an earlier refresh holds the flag,
            // so a panel update is not started on top of a running command.
            if (this._updating)
            {
                return;
            }

            this._updating = true;
            this.IsBusy = true;

            try
            {
                // The panel update runs through the main thread dispatcher; IsBusy is cleared at
                // the end of UpdateOnlinePanel rather than here.
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(this.UpdateOnlinePanel);

                this._updating = false;
            }
            catch (Exception ex)
            {
                // On an exception only the message is logged, and both flags are cleared so the
                // next refresh or tap can run.
                Mvx.Error(ex.Message);
                this.IsBusy = false;
                this._updating = false;
            }
        }

        /// <summary>
        /// Reload All Status
        /// </summary>
        /// <returns>Updating task</returns>
        public async Task ReloadData()
        {
            // Rebuilds the cells from the online service's current partition list and replaces the
            // bound collection in one assignment.
            this.CellsVMs = await this.LoadCellVMs();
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
            List<Item> lstPartitions = await this.LoadData();
            // If any item has a key from PARTITIONPARTIAL to PARTITION16 inclusive, every item in
            // the list becomes a cell in list order; for example, a list holding a PARTITION3 item
            // plus three others gives four cells.
            if (lstPartitions.Exists(x => x.Key >= ItemKeys.PARTITIONPARTIAL && x.Key <= ItemKeys.PARTITION16))
            {
                foreach (Item item in lstPartitions)
                {
                    // Each cell's command passes the tapped cell to UpdateStatus, which sends the
                    // toggle for that partition.
                    cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemValue = item.Value,
                            ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                        });
                }
            }
            else
            {
                // Without numbered partition items, the partitioning flag picks the cells: false
                // shows only the all-partitions item, while true adds the PartOne to PartFour
                // items after it, each only if present.
                if (!this._partitioningType)
                {
                    if (lstPartitions.Exists(x => x.Key == ItemKeys.AllPartitionsArmed))
                    {
                        // Find returns the first item with that key, so a duplicated key still
                        // yields one cell.
                        Item item = lstPartitions.Find(x => x.Key == ItemKeys.AllPartitionsArmed);
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemValue = item.Value,
                            ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                        });
                    }
                }
                else
                {
                    if (lstPartitions.Exists(x => x.Key == ItemKeys.AllPartitionsArmed))
                    {
                        Item item = lstPartitions.Find(x => x.Key == ItemKeys.AllPartitionsArmed);
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemValue = item.Value,
                            ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                        });
                    }

                    // The part cells follow in a fixed order, one through four, whatever order the
                    // items have in the list; a missing key leaves its cell out, so an empty list
                    // gives an empty collection.
                    if (lstPartitions.Exists(x => x.Key == ItemKeys.PartOne))
                    {
                        Item item = lstPartitions.Find(x => x.Key == ItemKeys.PartOne);
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemValue = item.Value,
                            ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                        });
                    }

                    if (lstPartitions.Exists(x => x.Key == ItemKeys.PartTwo))
                    {
                        Item item = lstPartitions.Find(x => x.Key == ItemKeys.PartTwo);
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemValue = item.Value,
                            ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                        });
                    }

                    if (lstPartitions.Exists(x => x.Key == ItemKeys.PartThree))
                    {
                        Item item = lstPartitions.Find(x => x.Key == ItemKeys.PartThree);
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemValue = item.Value,
                            ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                        });
                    }

                    if (lstPartitions.Exists(x => x.Key == ItemKeys.PartFour))
                    {
                        Item item = lstPartitions.Find(x => x.Key == ItemKeys.PartFour);
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,
                            ItemValue = item.Value,
                            ItemCommand = new MvxCommand<CellViewModel>(async (CellViewModel cell) => { await this.UpdateStatus(cell); })
                        });
                    }
                }
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Load Data into View Model Bindings
        /// </summary>
        /// <returns>Corresponding Task</returns>
        private async Task<List<Item>> LoadData()
        {
            List<Item> lstPartitions = new List<Item>();
            // The partition list comes from the service's shared wrapper and is returned as the
            // same list object, so the removal below changes that shared list.
            OnlineWrapper _PANEL = this._onlineService.OnlineWrapper;
            // Index 0 of the firmware list is read, so that list must hold at least one entry; for
            // this firmware value a four-entry partition list is cut to its first two entries,
            // because the first RemoveAt(2) drops the third entry and the fourth then moves to
            // index 2 and is dropped by the second call.
            if (_PANEL.Firmware.FirmwareList[0].Value == "ANM 24 NET")
            {
                // Because the list is shared, later loads see a count of two and skip the removal.
                if (_PANEL.Partitions.PartitionsList.Count == 4)
                {
                    _PANEL.Partitions.PartitionsList.RemoveAt(2);
                    _PANEL.Partitions.PartitionsList.RemoveAt(2);
                }
            }

            return _PANEL.Partitions.PartitionsList;
        }

        /// <summary>
        /// Update the partition status
        /// </summary>
        /// <param name="cell">Cell to be updated.</param>
        /// <returns>Returns the corresponding Task</returns>
        async Task UpdateStatus(CellViewModel cell)
        {
            // Returns while a refresh or another toggle holds the flag, so taps made during an
            // update are ignored.
            if (this._updating)
            {
                return;
            }

            this._updating = true;
            // The periodic refresh is stopped for the length of the command and started again at
            // the end, on both the normal and the exception path.
            this.CancelPeriodicRefreshCommand.Execute();
            await Task.Delay(1000);
            PartitionType partitionType = PartitionType.Unknown;
            // The cell's item name selects the partition type; a name that matches no case leaves
            // PartitionType.Unknown, and that value is still sent.
            switch (cell.ItemName)
            {
                case "Partição A":
                    partitionType = PartitionType.PartitionA;
                    break;
                case "Partição B":
                    partitionType = PartitionType.PartitionB;
                    break;
                case "Partição C":
                    partitionType = PartitionType.PartitionC;
                    break;
                case "Partição D":
                    partitionType = PartitionType.PartitionD;
                    break;
                case "Completo":
                    partitionType = PartitionType.Complete;
                    break;
                case "Partição 1":
                    partitionType = PartitionType.Partition1;
                    break;
                case "Partição 2":
                    partitionType = PartitionType.Partition2;
                    break;
                case "Partição 3":
                    partitionType = PartitionType.Partition3;
                    break;
                case "Partição 4":
                    partitionType = PartitionType.Partition4;
                    break;
                case "Partição 5":
                    partitionType = PartitionType.Partition5;
                    break;
                case "Partição 6":
                    partitionType = PartitionType.Partition6;
                    break;
                case "Partição 7":
                    partitionType = PartitionType.Partition7;
                    break;
                case "Partição 8":
                    partitionType = PartitionType.Partition8;
                    break;
                case "Partição 9":
                    partitionType = PartitionType.Partition9;
                    break;
                case "Partição 10":
                    partitionType = PartitionType.Partition10;
                    break;
                case "Partição 11":
                    partitionType = PartitionType.Partition11;
                    break;
                case "Partição 12":
                    partitionType = PartitionType.Partition12;
                    break;
                case "Partição 13":
                    partitionType = PartitionType.Partition13;
                    break;
                case "Partição 14":
                    partitionType = PartitionType.Partition14;
                    break;
                case "Partição 15":
                    partitionType = PartitionType.Partition15;
                    break;
                case "Partição 16":
                    partitionType = PartitionType.Partition16;
                    break;
                case "Parcial":
                    partitionType = PartitionType.Stay;
                    break;
            }

            // The value before the toggle is kept so it can be restored if the command fails or
            // throws.
            bool oldStatus = Convert.ToBoolean(cell.ItemValue);

            try
            {
                // A false value shows the activating text and a true one shows the deactivating
                // text.
                if (!Convert.ToBoolean(cell.ItemValue))
                {
                    UserDialogs.Instance.ShowLoading("Ativando");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Desativando");
                }

                // Errors are cleared before sending, so the message built below holds only errors
                // reported for this command.
                DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList.Clear();
                // The cell is flipped before the command is sent, so the view shows the requested
                // state while it runs; for example, False becomes the string True.
                cell.ItemValue = Convert.ToString(!Convert.ToBoolean(cell.ItemValue));
                await Task.Delay(1000);
                bool isOkay = await DataService.Instance.OnlineInformation.EnablePartition(partitionType);
                if (!isOkay)
                {
                    UserDialogs.Instance.HideLoading();

                    await Task.Delay(500);
                    // Each error is followed by a space and a line break, so two errors show as
                    // two lines for five seconds; with no recorded errors a generic message is
                    // shown for two seconds.
                    List<string> errorMessageList = DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList;
                    if (errorMessageList.Count > 0)
                    {
                        string txt = "";
                        foreach (string s in errorMessageList)
                        {
                            txt += (s + " \n");
                        }

                        UserDialogs.Instance.ShowError(txt.ToString(), 5000);
                    }
                    else
                    {
                        UserDialogs.Instance.ShowError("Um problema não identificado ocorreu...", 2000);
                    }

                    // On failure the cell returns to the value it had before the tap.
                    cell.ItemValue = oldStatus.ToString();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await Task.Delay(500);
                    UserDialogs.Instance.ShowSuccess("Processo concluído", 3000);
                }

                // After either outcome the live feed is read again before the flag is released.
                await this._onlineService.ReadLiveFeedAsync();
                await this.LoadCellVMs();
                this._updating = false;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Task.Delay(500);
                // An exception restores the old value, reports a generic error and reconnects to
                // the central before the flag is released.
                cell.ItemValue = oldStatus.ToString();
                UserDialogs.Instance.ShowError("Ocorreu um problema durante a atualização.", 3500);
                await this._centralService.ConnectAsync();
                this._updating = false;
            }

            this.StartPeriodicRefreshCommand.Execute();
        }

        /// <summary>
        /// Updates the control online panel
        /// </summary>
        async void UpdateOnlinePanel()
        {
            // When the central refresh succeeds, the live feed is read and the cells are rebuilt;
            // otherwise a reconnecting message is shown and is hidden only if ConnectAsync returns
            // true.
            if (await this._centralService.RefreshAsync())
            {
                await this._onlineService.ReadLiveFeedAsync();
                await this.ReloadData();
                Mvx.Trace("... Online Zones running in background!");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                Mvx.Trace("... Connection Lost");
                if (await this._centralService.ConnectAsync())
                {
                    UserDialogs.Instance.HideLoading();
                }
            }

            // IsBusy is cleared on both branches, ending the busy state that Refresh set.
            this.IsBusy = false;
        }
        #endregion
    }
}
