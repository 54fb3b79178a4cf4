/*
 * Offers wireless device actions for the connected panel. These are bulk download and upload of
 * the device list through the wireless devices service, plus navigation to add, remove and signal
 * level screens. Init reads the firmware list before building the cells, because the cells depend
 * on the model string in firmware[0] and the version text in firmware[1]. The download and upload
 * cells use lazily created commands that show a loading dialog around the service call, and the
 * ExecuteDownloadCommand and ExecuteUploadCommand overrides do the same work. Refresh keeps the
 * connection alive like the other menus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class WirelessDevicesViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Backing fields for the lazily created command properties below.
        /// </summary>
        private ICommand _downloadWirelessDevicesCommand;
        private ICommand _uploadWirelessDevicesCommand;
        private readonly ICentralService _centralService;
        private readonly IWirelessDevicesService _wirelessDevicesService;
        /// <summary>
        /// Filled in Init. LoadCellVMs needs at least two entries: the model string at index 0 and
        /// the version text at index 1.
        /// </summary>
        private List<Item> firmware;
        private readonly IOnlineService _onlineService;

        public WirelessDevicesViewModel(ICentralService centralService, IWirelessDevicesService wirelessDevicesService, IOnlineService onlineService)
            : base()
        {
            Title = "Dispositivos sem fio";

            _centralService = centralService;
            _wirelessDevicesService = wirelessDevicesService;
            _onlineService = onlineService;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            // Must complete before LoadCellVMs, which indexes firmware.
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Same guard as the sibling menus: IsBusy is cleared only at the end of the dispatched
        /// lambda.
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
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }

        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var vms = new List<CellViewModel>();
            // Bulk download and upload cells are offered unless the model is one of the two
            // excluded strings.
            if(firmware[0].Value!="ANM 24 NET" && firmware[0].Value!="AMT 8000")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText =  "Baixar dispositivos sem fio",
                    CellIsDownloadWireless = true,
                    ItemCommand = DownloadWirelessDevicesCommand,
                });

                vms.Add(new CellViewModel()
                {
                    CellDisplayText =  "Enviar dispositivos sem fio",
                    CellIsUploadWireless = true,
                    ItemCommand = UploadWirelessDevicesCommand,
                });

            }
            // Parsed with the invariant culture so that text such as "2.4" reads as 2.4f even when
            // the device culture uses a comma decimal. The parse runs for every model, so
            // firmware[1] must hold a number.
            var version = float.Parse(firmware[1].Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

            // && binds tighter than ||, so each of the first three model strings is paired with
            // its own minimum version, and the last two qualify at any version. Example: with the
            // second model string, "2.3" gives 2.3f >= 2.4f, which is false, so the add and remove
            // cells are left out; "2.4" adds them.
            if (firmware[0].Value == "AMT 4010 Smart" && version >= 2.1f ||
                firmware[0].Value == "AMT 1016 NET" && version >= 2.4f ||
                firmware[0].Value == "AMT 2118 EG" && version >= 1.4f ||
                firmware[0].Value == "ANM 24 NET" || firmware[0].Value=="AMT 2016 E3G")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = "Cadastrar dispositivo sem fio",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesAddViewModel>()),
                });

                vms.Add(new CellViewModel()
                {
                    CellDisplayText = "Remover dispositivo sem fio",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesDeleteViewModel>()),
                });
            }
            // The signal level screen is offered for this one model only, which also qualifies for
            // add and remove above.
            if(firmware[0].Value=="ANM 24 NET")
            {
                vms.Add(new CellViewModel()
                {
                    CellDisplayText = "Nível de sinal de dispositivo sem fio",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<WirelessDevicesSignalLevelViewModel>()),
                });
            }

            return vms.ToObservableCollection();
        }

        /// <summary>
        /// Created on first access and cached, so every read returns the same command instance.
        /// </summary>
        public ICommand DownloadWirelessDevicesCommand
        {
            get { return _downloadWirelessDevicesCommand ?? (_downloadWirelessDevicesCommand = new MvxCommand(() => ExecuteDownloadWirelessCommand())); }
        }

        public ICommand UploadWirelessDevicesCommand
        {
            get { return _uploadWirelessDevicesCommand ?? (_uploadWirelessDevicesCommand = new MvxCommand(() => ExecuteUploadWirelessCommand())); }
        }

        /// <summary>
        /// Returns only after SaveAsync completes, so the loading dialog covers the whole download.
        /// The MvxCommand lambda starts this task without awaiting it.
        /// </summary>
        async Task ExecuteDownloadWirelessCommand()
        {
            UserDialogs.Instance.ShowLoading("Baixando dispositivos");
            await _wirelessDevicesService.SaveAsync();
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Upload counterpart: UpdateAsync runs between the same show and hide of the loading
        /// dialog.
        /// </summary>
        async Task ExecuteUploadWirelessCommand()
        {
            UserDialogs.Instance.ShowLoading("Enviando dispositivos");
            await _wirelessDevicesService.UpdateAsync();
            UserDialogs.Instance.HideLoading();
        }

        void ExecuteConnectWirelessCommand(CellViewModel cell)
        {

        }

        /// <summary>
        /// Same download as the private command, reached through the base class override.
        /// </summary>
        public override async Task ExecuteDownloadCommand()
        {
            UserDialogs.Instance.ShowLoading("Baixando dispositivos");
            await _wirelessDevicesService.SaveAsync();
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Same upload as the private command, reached through the base class override.
        /// </summary>
        public override async Task ExecuteUploadCommand()
        {
            UserDialogs.Instance.ShowLoading("Enviando dispositivos");
            await _wirelessDevicesService.UpdateAsync();
            UserDialogs.Instance.HideLoading();
        }
    }
}
