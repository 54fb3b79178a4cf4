/*
 * Shows the screen for sending wireless devices. Init starts the periodic task and then builds the
 * list, which holds one non-interactive description cell for the group of wireless devices. The
 * device list is read from the service's wrapper, but no cell is built from it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Localization;
using Cirrious.CrossCore.Plugins;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross;
using Cirrious.MvvmCross.ViewModels;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Sockets.Plugin.Abstractions;
using Sockets.Plugin;

namespace Amt2k.Core.ViewModels
{
    public class WirelessUploadDevicesViewModel : BaseCellViewModel
    {
		ICommand _downloadWirelessDevicesCommand;
		ICommand _uploadWirelessDevicesCommand;
		readonly ICentralService _centralService;
		readonly IWirelessDevicesService _wirelessDevicesService;

        public WirelessUploadDevicesViewModel
            (ICentralService centralService, IWirelessDevicesService wirelessDevicesService)
			
        {
            this.Title ="Enviar dispositivos sem fio";
			_centralService = centralService;
			_wirelessDevicesService = wirelessDevicesService;
        }

		public async void Init()
		{
			StartPeriodicTaskCommand.Execute();
			CellsVMs = await LoadCellVMs();
		}

		private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			var cells = new List<CellViewModel>();

			// This member access throws when the service's Wrapper is null, because there is no
			// null check of the kind the download screen has.
			var devices = _wirelessDevicesService.Wrapper.RfDevices;
			// A single description cell with no item model and no command.
			cells.Add(new CellViewModel()
				{
					CellDisplayText = "Dispositivos sem fio",
					CellIsDescription = true
				});

			return cells.ToObservableCollection();
		}

		private void ExecuteConnectWirelessCommand(CellViewModel cell)
		{
			
		}
    }
}
