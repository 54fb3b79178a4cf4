/*
 * Runs the firmware update screen for two alarm panel models, "ANM 24 NET" and "AMT 8000": it
 * checks for a newer version and then runs the update for that model. Init, Refresh and ReloadData
 * fill CellsVMs from LoadData, which reads the panel model and current version through the online
 * service and the newest version through the remote update service. ExecuteSaveChangesCommand
 * validates, asks for confirmation and calls UpdateData. UpdateData either splits a downloaded
 * image into fragments and sends them one by one (ANM 24 NET) or asks the panel to download and
 * apply its own firmware (AMT 8000). Bootloader mode, a null OnlineWrapper and IsBusy decide which
 * of these steps run.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System.Threading.Tasks;
using System.Collections.Generic;
using Amt2k.Core.Models;
using Amt2k.Protocol.Models;
using System.Globalization;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    /// <summary>
    /// Screen state comes from inherited members such as CellsVMs, IsBusy and the periodic refresh
    /// commands. This class adds the version check and the update sequences, and keeps the
    /// downloaded image in fragmentsFile between the download and the split.
    /// </summary>
    public class UpdateFirmwareViewModel : BaseCellViewModel
    {

        private readonly IOnlineService _onlineService;
        private readonly ICentralService _centralService;
        private readonly IRemoteUpdateService _remoteUpdateService;
        private ICommand _logoutCommand;
        /// <summary>
        /// Raw ANM 24 NET firmware image, set by GetFragmentAnm24Net in UpdateData and cut there
        /// into pieces of at most maxFragmentSize bytes. Null means the download returned nothing,
        /// and the update ends with an error dialog.
        /// </summary>
        public byte[] fragmentsFile;

        /// <summary>
        /// Status codes from StatusDownloadFirmwareAmt8000 that end AMT 8000 download polling as
        /// errors; UpdateData gives each one its own message. Any other status at or above 20,
        /// apart from 20 and 60, matches none of them.
        /// </summary>
        private const int ERRO_FIMRWARE_CORROMPIDO_AMT8000 = 56;
        private const int ERRO_FALHA_DOWNLOAD_FIRMWARE_AMT8000 = 57;
        private const int ERRO_ERRO_SEM_CONEXAO_AMT8000 = 59;
        private const int ERRO_OPERACAO_CANCELADA_AMT8000 = 61;

        /// <summary>
        /// Largest number of bytes sent in one SendFragmentAnm24Net call; only the last fragment
        /// can be shorter.
        /// </summary>
        private readonly int maxFragmentSize = 240;



        /// <summary>
        /// Sets the title and bottom bar flags and keeps the three injected services; no panel I/O
        /// happens until Init.
        /// </summary>
        public UpdateFirmwareViewModel(IOnlineService onlineService, IRemoteUpdateService remoteUpdateService, ICentralService centralService)
        {
            Title = "Verificar atualização";
            ShowBottomBar = false;
            ShowBottomBarUpdateFirmware = true;
            _onlineService = onlineService;
            _centralService = centralService;
            _remoteUpdateService = remoteUpdateService;


        }



        /// <summary>
        /// Because it is async void, control returns to the caller at the first await. In normal
        /// mode it starts the periodic task, loads the cells and then starts periodic refresh. In
        /// bootloader mode it skips both periodic commands, loads data only when an OnlineWrapper
        /// exists, and then calls ExecuteSaveChangesCommand directly, so the update starts without
        /// the user pressing save.
        /// </summary>
        public async void Init()
        {
            if (_centralService.CentralModel.modeBootloader==false)
            {
                this.StartPeriodicTaskCommand.Execute(null);
                await ReloadData();
                this.StartPeriodicRefreshCommand.Execute(null);
            }
            else
            {
                if (_onlineService.OnlineWrapper!=null)
                {
                    await ReloadData();
                    await Task.Delay(2000);
                    
                }
                // In bootloader mode with no OnlineWrapper, this reaches the branch of
                // ExecuteSaveChangesCommand that skips validation and confirmation.
                await ExecuteSaveChangesCommand();
                
            }
            
        }



        /// <summary>
        /// Does nothing in bootloader mode. Otherwise it queues RefreshAsync on the main thread and
        /// clears IsBusy right after queueing, so IsBusy does not span the refresh itself. The try
        /// block covers only resolving the dispatcher and posting the action.
        /// </summary>
        public override async Task Refresh()
        {
            if (!_centralService.getModoBootloader())
            {
                try
                {
                    IsBusy = true;
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Firmware Update background Task");
                        }
                    });

                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                    IsBusy = false;
                }
            }

        }

        /// <summary>
        /// Returns false and shows a 5-second error when the update should not start. The choice
        /// rests on the text of the first cell built by LoadCellVMs. ANM 24 NET also needs a Local
        /// connection, while AMT 8000 rejects only Edge. Any other model string is valid. Example:
        /// AMT 8000 over Edge with "2.1.5" available gives the Local-or-Cloud message and false.
        /// </summary>
        private bool Validate(string modeloCentral)
        {
            var valid = false;
            var cellsVM = this.CellsVMs;
            var errorMessage = new System.Text.StringBuilder(string.Empty);

            if (modeloCentral == "ANM 24 NET")
            {
                // The compared text must match the cell text written by LoadCellVMs exactly, which
                // has no trailing "!". Indexing [0] is safe here because LoadCellVMs adds one cell
                // for both recognised models.
                if (cellsVM[0].CellDisplayText.Equals("A central já está atualizada com a última versão"))
                {
                    errorMessage.AppendLine("A central já está atualizada com a última versão!");
                }
                else if (_centralService.CentralModel.ConnectionMode!=ConnectionMode.Local)
                {
                    errorMessage.AppendLine("Conecte na central de alarme pelo IP local para realizar a atualização!");
                }
            }
            else if (modeloCentral == "AMT 8000")
            {
                if (cellsVM[0].CellDisplayText.Equals("A central já está atualizada com a última versão"))
                {
                    errorMessage.AppendLine("A central já está atualizada com a última versão!");
                }
                else if (_centralService.CentralModel.ConnectionMode == ConnectionMode.Edge)
                {
                    errorMessage.AppendLine("Conecte na central de alarme pelo IP local ou Cloud para realizar a atualização!");
                }
            }
            
            if (errorMessage.Length > 0)
            { 

                UserDialogs.Instance.ShowError(errorMessage.ToString(),5000);

            }
            else
            {
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// Builds at most one cell. For ANM 24 NET the versions are compared as floats, and the
        /// selectable version cell appears only over a Local connection; other modes get a gap cell
        /// telling the user to connect locally. For AMT 8000 the cell only reports the version
        /// text. Any other model returns an empty collection.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var data = await this.LoadData();

            var newVersion = data.Find(x => x.Key == ItemKeys.LastVersion);
            var currentVersion = data.Find(x => x.Key == ItemKeys.GuikeVersion);
            var model = data.Find(x => x.Key == ItemKeys.ManufactorModel);

            if (model.Value == "ANM 24 NET")
            {
                // Parsing with the invariant culture reads "1.5" as 1.5 whatever the device locale
                // is, so "1.5" against "1.4" means an update is available. A version that is not a
                // single decimal number, such as "2.1.5", makes float.Parse throw.
                float currentGuikeVersion = float.Parse(currentVersion.Value, CultureInfo.InvariantCulture.NumberFormat);
                if (float.Parse(newVersion.Value, CultureInfo.InvariantCulture.NumberFormat) > currentGuikeVersion)
                {
                    if (_centralService.CentralModel.ConnectionMode == ConnectionMode.Local)
                    {
                        cells.Add(new CellViewModel(newVersion, null) { CellDisplayText = newVersion.Name, ItemValue = newVersion.Value });
                    }
                    else
                    {
                        cells.Add(new CellViewModel(null, null) { CellDisplayText = "A versão " + newVersion.Value + " está disponível. Conecte na central de alarme pelo IP local para realizar a atualização.", CellIsGap = true });
                    }
                }
                else
                {
                    cells.Add(new CellViewModel(null, null) { CellDisplayText = "A central já está atualizada com a última versão", CellIsGap = true });
                }
            }
            else if(model.Value == "AMT 8000")
            {
                // A LastVersion of "0.0.0" is read as no update available; UpdateData uses the
                // same test to confirm an AMT 8000 update succeeded.
                if (newVersion.Value == "0.0.0")
                {
                    cells.Add(new CellViewModel(null, null) { CellDisplayText = "A central já está atualizada com a última versão", CellIsGap = true });
                }
                else
                {
                    cells.Add(new CellViewModel(null, null) { CellDisplayText = "A versão " + newVersion.Value + " está disponível.", CellIsGap = true });
                }
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Returns three entries in the order model, newest version, current version. Each Find
        /// result is added even when it is null, so the count is three whenever no call throws. The
        /// firmware is read once, and the source of the newest version then depends on the model.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            var items = new List<Item>();
            var firmware = await _onlineService.ReadFirmware();
            items.Add(firmware.FirmwareList.Find(x => x.Key == ItemKeys.ManufactorModel));

            if (firmware.FirmwareList.Find(x => x.Key == ItemKeys.ManufactorModel).Value == "AMT 8000") {
                var newFirmware = await _remoteUpdateService.VerifyFirmwareUpdate();
                // Joins the first three elements of the VerifyFirmwareUpdate result with dots,
                // e.g. {2, 1, 5} gives "2.1.5"; that string is later compared with "0.0.0".
                var version = newFirmware[0]+"."+newFirmware[1]+"."+ newFirmware[2];
                items.Add(new Item(ItemKeys.LastVersion,version, Amt2k.Protocol.Models.ItemType.None));

            }
            else {
                // ReadAsync fills Wrapper.LastVersion, so it has to finish before that property is
                // read on the next line.
                await _remoteUpdateService.ReadAsync();
                items.Add(_remoteUpdateService.Wrapper.LastVersion);
            }
           
            items.Add(firmware.FirmwareList.Find(x => x.Key == ItemKeys.GuikeVersion));

            return items;
        }

        /// <summary>
        /// Hides any earlier loading dialog before showing a new one, rebuilds CellsVMs through
        /// LoadCellVMs, and ends with a 2-second success toast.
        /// </summary>
        private async Task ReloadData()
        {
            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.ShowLoading("Verificando atualização...");
            this.CellsVMs = await LoadCellVMs();
            UserDialogs.Instance.ShowSuccess("Verificação Concluída!", 2000);
        }

        /// <summary>
        /// Reloads panel data before the base reset runs.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();

        }

        /// <summary>
        /// Two paths. In bootloader mode with no OnlineWrapper it goes straight to UpdateData, with
        /// no validation or confirmation. Otherwise it reads the data again, validates against the
        /// model and asks for confirmation, and only a "Sim" answer starts UpdateData. On both
        /// paths an IsBusy check keeps a second update from starting while one is running.
        /// </summary>
        public override async Task ExecuteSaveChangesCommand()
        {
            if (_centralService.getModoBootloader() == true && _onlineService.OnlineWrapper == null) {
                if (!IsBusy)
                {
                    this.IsBusy = true;
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowLoading("Preparando atualização...");
                    await UpdateData();
                    this.IsBusy = false;

                }
            }
            else {
                // Reads the data again rather than using CellsVMs, so the model passed to Validate
                // is the one the panel reports at the moment of saving.
                var newVersionList = await LoadData();
                var model = newVersionList.Find(x => x.Key == ItemKeys.ManufactorModel);
                if (Validate(model.Value))
                {
                    if (!IsBusy)
                    {
                        this.IsBusy = true;
                        var answer1 = await UserDialogs.Instance.ConfirmAsync("Depois de iniciada, a atualização não pode ser cancelada, tem certeza que deseja iniciar a atualização?", "Atenção", "Sim", "Não");
                        if (answer1)
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.ShowLoading("Preparando atualização...");
                            await UpdateData();
                        }
                        // IsBusy is cleared after UpdateData finishes or after the user declines;
                        // declining changes nothing else.
                        this.IsBusy = false;
                    }
                }
            }
        }



        /// <summary>
        /// With no OnlineWrapper, the model is taken as ANM 24 NET without reading the panel;
        /// otherwise it comes from LoadData. ANM 24 NET: download the image, start the bootloader,
        /// reconnect, send the fragments and confirm the new version. AMT 8000: start the panel's
        /// own download, poll its status, apply it, reconnect and confirm.
        /// </summary>
        private async Task UpdateData()
        {
            Item model = null;
            List<Item> data = null; 
            if (_onlineService.OnlineWrapper == null)
            {
                model = new Item(ItemKeys.ManufactorModel, "ANM 24 NET", Amt2k.Protocol.Models.ItemType.None);
            }
            else
            {
                data = await this.LoadData();
                model = data.Find(x => x.Key == ItemKeys.ManufactorModel);
            }

            // Clears the central service error list before any update step runs.
            _centralService.Errors().Clear();

            
            if (model.Value == "ANM 24 NET")
            {
                // The image is fetched before the panel is touched, and periodic refresh is
                // cancelled so it does not run during the bootloader session.
                fragmentsFile = await _remoteUpdateService.GetFragmentAnm24Net();
                CancelPeriodicRefreshCommand.Execute(null);

                if (fragmentsFile != null)
                {
                    bool answer;
                    // Without an OnlineWrapper the alternative bootloader start is used. Either
                    // call returns whether the panel entered the bootloader.
                    if (_onlineService.OnlineWrapper == null)
                    {
                         answer = await _remoteUpdateService.StartBootloaderAnm24NetAlternativo();
                    }
                    else
                    {
                        answer = await _remoteUpdateService.StartBootloaderAnm24Net();
                    }
                    // On failure it disconnects through the call that matches the session type and
                    // lists checks for the user. Both buttons lead to login and close this screen;
                    // OK waits 1 s first.
                    if (!answer)
                    {
                        CancelPeriodicRefreshCommand.Execute(null);
                        if (_onlineService.OnlineWrapper != null)
                        {
                            await _centralService.DisconnectAsync();
                        }
                        else
                        {
                            await _centralService.DisconnectUpdateAnm24Net(false);
                        }

                        UserDialogs.Instance.HideLoading();
                        var answerRetry1 = await UserDialogs.Instance.ConfirmAsync("Ocorreu um problema durante a atualização. \n Verifique se o modelo da central é ANM 24 NET. \n Verifique se a central está ligada na rede AC. \n Verifique se a central está conectada na rede ethernet. \n\t Por favor, tente novamente.", "Atenção", "OK", "Sair");
                        if (answerRetry1)
                        {
                            await Task.Delay(1000);
                            ShowViewModel<LoginViewModel>();
                            Close(this);
                                
                        }
                        else
                        {
                            ShowViewModel<LoginViewModel>();
                            Close(this);
                        }


                    }
                    else
                    {

                        // Order matters: disconnect with true, wait 30 s, reconnect, and only then
                        // send the fragments.
                        await _centralService.DisconnectUpdateAnm24Net(true);
                        await Task.Delay(30000);
                        await _centralService.ConnectUpdateAnm24Net();

                        UserDialogs.Instance.HideLoading();
                        var progress = UserDialogs.Instance.Progress("Atualizando...");
                        var fragments = new List<byte[]>();
                        // Rounds the division up. Example: 1000 bytes gives 1000 / 240 = 4, and 4
                        // * 240 = 960 < 1000, so count becomes 5. An empty image gives 0
                        // fragments, the send loop is skipped and answer stays true.
                        var count = fragmentsFile.Length / maxFragmentSize;
                        if (count * maxFragmentSize < fragmentsFile.Length)
                        {
                            count++;
                        }

                        int cont = 0;
                        for (int i = 0; i < count; i++)
                        {
                            // Every fragment except the last has 240 bytes, and the last takes the
                            // rest: with 1000 bytes that is 1000 - 4 * 240 = 40. cont is the read
                            // offset into fragmentsFile.
                            int length = (i < count - 1) ? maxFragmentSize : fragmentsFile.Length - ((count - 1) * maxFragmentSize);
                            var fragment = new byte[length];
                            Array.Copy(fragmentsFile, cont, fragment, 0, length);
                            cont = cont + length;
                            fragments.Add(fragment);
                        }

                        // The fragments are stored on the shared Wrapper because
                        // SendFragmentAnm24Net takes the wrapper together with the fragment index.
                        _remoteUpdateService.Wrapper.Fragments = fragments;

                        for (int i = 0; i < _remoteUpdateService.Wrapper.Fragments.Count; i++)
                        {
                            // Fragments go strictly in index order, each one awaited. The first
                            // false ends the loop with answer false, so neither finishing branch
                            // below runs.
                            answer = await _remoteUpdateService.SendFragmentAnm24Net(i, _remoteUpdateService.Wrapper);

                            if (answer != true)
                            {
                                progress.Hide();
                                var answerRetry3 = "Ocorreu um problema durante a atualização. \n Verifique se a central está ligada na rede AC. \n Verifique se a central está conectada na rede ethernet. \nPor favor, tente novamente.";
                                UserDialogs.Instance.ShowError(answerRetry3, 5000);


                                    break;
                            }
                            else
                            {
                                // Uses i before the fragment count advances, so with 5 fragments
                                // the bar reads 80% after the last send, not 100%.
                                progress.PercentComplete = ((100 * (i)) / _remoteUpdateService.Wrapper.Fragments.Count);

                            }
                        }
                        // With an OnlineWrapper, finishing means disconnecting, waiting 30 s, and
                        // reading the live feed up to twice before checking the version read back.
                        if (answer && _onlineService.OnlineWrapper != null)
                        {
                            UserDialogs.Instance.ShowLoading("Finalizando atualização...");
                            await _centralService.DisconnectUpdateAnm24Net(false);
                            
                            await Task.Delay(30000);

                            answer = await _onlineService.ReadLiveFeedAsync();
                            if (!answer)
                            {
                                answer = await _onlineService.ReadLiveFeedAsync();
                            }

                            if (answer)
                            {
                                data = await LoadData();
                                if (data.Count == 3)
                                {
                                    var newVersion = data.Find(x => x.Key == ItemKeys.LastVersion);
                                    // Success means the newest version now equals the current
                                    // version as floats, e.g. "1.5" and "1.5" both parse to 1.5.
                                    float newGuikeVersion = float.Parse(data.Find(x => x.Key == ItemKeys.GuikeVersion).Value, CultureInfo.InvariantCulture.NumberFormat);

                                    if (float.Parse(newVersion.Value, CultureInfo.InvariantCulture.NumberFormat) == newGuikeVersion)
                                    {
                                        // In bootloader mode the user is sent to login and this
                                        // screen closes; otherwise a toast is shown and the screen
                                        // stays.
                                        if (_centralService.getModoBootloader())
                                        {
                                            UserDialogs.Instance.HideLoading();
                                            var answerRetry10 = await UserDialogs.Instance.ConfirmAsync("Central atualizada com sucesso!", "Sucesso!", "OK", "Sair");
                                            if (answerRetry10)
                                            {
                                                ShowViewModel<LoginViewModel>();
                                                Close(this);

                                            }
                                            else
                                            {
                                                ShowViewModel<LoginViewModel>();
                                                Close(this);
                                            }
                                        }
                                        else
                                        {
                                            UserDialogs.Instance.HideLoading();
                                            UserDialogs.Instance.ShowSuccess("Central atualizada com sucesso!", 2000);
                                        }


                                    }
                                }
                                else
                                {

                                    var answerRetry7 = "Ocorreu um problema durante a atualização. Por favor, tente novamente.";
                                    UserDialogs.Instance.ShowError(answerRetry7, 5000);

                                }
                            }
                            else
                            {
                                var answerRetry8 = "Ocorreu um problema durante a atualização. Por favor, tente novamente.";
                                UserDialogs.Instance.ShowError(answerRetry8, 5000);

                            }
                        }
                        else if (answer)
                        {
                            // Without an OnlineWrapper, success is reported without reading the
                            // version back. It disconnects, waits 30 s, cancels refresh,
                            // disconnects again and sends the user to login.
                            UserDialogs.Instance.ShowLoading("Finalizando atualização...");
                            await _centralService.DisconnectUpdateAnm24Net(false);
                            await Task.Delay(30000);
                            
                               
                            
                            CancelPeriodicRefreshCommand.Execute(null);
                            await _centralService.DisconnectUpdateAnm24Net(false);
                            UserDialogs.Instance.HideLoading();
                            var answerRetry10 = await UserDialogs.Instance.ConfirmAsync("Central atualizada com sucesso!", "Sucesso!", "OK", "Sair");
                            if (answerRetry10)
                            {
                                ShowViewModel<LoginViewModel>();
                                Close(this);

                            }
                            else
                            {
                                ShowViewModel<LoginViewModel>();
                                Close(this);
                            }


                        }
                    }
                }
                else
                {
                    // The image download returned null. Both buttons lead to login, but unlike the
                    // other exits this screen is not closed.
                    UserDialogs.Instance.HideLoading();
                    var answerRetry9 = await UserDialogs.Instance.ConfirmAsync("Não foi possível baixar atualização. \nFavor, verifique sua conexão e configuração de rede!", "Atenção!", "OK", "Sair");
                    if (answerRetry9)
                    {
                        UserDialogs.Instance.HideLoading();
                        ShowViewModel<LoginViewModel>();

                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        ShowViewModel<LoginViewModel>();
                    }
                }
                
                // Runs after every ANM 24 NET path above, including those that already went to
                // login: with an OnlineWrapper, periodic refresh restarts and the data is
                // reloaded.
                if (_onlineService.OnlineWrapper != null)
                { 

                    this.StartPeriodicRefreshCommand.Execute(null);
                    await ReloadData();
                
                }

            }
            else if(model.Value == "AMT 8000")
            {
                // The panel downloads the firmware itself; the app starts the download, polls its
                // status and then asks the panel to apply it.
                var wipeDownloadFirmware = await _remoteUpdateService.StartDownloadFirmwareAmt8000();
                if(wipeDownloadFirmware){
                    var progressDownload = UserDialogs.Instance.Progress("Baixando Atualização...");

                    // The loop runs while status is below 20 and polls every 6 s with no other
                    // exit, so 20, 60 or any error code at or above 20 ends it. A status of 0 is
                    // raised to 1, so the bar shows at least 5%.
                    int status = 0;
                    while (status < 20)
                    {
                        status = await _remoteUpdateService.StatusDownloadFirmwareAmt8000();

                        if (status == 0)
                            status = 1;

                        // The expression reduces to status * 5, e.g. a status of 12 shows 60% and
                        // 20 shows 100%.
                        progressDownload.PercentComplete = (100 * (status * 5)) / 100;

                        await Task.Delay(6000);
                    }

                    progressDownload.PercentComplete = (100 * (status * 5)) / 100;

                    // Both 20 and 60 count as a finished download; any other final status goes to
                    // the error switch.
                    if (status == 20 || status == 60){
                        wipeDownloadFirmware = await _remoteUpdateService.StartUpdateFirmwareAmt8000();
                        if (wipeDownloadFirmware)
                        {
                            var delayTimer = 0;
                            progressDownload.Hide();
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.ShowLoading("Atualizando central...");
                            // The model is read before disconnecting and reused afterwards to
                            // choose and make the reconnection.
                            CentralModel central = _centralService.CentralModel;
                            // Disconnects through the same DisconnectUpdateAnm24Net(false) call as
                            // the ANM path. It then waits 60 s on a Local connection and 80 s
                            // otherwise before reconnecting by that mode.
                            await _centralService.DisconnectUpdateAnm24Net(false);

                            if (central.ConnectionMode == ConnectionMode.Local)
                            {
                                delayTimer = (int)(1000 * 60.0);
                            }
                            else
                            {
                                delayTimer = (int)(1000 * 80.0);
                            }
                            await Task.Delay(delayTimer);
                            
                            if (central.ConnectionMode == ConnectionMode.Local)
                            {
                                await _centralService.ConnectAsyncLocalUpdateFirmware(central);
                            }
                            else
                            {
                                await _centralService.ConnectAsyncCloudAmt8000updated(central);
                            }

                            // The live feed is read up to twice. Success then requires LastVersion
                            // to be "0.0.0", meaning the panel reports no newer version.
                            wipeDownloadFirmware = await _onlineService.ReadLiveFeedAsync();
                            if (!wipeDownloadFirmware)
                            {
                                wipeDownloadFirmware = await _onlineService.ReadLiveFeedAsync();
                            }

                            if (wipeDownloadFirmware)
                            {
                                var data2 = await LoadData();
                                if (data2.Count == 3)
                                {
                                    var newVersion = data2.Find(x => x.Key == ItemKeys.LastVersion);

                                    if (newVersion.Value == "0.0.0")
                                    {
                                        UserDialogs.Instance.HideLoading();
                                        UserDialogs.Instance.ShowSuccess("Central atualizada com sucesso!", 2000);

                                    }
                                    else
                                    {
                                        UserDialogs.Instance.HideLoading();
                                        var answerRetry7 = "Ocorreu um problema durante a atualização. Por favor tente novamente.";
                                        UserDialogs.Instance.ShowError(answerRetry7, 5000);
                                    }

                                }
                                else
                                {
                                    var answerRetry7 = "Ocorreu um problema durante a atualização. Por favor, tente novamente.";
                                    UserDialogs.Instance.HideLoading();
                                    UserDialogs.Instance.ShowError(answerRetry7, 5000);
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                var answerRetry10 = "Erro conexão.";
                                UserDialogs.Instance.ShowError(answerRetry10, 5000);
                            }
                        }
                        else
                        {
                            progressDownload.Hide();
                            var answerRetry10 = "Não foi possível iniciar atualização. Por favor, tente novamente.";
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.ShowError(answerRetry10, 5000);
                        }
                    }
                    else
                    {
                        // Status values outside the four constants hide the dialogs and show no
                        // message.
                        var message = "";
                        progressDownload.Hide();
                        UserDialogs.Instance.HideLoading();
                        switch (status)
                        {
                            case ERRO_FIMRWARE_CORROMPIDO_AMT8000:
                                {
                                    message = "O firmware baixado está corrompido";
                                    UserDialogs.Instance.ShowError(message, 5000);
                                }
                                break;
                            case ERRO_FALHA_DOWNLOAD_FIRMWARE_AMT8000:
                                {
                                    message = "Ocoreu falha no dowload do firmware";
                                    UserDialogs.Instance.ShowError(message, 5000);
                                }
                                break;
                            case ERRO_ERRO_SEM_CONEXAO_AMT8000:
                                {
                                    message = "Central sem conexão com a internet.";
                                    UserDialogs.Instance.ShowError(message, 5000);
                                }
                                break;
                            case ERRO_OPERACAO_CANCELADA_AMT8000:
                                {
                                    message = "Operação de download do firmware foi cancelada!";
                                    UserDialogs.Instance.ShowError(message, 5000);
                                }
                                break;
                        }
                    }



                }
                else
                {
                    // StartDownloadFirmwareAmt8000 returned false, so no polling takes place and
                    // an error is shown.
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowError("Não foi possível iniciar atualização. Por favor, tente novamente.", 5000);
                }
            }
        }
        

    
    }
}
