/*
 * Holds the device's remote-update settings in Wrapper and forwards firmware-update steps for the
 * ANM 24NET and AMT 8000 to DataService.Instance.RemoteUpdateInformation. SaveAsync fetches the
 * settings and writes them to a JSON file. ReadAsync, which the offline branch of UpdateAsync also
 * uses, takes Wrapper from a new device request. UpdateAsync writes Wrapper to the device and then
 * fetches it again through SaveAsync. The settings methods trace and swallow exceptions, while the
 * firmware methods let them reach the caller.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class RemoteUpdateService : IRemoteUpdateService
	{
		RemoteUpdateWrapper _wrapper;
		private readonly string _filePath = "remote_update.json";
		private ILocalStoreService _localStoreService;
		private IMvxJsonConverter _jsonConverter;
		private IDataService _dataService = DataService.Instance;

		public RemoteUpdateService(ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public RemoteUpdateWrapper Wrapper { 
			get{ return _wrapper;}
			set{ _wrapper = value;}
		}

		public async Task SaveAsync()
		{
			try
			{
				RemoteUpdateWrapper result = await _dataService.RemoteUpdateInformation.Request();
				var data = _jsonConverter.SerializeObject(result);
				_localStoreService.Save(data, _filePath);
				this.Wrapper = result;
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}

		public async Task<bool> UpdateAsync()
		{
			try
			{
				// Returns false when not connected; the ReadAsync call still issues a device
				// request, and any failure there is traced inside ReadAsync.
				if (!_dataService.HasConnected || !_dataService.CentralInformation.IsConnected )
				{
					await this.ReadAsync();
					return false;
				}
				else
				{
					if (_dataService.CentralInformation.IsConnected)
					{
						await _dataService.RemoteUpdateInformation.Update (this.Wrapper);
						// Fetching again after the write makes Wrapper and the file reflect the
						// device's stored values.
						await SaveAsync ();
					}
					return true;
				}
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
				return false;
			}
		}

		public async Task ReadAsync()
		{
			try
			{
				var data = _localStoreService.Read(_filePath);
				// Wrapper is taken from a fresh device request; nothing is written to the file
				// here.
				this.Wrapper = await _dataService.RemoteUpdateInformation.Request();
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}

		public async Task DeleteAsync()
		{
			_wrapper = null;
			_localStoreService.Delete(_filePath);
		}
		
		//====================================================
		// ANM 24NET
		//====================================================
		public async Task<bool> StartBootloaderAnm24Net()
		{
			// This method and the firmware methods below pass arguments and results through
			// unchanged and have no try/catch, so protocol errors propagate to the caller.
			return await _dataService.RemoteUpdateInformation.StartBootloaderAnm24Net();
		}

		public async Task<bool> StartBootloaderAnm24NetAlternativo()
		{
			return await _dataService.RemoteUpdateInformation.StartBootloaderAnm24NetAlternativo();
		}

		/// <summary>
		/// fragmentIndex and the wrapper are forwarded as given; this class does no range check on
		/// the index.
		/// </summary>
		public async Task<bool> SendFragmentAnm24Net(int fragmentIndex,RemoteUpdateWrapper remoteUpdateInfo)
		{
			return await _dataService.RemoteUpdateInformation.SendFragmentAnm24Net(fragmentIndex,remoteUpdateInfo);
		}
		
		public async Task<byte[]> GetFragmentAnm24Net()
		{
			return await _dataService.RemoteUpdateInformation.GetFragmentAnm24Net();
		}
		
		//====================================================
		// AMT 8000
		//====================================================
		public async Task<byte[]> VerifyFirmwareUpdate()
		{
			return await _dataService.RemoteUpdateInformation.VerifyUpdateFirmware();
		}

		public async Task<bool> StartDownloadFirmwareAmt8000()
		{
			return await _dataService.RemoteUpdateInformation.StartDownloadFirmwareAmt8000();
		}

		public async Task<int> StatusDownloadFirmwareAmt8000()
		{
			return await _dataService.RemoteUpdateInformation.StatusDownloadFirmwareAmt8000();
		}
		
		public async Task<bool> StartUpdateFirmwareAmt8000()
		{
			return await _dataService.RemoteUpdateInformation.StartUpdateFirmwareAmt8000();
		}
	}
}
