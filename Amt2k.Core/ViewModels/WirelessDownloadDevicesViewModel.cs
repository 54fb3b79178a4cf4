/*
 * Lists the wireless devices held in the service's wrapper, one cell for each device that has a
 * value, each labelled by the role that its numeric Id encodes. It does not read from the device
 * here; it only uses whatever the wrapper already holds. A toast reports when there is no wrapper
 * or when no device has a value.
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
    public class WirelessDownloadDevicesViewModel : BaseCellViewModel
    {
		ICommand _downloadWirelessDevicesCommand;
		ICommand _uploadWirelessDevicesCommand;
		readonly ICentralService _centralService;
		readonly IWirelessDevicesService _wirelessDevicesService;

        public WirelessDownloadDevicesViewModel
            (ICentralService centralService, IWirelessDevicesService wirelessDevicesService)
			
        {
            this.Title ="Baixar dispositivos sem fio";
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
			// With no wrapper loaded, a toast is shown and an empty list is returned without
			// looking at any devices.
			if(_wirelessDevicesService.Wrapper == null)
			{
				UserDialogs.Instance.Toast(new ToastConfig("Nenhum dispositivo encontrado!").SetDuration(3000));
				return cells.ToObservableCollection();
			}
			var devices = _wirelessDevicesService.Wrapper.RfDevices;
			foreach (var d in devices)
			{
				// Devices without a value are skipped and get no cell, and the zero-count toast
				// below covers the case where all of them are skipped.
				if(d.HasValue){
				cells.Add(new CellViewModel(d)
					{
						CellDisplayText = getDeviceFunction(d.Id),
						ItemValue = d.Value,
						ItemCommand = new MvxCommand<CellViewModel>(async (cell) =>
							{
							   	ExecuteConnectWirelessCommand(cell);
							})
				});
				}
			}
			
			if(cells.Count == 0){
					UserDialogs.Instance.Toast(new ToastConfig("Nenhum dispositivo encontrado!").SetDuration(3000));
				}

			return cells.ToObservableCollection();
		}
		
		/// <summary>
		/// Maps the Id to a label by range. A failed parse leaves 0, which gives zone 1. Examples:
		/// "5" gives zone sensor 6, "100" gives remote control for user 1, "175" gives audible
		/// panic for user 5, "231" gives medical panic, and "240" gives PGM 9. Ids above 250 keep
		/// the default "unidentified device" label.
		/// </summary>
		private string getDeviceFunction(string index)
		{
			string deviceFunction = "Dispositivo não identificado";
			int _id;
			int.TryParse(index, out _id);
			// The ranges do not overlap, so at most one assignment matches. Negative Ids also fall
			// into the zone branch.
			if(_id <=99) {deviceFunction = string.Format ("Sensor sem fio da zona {0:D}",_id+1);}
			if(_id >=100 && _id <=170) {deviceFunction = string.Format ("Controle remoto associado a uma senha (usuário {0:d})",_id-99);}
			if(_id >=171 && _id <=190) {deviceFunction = string.Format ("Dispositivo de pânico audível (usuário {0:d})",_id-170);}
			if(_id >=191 && _id <=210) {deviceFunction = string.Format ("Dispositivo de pânico silencioso (usuário {0:d})",_id-190);}
			if(_id >=211 && _id <=230) {deviceFunction = string.Format ("Dispositivo de pânico de incêncio (usuário {0:d})",_id-210);}
			if(_id == 231) {deviceFunction = "Pânico médico";}
			if(_id >=232 && _id <=250) {deviceFunction = string.Format ("PGM {0:D}",_id-231);}
			return deviceFunction;
		}

		private void ExecuteConnectWirelessCommand(CellViewModel cell)
		{
			
		}
    }

}
