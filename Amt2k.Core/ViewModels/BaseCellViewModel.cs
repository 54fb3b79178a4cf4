/*
 * Screen view models for a set of device communication settings, all built on one base class that
 * holds a bindable list of cells, a tap command and bottom-bar commands. Each derived screen reads
 * its section through ICommunicationService and wraps each returned Item in a CellViewModel. It
 * publishes those cells through CellsVMs, and on save it writes the cells' item models back into
 * the matching CommunicationWrapper property before calling UpdateAsync. Loading and saving share
 * the IsBusy flag with the periodic Refresh, which refreshes the central through ICentralService
 * or tries to reconnect on the main thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore;

using Acr.UserDialogs;

using Amt2k.Protocol.Models;

using Amt2k.Core.Helpers;
using Amt2k.Core.Models;
using Amt2k.Core.Services;

using ItemKeys = Amt2k.Protocol.Models.ItemKeys;

namespace Amt2k.Core.ViewModels
{
    #region BaseCellViewModel
    /// <summary>
    /// Base for list-style settings screens: it owns the cell collection, routes every cell tap
    /// through CellCommand, and exposes overridable async hooks that the bottom-bar commands call.
    /// </summary>
    public class BaseCellViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starts as an empty collection so bindings have something to show before a derived screen
        /// loads its data.
        /// </summary>
        private ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();
        private ICommand _cellCommand;
        

        private ICommand _bottomBarResetChangesCommand;
        private ICommand _bottomBarSaveChangesCommand;
        private ICommand _bottomBarDownloadCommand;
        private ICommand _bottomBarUploadCommand;
        private ICommand _bottomBarUpdateFirmwareCommand;
        /// <summary>
        /// These flags only store a value and raise a change notification; derived screens set
        /// ShowBottomBar in their constructors.
        /// </summary>
        private bool _showBottomBar;
        private bool _showBottomBarWireless;
        private bool _showToggleMenu;
        private bool _showBottomBarUpdateFirmware;

        #endregion

        #region Properties

        public bool ShowBottomBar
        {
            get { return _showBottomBar; }
            set
            {
                _showBottomBar = value; RaisePropertyChanged(() => ShowBottomBar);
            }
        }

        public bool ShowBottomBarWireless
        {
            get { return _showBottomBarWireless; }
            set
            {
                _showBottomBarWireless = value; RaisePropertyChanged(() => ShowBottomBarWireless);
            }
        }

        public bool ShowBottomBarUpdateFirmware
        {
            get { return _showBottomBarUpdateFirmware; }
            set
            {
                _showBottomBarUpdateFirmware = value; RaisePropertyChanged(() => ShowBottomBarUpdateFirmware);
            }
        }

        public bool ShowToggleMenu
        {
            get { return _showToggleMenu; }
            set
            {
                _showToggleMenu = value; RaisePropertyChanged(() => ShowToggleMenu);
            }
        }

        /// <summary>
        /// Derived screens replace the whole collection on every reload, so this setter must raise
        /// the notification or the view would keep showing the old cells.
        /// </summary>
        public ObservableCollection<CellViewModel> CellsVMs
        {
            get { return _cellsVMs; }
            set { _cellsVMs = value; RaisePropertyChanged(() => CellsVMs); }
        }

        public ICommand CellCommand
        {
            // The command is created on first read and then cached, so every binding shares one
            // instance.
            get { return _cellCommand = _cellCommand ?? new MvxCommand<CellViewModel>(ExecuteCellCommand); }
        }

        public ICommand ResetChangesCommand
        {
            get
            {
                // Unlike CellCommand, this getter and the bottom-bar getters below build a new
                // MvxCommand on every read; each one calls the virtual hook, so overrides in
                // derived screens take effect.
                _bottomBarResetChangesCommand = new MvxCommand(async () => await ExecuteResetChangesCommand());
                return _bottomBarResetChangesCommand;
            }
        }

        public ICommand SaveChangesCommand
        {
            get
            {
                _bottomBarSaveChangesCommand = new MvxCommand(async () => await ExecuteSaveChangesCommand());
                return _bottomBarSaveChangesCommand;
            }
        }

        public ICommand DownloadCommand
        {
            get
            {
                _bottomBarDownloadCommand = new MvxCommand(async () => await ExecuteDownloadCommand());
                return _bottomBarDownloadCommand;
            }
        }

        public ICommand UploadCommand
        {
            get
            {
                _bottomBarUploadCommand = new MvxCommand(async () => await ExecuteUploadCommand());
                return _bottomBarUploadCommand;
            }
        }

        public ICommand UpdateFirmwareCommand
        {
            get
            {
                _bottomBarUpdateFirmwareCommand = new MvxCommand(async () => await ExecuteSaveChangesCommand());
                return _bottomBarUpdateFirmwareCommand;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Runs the tapped cell's own ItemCommand while IsBusy is raised, so a tap made during a
        /// load, save or refresh is ignored. Cells with no ItemCommand, such as plain value cells,
        /// do nothing. ItemCommand.Execute runs synchronously, so IsBusy drops back to false as
        /// soon as it returns.
        /// </summary>
        public void ExecuteCellCommand(CellViewModel cell)
        {
            if (!IsBusy)
            {
                if (cell.ItemCommand != null)
                {
                    IsBusy = true;

                    cell.ItemCommand.Execute(cell);

                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Sets every radio-button cell in the list to "false" in place and returns the same list,
        /// so a caller can then mark just one cell as selected.
        /// </summary>
        public List<CellViewModel> CheckRadioButton(List<CellViewModel> cells)
        {
            foreach (var cell in cells)
            {
                if (cell.IsRadioButton)
                {
                    cell.ItemValue = "false";
                }
            }

            return cells;
        }

        /// <summary>
        /// Same as the overload above, but clears only radio cells whose item key equals key, so
        /// radio groups stored under other keys keep their selection.
        /// </summary>
        public List<CellViewModel> CheckRadioButton(List<CellViewModel> cells, ItemKeys key)
        {
            foreach (var cell in cells)
            {
                if (cell.IsRadioButton && cell.CurrentItemModel.Key == key)
                {
                    cell.ItemValue = "false";
                }
            }

            return cells;
        }
        #endregion

        #region BottomBarCommands

        /// <summary>
        /// Base reset only shows a 3000 ms toast; derived screens reload their data first and then
        /// call this so the toast shows after the old values are back.
        /// </summary>
        public virtual async Task ExecuteResetChangesCommand()
        {
            UserDialogs.Instance.Toast(new ToastConfig(WordsAndPhrases.Reset).SetDuration(3000));
        }

        /// <summary>
        /// Empty hooks; a screen that does not override them gets a command that completes without
        /// doing anything.
        /// </summary>
        public virtual async Task ExecuteSaveChangesCommand()
        {
        }

        public virtual async Task ExecuteDownloadCommand()
        {
        }

        public virtual async Task ExecuteUploadCommand()
        {
        }

        #endregion
    }
    #endregion

    #region CommunicationRemoteAccess
    /// <summary>
    /// Remote-access settings screen: one toggle cell for each check item and a labelled value cell
    /// for each other item, saved back to CommunicationWrapper.RemoteAccess.
    /// </summary>
    public class CommunicationRemoteAccessViewModel : BaseCellViewModel
    {
        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService; 
        private readonly IOnlineService _onlineService;

        public CommunicationRemoteAccessViewModel(ICommunicationService communicationService
                                                    , ICentralService centralService
                                                    , IOnlineService onlineService)
        {
            _centralService = centralService;
            _communicationService = communicationService;
            _onlineService = onlineService;

            // ShowBottomBar is set here so the save and reset bar is visible before any data
            // arrives.
            Title = "Acesso remoto"; ShowBottomBar = true;
        }

        /// <summary>
        /// Starts the periodic refresh, reads the firmware list and only then loads the cells.
        /// Because the method is async void, a failure in ReadFirmware or ReloadData is not
        /// returned to the caller.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            // useful data
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            await ReloadData();
        }

        #region Methods

        /// <summary>
        /// Periodic check of the central connection. The real work is queued to the main thread, so
        /// this method returns at once. IsBusy stays true until the queued work finishes, and any
        /// Refresh call made before then is skipped.
        /// </summary>
        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The try block covers only the queuing call; exceptions thrown while the
                    // queued lambda is awaiting are not caught here.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // The loading overlay is hidden only when ConnectAsync returns true;
                            // after a failed reconnect it stays on screen until something else
                            // hides it.
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");

                            if (await _centralService.ConnectAsync())
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }

                        // Cleared inside the queued action so the busy window lasts for the whole
                        // refresh or reconnect attempt.
                        IsBusy = false;
                    });
                }
                catch (Exception x)
                {
                    Mvx.Error(x.Message);
                }
            }
        }
        /// <summary>
        /// Checks only the first cell's value. When ValidationHelpers.IsValid0at20 returns false, a
        /// message is appended and shown as an error for 5000 ms, and the method returns false so
        /// the save is skipped.
        /// </summary>
        bool Validate()
        {
            bool isValid = false;
            StringBuilder sb = new StringBuilder();

            if (!ValidationHelpers.IsValid0at20(cells[0].ItemValue)) sb.AppendLine("O números de toques deve ser de no máximo 20!");

            if (sb.Length > 0)
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            else
                isValid = true;

            return isValid;
        }

        /// <summary>
        /// Filled by LoadCellVMs and read by Validate, so validation uses the list built in the
        /// most recent load rather than CellsVMs.
        /// </summary>
        List<CellViewModel> cells;
        List<Amt2k.Protocol.Models.Item> firmware;

        /// <summary>
        /// Reads the remote-access items and builds one cell for each item, in the service's order.
        /// Validate relies on that order, because it treats the first cell as the touch-count
        /// value.
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            List<Item> items = await LoadData();
            foreach (var item in items)
            {
                if (item.TargetType == ItemType.TypeCheck)
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name,

                        ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                        {
                            // Flips a string flag: "true" becomes "false", and any other value,
                            // including an empty one, becomes "true".
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    });
                else
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = "Número de toques para atender"
                    });
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// ReadAsync is awaited first so the wrapper property holds freshly read data before it is
        /// returned.
        /// </summary>
        async Task<List<Item>> LoadData()
        {
            await _communicationService.ReadAsync();

            return _communicationService.CommunicationWrapper.RemoteAccess;
        }

        async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region BottomBarCommands

        /// <summary>
        /// Discards unsaved edits by reading the values again from the service.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Validation runs before the busy check, so invalid input shows its errors even while
        /// another operation is running. UpdateData catches its own exceptions, so the overlay is
        /// always hidden and IsBusy always cleared.
        /// </summary>
        public override async Task ExecuteSaveChangesCommand()
        {
            if (Validate())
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
        }

        /// <summary>
        /// Sends every cell's item model back in display order, then reloads the screen so it shows
        /// what the service now returns. Failures are only traced; the user sees no error.
        /// </summary>
        async Task UpdateData()
        {
            try
            {
                // Takes the CurrentItemModel of each displayed cell, so edits made through the
                // cells are what gets saved.
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _communicationService.CommunicationWrapper.RemoteAccess = items;
                await _communicationService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception x)
            {
                Mvx.Trace(x.Message);
            }
        }

        #endregion
    }
    #endregion

    #region CommunicationMonitoredAccount
    /// <summary>
    /// Monitoring-accounts screen: one editable cell for each account item, checked by
    /// ValidationHelpers.IsValidAccount before it is written back to
    /// CommunicationWrapper.MonitoringAccounts.
    /// </summary>
    public class CommunicationMonitoredAccountViewModel : BaseCellViewModel
    {
        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;

        public CommunicationMonitoredAccountViewModel(ICommunicationService communicationService
                                                        , ICentralService centralService)
        {
            _centralService = centralService;
            _communicationService = communicationService;

            Title = "Contas de monitoramento"; ShowBottomBar = true;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            await ReloadData();
        }

        #region Methods

        /// <summary>
        /// Same refresh and reconnect flow as the other screens: the work runs on the main thread,
        /// and IsBusy is cleared only when that work ends.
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
                catch (Exception x)
                {
                    Mvx.Error(x.Message);
                }
            }
        }

        /// <summary>
        /// Empty account fields are always accepted, because a field is only checked when its value
        /// length is above zero. Every invalid field adds its own line, so the user sees all errors
        /// together in one 5000 ms error dialog.
        /// </summary>
        bool Validate()
        {
            bool isValid = false;
            StringBuilder sb = new StringBuilder();

            // With fewer than 16 cells, the accounts are checked by fixed position and reported by
            // letter. Cells 0 and 1 are always checked, and cells 2 and 3 only when there are more
            // than two cells.
            if (cells.Count < 16)
            {
                if (!ValidationHelpers.IsValidAccount(cells[0].ItemValue) && cells[0].ItemValue.Length > 0) sb.AppendLine("A conta A deve conter digitos de 0 a 9 e letras de B a F!");
                if (!ValidationHelpers.IsValidAccount(cells[1].ItemValue) && cells[1].ItemValue.Length > 0) sb.AppendLine("A conta B deve conter digitos de 0 a 9 e letras de B a F!");

                if (cells.Count > 2)
                {
                    if (!ValidationHelpers.IsValidAccount(cells[2].ItemValue) && cells[2].ItemValue.Length > 0) sb.AppendLine("A conta C deve conter digitos de 0 a 9 e letras de B a F!");
                    if (!ValidationHelpers.IsValidAccount(cells[3].ItemValue) && cells[3].ItemValue.Length > 0) sb.AppendLine("A conta D deve conter digitos de 0 a 9 e letras de B a F!");
                }
            }
            else
            {
                // With 16 or more cells, the first 16 are checked and numbered from 1; for
                // example, an invalid value at index 4 is reported as account 5.
                for (int i = 0; i < 16; i++)
                    if (!ValidationHelpers.IsValidAccount(cells[i].ItemValue) && cells[i].ItemValue.Length > 0) sb.AppendLine("A conta " + (i + 1).ToString() + " deve conter digitos de 0 a 9 e letras de B a F!");
            }

            if (sb.Length > 0)
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            else
                isValid = true;

            return isValid;
        }

        /// <summary>
        /// Set by each load and read by Validate.
        /// </summary>
        List<CellViewModel> cells;

        /// <summary>
        /// Each item becomes one cell labelled with the item's name. No ItemCommand is set, so taps
        /// through CellCommand do nothing and values change only through editing.
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            List<Item> items = await LoadData();
            foreach (var item in items)
            {
                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = item.Name
                });
            }

            return cells.ToObservableCollection();
        }

        async Task<List<Item>> LoadData()
        {
            await _communicationService.ReadAsync();

            return _communicationService.CommunicationWrapper.MonitoringAccounts;
        }

        async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region BottomBarCommands

        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Same order as the other screens: validate, skip while busy, then save with the loading
        /// overlay shown.
        /// </summary>
        public override async Task ExecuteSaveChangesCommand()
        {
            if (Validate())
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
        }

        /// <summary>
        /// Writes all account items back in display order, then reloads them from the service.
        /// </summary>
        async Task UpdateData()
        {
            try
            {
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _communicationService.CommunicationWrapper.MonitoringAccounts = items;
                await _communicationService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception x)
            {
                Mvx.Trace(x.Message);
            }
        }

        #endregion
    }
    #endregion

    #region CommunicationPeriodicTest
    /// <summary>
    /// Periodic-test settings screen. Check items become toggles, and on one specific firmware the
    /// delay-time toggle is hidden. On save, that hidden item is put back in place so the stored
    /// list keeps its full length.
    /// </summary>
    public class CommunicationPeriodicTestViewModel : BaseCellViewModel
    {
        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        public CommunicationPeriodicTestViewModel(ICommunicationService communicationService
                                                    , ICentralService centralService
                                                    , IOnlineService onlineService)
        {
            _centralService = centralService;
            _communicationService = communicationService;
            _onlineService = onlineService;

            Title = "Teste periódico"; ShowBottomBar = true;
        }

        /// <summary>
        /// The firmware list must be read before ReloadData, because LoadCellVMs and UpdateData
        /// both read firmware[0].
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;
            
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            // useful data
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            await ReloadData();
        }

        #region Methods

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
                catch (Exception x)
                {
                    Mvx.Error(x.Message);
                }
            }
        }
        /// <summary>
        /// Checks the first cell with IsValidOneByte and, when there are more than two cells, the
        /// third with IsValidHour. Each failure adds one line to a single error dialog.
        /// </summary>
        bool Validate()
        {
            bool isValid = false;
            StringBuilder sb = new StringBuilder();

            if (!ValidationHelpers.IsValidOneByte(cells[0].ItemValue)) sb.AppendLine("O intervalo de tempo deve ser no máximo 255!");

            if (cells.Count > 2)
                if (!ValidationHelpers.IsValidHour(cells[2].ItemValue)) sb.AppendLine("A hora informada não é válida, deve seguir o seguinte exemplo: 10:25!");

            if (sb.Length > 0)
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            else
                isValid = true;

            return isValid;
        }

        List<CellViewModel> cells;
        /// <summary>
        /// The firmware list from the online service; only its first entry's Value is used, to
        /// choose which items are shown and saved.
        /// </summary>
        List<Amt2k.Protocol.Models.Item> firmware;

        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            List<Item> items = await LoadData();
            foreach (var item in items)
            {
                if (item.TargetType == ItemType.TypeCheck)
                {
                    // Adds the check item unless firmware[0] matches the one specific firmware
                    // name and the item key is COMM_MON_TEST_DELAY_TIME. On any other firmware,
                    // every check item is shown.
                    if (firmware[0].Value != "AMT 1016 NET" || (firmware[0].Value == "AMT 1016 NET" && item.Key != ItemKeys.COMM_MON_TEST_DELAY_TIME))
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name,

                            ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                            {
                                cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                            })
                        });
                }
                else
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name
                    });
            }

            return cells.ToObservableCollection();
        }

        async Task<List<Item>> LoadData()
        {
            await _communicationService.ReadAsync();

            return _communicationService.CommunicationWrapper.PeriodicalTest;
        }

        async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region BottomBarCommands

        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            if (Validate())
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
        }

        async Task UpdateData()
        {
            try
            {
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // On the firmware where the delay-time item is hidden, the displayed list is one
                // item short of what the service stores.
                if (firmware[0].Value == "AMT 1016 NET")
                {
                    List<Amt2k.Protocol.Models.Item>  storedItems = await LoadData();
                    // Reads the stored list again and, if it is longer, puts the stored item back
                    // at index 3. This relies on the hidden item sitting at position 3; for
                    // example, with 5 stored and 4 displayed items, the list sent back has 5
                    // entries again.
                    if (storedItems.Count > items.Count) items.Insert(3, storedItems[3]);
                }

                _communicationService.CommunicationWrapper.PeriodicalTest = items;
                await _communicationService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception x)
            {
                Mvx.Trace(x.Message);
            }
        }

        #endregion
    }
    #endregion

    #region CommunicationProtocol1
    /// <summary>
    /// Monitoring-protocol screen: one stored protocol item is shown as a group of radio cells, one
    /// for each protocol option, and the selected option's id is written back as the item's value.
    /// </summary>
    public class CommunicationProtocol1ViewModel : BaseCellViewModel
    {
        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        public CommunicationProtocol1ViewModel(ICommunicationService communicationService
                                                , ICentralService centralService
                                                , IOnlineService onlineService)
        {
            _centralService = centralService;
            _communicationService = communicationService;
            _onlineService = onlineService;

            Title = "Protocolo monitoramento #1"; ShowBottomBar = true;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            // useful data
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            await ReloadData();
        }

        #region Methods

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
                catch (Exception x)
                {
                    Mvx.Error(x.Message);
                }
            }
        }

        /// <summary>
        /// Only firmware[0].Value is read, to pick which option list to offer; Init loads it before
        /// the first ReloadData.
        /// </summary>
        List<Amt2k.Protocol.Models.Item> firmware;

        /// <summary>
        /// Builds one radio cell for each option. The cell whose option Id equals the stored item's
        /// Value starts as "true", and all others start as "false".
        /// </summary>
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();

            Item item = await LoadData();
            List<Amt2k.Protocol.Models.RadioOption> items = new List<Amt2k.Protocol.Models.RadioOption>();

            // One firmware name gets its own option list. Two other names share a second list, and
            // every other firmware gets the default list.
            if (firmware[0].Value == "AMT 8000")
                items = Amt2k.Protocol.Models.RadioOption.CommunicationProtocolAmt8000;
            else
                items = (firmware[0].Value != "AMT 1016 NET" && firmware[0].Value != "AMT 2016 E3G") ? Amt2k.Protocol.Models.RadioOption.CommunicationProtocol : Amt2k.Protocol.Models.RadioOption.CommunicationProtocol1016;

            foreach (var rb in items)
            {
                // Each synthetic item keeps the stored item's Key and carries the option Id, which
                // UpdateData later copies into Value.
                Amt2k.Protocol.Models.Item itemRB = new Amt2k.Protocol.Models.Item()
                {
                    Id = rb.Id,
                    Key = item.Key,
                    Value = rb.Id == item.Value ? "true" : "false",
                    TargetType = Protocol.Models.ItemType.TypeRadioButton,
                };

                cells.Add(new CellViewModel(itemRB)
                {
                    CellDisplayText = rb.Name,

                    ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                    {
                        // Clears all radio cells first, so if this cell counts as a radio button
                        // it is now "false" and the toggle leaves it "true". A tap therefore
                        // selects this option instead of turning it off. The lambda uses the local
                        // cells list, which holds the same group.
                        cells = CheckRadioButton(cells);
                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                });
            }

            return cells.ToObservableCollection();
        }

        async Task<Item> LoadData()
        {
            await _communicationService.ReadAsync();

            return _communicationService.CommunicationWrapper.MonitoringProtocol1;
        }

        async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region BottomBarCommands

        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Unlike the other screens, there is no Validate step; the radio group always holds option
        /// ids taken from a fixed list.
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

        /// <summary>
        /// Saves the first selected radio cell. If no cell is "true", Find returns null, the
        /// wrapper property is set to null, the next line throws, and the catch only traces the
        /// message.
        /// </summary>
        async Task UpdateData()
        {
            try
            {
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _communicationService.CommunicationWrapper.MonitoringProtocol1 = items.Find(x => x.Value == "true");
                // Replaces the "true" flag with the option Id, so the saved item's Value holds the
                // chosen protocol in the same form LoadCellVMs compares against on reload.
                _communicationService.CommunicationWrapper.MonitoringProtocol1.Value = _communicationService.CommunicationWrapper.MonitoringProtocol1.Id;
                await _communicationService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception x)
            {
                Mvx.Trace(x.Message);
            }
        }

        #endregion
    }
    #endregion
}
