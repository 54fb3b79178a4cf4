/*
 * Drives the main menu after a panel connection. Init needs online data; without it, it opens the
 * firmware update screen and closes itself. With data, it reads the panel's firmware items and
 * builds menu cells whose set depends on bootloader mode. It then compares the remote latest
 * version with the panel's firmware version and offers an update, logout or a return to login.
 * Each read of a command property creates a new command, and two of them execute
 * CancelPeriodicTaskCommand on every read. Refresh reruns the panel refresh on the main thread,
 * reconnects on failure and uses IsBusy to stop overlapping runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class MenuViewModel : BaseCellViewModel
    {
        private readonly ICentralService _centralService;
        private readonly IRemoteUpdateService _remoteUpdateService;
        private readonly IOnlineService _onlineService;
        private ICommand _gotoConfigCommand;
        private ICommand _gotoOnlineCommand;
        private ICommand _gotoEventsCommand;
        private ICommand _logoutCommand;

        /// <summary>
        /// Filled by Init from the panel's firmware read and searched for the firmware version
        /// entry; it is null until then.
        /// </summary>
        private List<Item> firmware;

        public MenuViewModel(ICentralService centralService, IRemoteUpdateService remoteUpdateService, IOnlineService onlineService)
        {
            Title = WordsAndPhrases.MenuViewTitle;
            _centralService = centralService;
            _remoteUpdateService = remoteUpdateService;
            _onlineService = onlineService;
        }

        public async Task Init()
        {

            // Without an online wrapper no panel data can be read, so the menu hands off to the
            // update screen and closes.
            if (_onlineService.OnlineWrapper == null)
            {
                ShowViewModel<UpdateFirmwareViewModel>();
                Close(this);
                return;
            }

            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            // The cells are built before the update check, so the menu is populated while the
            // update dialogs wait for an answer.
            CellsVMs = await LoadCellVMs();

            // A null result is handled by the outer else, which only acts in bootloader mode.
            var remoteUpdateData = await LoadData();
            if (remoteUpdateData != null)
            {

                // Versions are compared as invariant-culture floats, so "1.10" parses to 1.1 and
                // ranks below "1.9"; a missing version item or a non-numeric value makes this line
                // throw.
                float firmwarePanel = float.Parse(firmware.Find(x => x.Key == ItemKeys.K_FU_FIRMWARE_VERSION).Value, CultureInfo.InvariantCulture.NumberFormat);
                if (float.Parse(remoteUpdateData.LastVersion.Value, CultureInfo.InvariantCulture.NumberFormat) > firmwarePanel )
                {

                    // The prompt appears only outside bootloader mode and when ObrigatoryVersion
                    // is not "0". The else belongs to the inner confirmation, so the alert shows
                    // only when the user picks the later option.
                    if (_centralService.getModoBootloader() == false && remoteUpdateData.ObrigatoryVersion.Value != "0")
                        if (await UserDialogs.Instance.ConfirmAsync("Existe uma nova versão da central disponível", "Atenção", "Atualizar agora", "Atualizar depois"))
                            new MvxCommand(() => {
                                ShowViewModel<UpdateFirmwareViewModel>(); }).Execute();
                        else
                            UserDialogs.Instance.Alert("Para atualizar acesse o menu Online -> Firmware", "Atenção", null);
                    
                }else{

                    if (_centralService.getModoBootloader() == true)
                    {
                        // In bootloader mode with nothing newer to install, both dialog buttons
                        // lead to the same logout.
                        if( await UserDialogs.Instance.ConfirmAsync("As últimas atualizações já foram instaladas.", "Atenção", "OK", "Sair")){
                           _logoutCommand = new MvxCommand(async () => await ExecuteLogoutCommand());
                            _logoutCommand.Execute(null);
                        }else{
                            _logoutCommand = new MvxCommand(async () => await ExecuteLogoutCommand());
                            _logoutCommand.Execute(null);
                        }
                    }

                 }
            
            }else
            {

                if (_centralService.getModoBootloader() == true)
                {
                    // Both answers store the current bootloader flag on the shared CentralModel,
                    // go to login and close the menu.
                    if (await UserDialogs.Instance.ConfirmAsync("Esse recurso está disponível atualmente apenas para o modelo de central ANM 24 NET. ", "Atenção", "OK", "Sair"))
                    {
                        BaseViewModel.CentralModel.modeBootloader = _centralService.getModoBootloader();
                        ShowViewModel<LoginViewModel>();
                        Close(this);
                    }else
                    {
                        BaseViewModel.CentralModel.modeBootloader = _centralService.getModoBootloader();
                        ShowViewModel<LoginViewModel>();
                        Close(this);
                    }
                }
            }

        }

        /// <summary>
        /// Each get builds a fresh command, so the backing field holds only the most recently
        /// returned instance.
        /// </summary>
        public ICommand GotoConfigCommand
        {
            get
            {
                _gotoConfigCommand = new MvxCommand(() =>
                {
                    ShowViewModel<ConfigurationViewModel>();
                });

                return _gotoConfigCommand;
            }
        }

        public ICommand GotoOnlineCommand
        {
            get
            {
                _gotoOnlineCommand = new MvxCommand(() =>
                {
                   ShowViewModel<OnlineMainViewModel>();
                });

                return _gotoOnlineCommand;
            }
        }

        /// <summary>
        /// Reading this property executes CancelPeriodicTaskCommand right away. LoadCellVMs reads
        /// it while building the bootloader-mode cell, not when the cell is tapped.
        /// </summary>
        public ICommand GotoUpdateCommand
        {
            get
            {
                CancelPeriodicTaskCommand.Execute(null);
                _gotoOnlineCommand = new MvxCommand(() =>{
                    ShowViewModel<UpdateFirmwareViewModel>();
                });

                return _gotoOnlineCommand;
            }
        }

        public ICommand LogoutCommand
        {
            get
            {
                _logoutCommand = new MvxCommand(async () => await ExecuteLogoutCommand());
                return _logoutCommand;
            }
        }

        /// <summary>
        /// As with the update command, the cancel runs whenever LoadCellVMs reads this property to
        /// build the events cell.
        /// </summary>
        public ICommand GotoEventsCommand
        {
            get
            {
                CancelPeriodicTaskCommand.Execute(null);
                _gotoEventsCommand = new MvxCommand(()=>{
                    ShowViewModel<EventsViewModel>();
                });

                return _gotoEventsCommand;
            }

        }

        /// <summary>
        /// Stops the periodic refresh, navigates to login and closes the menu before awaiting the
        /// disconnect, so IsBusy is cleared after the menu has closed.
        /// </summary>
        private async Task ExecuteLogoutCommand()
        {
            IsBusy = true;
            CancelPeriodicRefreshCommand.Execute(null);
            ShowViewModel<LoginViewModel>();
            Close(this);
            await _centralService.DisconnectAsync();
            IsBusy = false;
        }

        /// <summary>
        /// Bootloader mode yields a single update cell; otherwise it yields three: configuration,
        /// online and events. The body contains no await, so the returned task is already complete.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            if ( _centralService.getModoBootloader() == true)
            {
                cells.Add(new CellViewModel(null, null)
                {
                    CellDisplayText = WordsAndPhrases.UpdateViewTittle,
                    CellIsDescription = true,
                    ItemCommand = GotoUpdateCommand
                });
            }
            else
            {
                cells.Add(new CellViewModel(null, null)
                {
                    CellDisplayText = "Configurar Central",
                    CellIsDescription = true,
                    ItemCommand = GotoConfigCommand
                });

            
                cells.Add(new CellViewModel(null, null)
                {
                    CellDisplayText = WordsAndPhrases.MainViewTittle,
                    CellIsDescription = true,
                    ItemCommand = GotoOnlineCommand
                });

               
                cells.Add(new CellViewModel(null, null)
                {
                    CellDisplayText = WordsAndPhrases.EventsView,
                    CellIsDescription = true,
                    ItemCommand = GotoEventsCommand
                });
                
            }
                 return cells.ToObservableCollection();
        }

        /// <summary>
        /// Returns the service's Wrapper after ReadAsync fills it; Init treats null as no update
        /// data.
        /// </summary>
        private async Task<RemoteUpdateWrapper> LoadData()
        {
            await _remoteUpdateService.ReadAsync();
            return _remoteUpdateService.Wrapper;
        }

        public override async Task Refresh()
        {
            // Nothing is refreshed before online data exists, and a run already in flight blocks a
            // new one.
            if (_onlineService.OnlineWrapper == null)
                return;

            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                // The action is an async lambda, so this method returns before the refresh
                // finishes, and the catch below sees only exceptions from scheduling it. IsBusy
                // stays true until the lambda reaches its end.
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
                        // The loading overlay is hidden only when the reconnect succeeds.
                        if (await _centralService.ConnectAsync())
                            UserDialogs.Instance.HideLoading();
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
}
