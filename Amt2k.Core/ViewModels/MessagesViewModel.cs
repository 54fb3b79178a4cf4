/*
 * Builds the top-level messages menu. Init pauses the periodic work and has the messages service
 * fetch message data while a loading dialog is shown. It then restarts the periodic work, reads
 * the firmware list from the online service and builds the menu cells. Each cell carries a command
 * that opens one of the message editing screens, and which screens are offered depends on the
 * first firmware entry. Refresh uses the same main-thread refresh-or-reconnect steps as the
 * editing screens.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class MessagesViewModel : BaseCellViewModel
    {
        readonly ICentralService _centralService;
        readonly IMessagesService _messagesService;
        /// <summary>
        /// Set in Init from the online service. LoadCellVMs reads its first entry, so it must be
        /// filled before the menu is built.
        /// </summary>
        List<Item> firmware;
        readonly IOnlineService _onlineService;
            
        public MessagesViewModel(ICentralService centralService, IMessagesService messagesService, IOnlineService onlineService)
        {
            _centralService = centralService;
            _messagesService = messagesService;
            _onlineService = onlineService;
            Title = "Mensagens";
        }

        /// <summary>
        /// Because this is async void, callers can't await it. Its steps run in a fixed order:
        /// download, restart the periodic work, read the firmware, build the menu.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;

            // The periodic task and refresh are cancelled for the whole SaveAsync call and
            // restarted only after it completes.
            CancelPeriodicTaskCommand.Execute(null);
            CancelPeriodicRefreshCommand.Execute(null);

            UserDialogs.Instance.ShowLoading("Baixando mensagens");
            await _messagesService.SaveAsync();
            UserDialogs.Instance.HideLoading();

            // This success message is shown whenever SaveAsync completes without throwing.
            UserDialogs.Instance.ShowSuccess("Download realizado com sucesso", 3000);

            StartPeriodicRefreshCommand.Execute(null);
            StartPeriodicTaskCommand.Execute(null);
            // The firmware is read after the download and before LoadCellVMs, because LoadCellVMs
            // indexes firmware[0].
            var firmwareData = await _onlineService.ReadFirmware();
            this.firmware = firmwareData.FirmwareList;

            CellsVMs = await LoadCellVMs();


        }

        public override async Task Refresh()
        {
            // IsBusy skips a refresh while an earlier one is still running.
            if (!this.IsBusy)
            {
                try
                {
                    this.IsBusy = true;
                    // The queued lambda is not awaited, so IsBusy is cleared inside it once
                    // RefreshAsync or ConnectAsync has finished.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await this._centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // After a failed refresh, the reconnect dialog stays up unless
                            // ConnectAsync returns true.
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");
                            var result = await this._centralService.ConnectAsync();
                            if (result)
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        this.IsBusy = false;
                        return;
                    });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }

        async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            // A null wrapper means the service holds no message data. An error is shown and an
            // empty menu is returned before the firmware is looked up.
            if (_messagesService.Wrapper == null)
            {
                UserDialogs.Instance.ShowError("Ocorreu um problema durante o download.", 3000);
                return ObservableCollection.ToObservableCollection<CellViewModel>(new List<CellViewModel>());
            }
            var cells = new List<CellViewModel>();
            // This entry and the next two are added for every firmware. Each command navigates
            // with ShowViewModel when its cell is chosen.
            cells.Add(new CellViewModel() { 
                CellDisplayText = "Geral",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<MessagesGeneralViewModel>()) 
            });

            cells.Add(new CellViewModel() { 
                CellDisplayText = "Nomes das zonas",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<MessagesZonesNameViewModel>())
            });

            cells.Add(new CellViewModel() { 
                CellDisplayText = "Nomes dos usuários",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<MessagesUsersNameViewModel>()) 
            });

            // The first firmware entry decides which entries are added. Any value other than "AMT
            // 8000" or "ANM 24 NET" adds device names, wireless panic and wireless fire messages.
            // "AMT 8000" adds partition, keypad, siren and PGM names. "ANM 24 NET" matches neither
            // branch, so the menu keeps only the three common entries.
            if (firmware[0].Value != "AMT 8000" && firmware[0].Value != "ANM 24 NET")
            {
                cells.Add(new CellViewModel()
                { 
                    CellDisplayText = "Nomes dos dispositivos de barramento",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MessagesDevicesNameViewModel>()) 
                });
                cells.Add(new CellViewModel()
                { 
                    CellDisplayText = "Mensagens de pânico sem fio",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MessagesPanicMessagesViewModel>()) 
                });
                cells.Add(new CellViewModel()
                { 
                    CellDisplayText = "Mensagens de incêndio sem fio",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MessagesFireMessagesViewModel>()) 
                });
            }                 
            else if (firmware[0].Value == "AMT 8000")
            {              
                cells.Add(new CellViewModel() { 
                    CellDisplayText = "Nomes das partições",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MessagesPartitionNamesViewModel>()) 
                });
                cells.Add(new CellViewModel() { 
                    CellDisplayText = "Nomes dos teclados",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MessagesKeypadNamesViewModel>()) 
                });
                cells.Add(new CellViewModel() { 
                    CellDisplayText = "Nomes das sirenes",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MessagesSirenNamesViewModel>()) 
                });
                cells.Add(new CellViewModel() {
                    CellDisplayText = "Nomes das PGM's",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<MessagesPgmNamesViewModel>()) 
                });
            }
            // Cells appear in the menu in the order they were added.
            return ObservableCollection.ToObservableCollection<CellViewModel>(cells);
        }
    }
}
