/*
 * Caches the panel's wireless devices as a WirelessDevicesWrapper in memory and in a JSON file.
 * SaveAsync fetches the list from the panel, stores the file and then sets Wrapper. ReadAsync
 * restores Wrapper from the file. UpdateAsync writes Wrapper back and rereads it, answering true
 * on success. AddDevice, DeleteDevice and DeviceSignalLevel pass a device id and index straight to
 * the data layer and return its answer: a CommandTypes value for the first two and an int level
 * for the last.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;
using Amt2k.Protocol;

namespace Amt2k.Core.Services
{
	public class WirelessDevicesService : IWirelessDevicesService
	{
		private WirelessDevicesWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
		private readonly string _filePath = "wireless_data.json";

		private IDataService _dataService = DataService.Instance;

		public WirelessDevicesService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public WirelessDevicesWrapper Wrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.WirelessDevicesInformation.Request();
				var serialized = _jsonConverter.SerializeObject (response);
				_localStoreService.Save (serialized, _filePath);
				Wrapper = response;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
		}

		public async Task ReadAsync()
		{
			try
			{
				var serialized = _localStoreService.Read (_filePath);
				Wrapper = _jsonConverter.DeserializeObject<WirelessDevicesWrapper>(serialized);
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
		}

		public async Task DeleteAsync ()
		{
			_wrapper = null;
			_localStoreService.Delete (_filePath);
		}

		public async Task<bool> UpdateAsync ()
		{
			try
			{
				await _dataService.WirelessDevicesInformation.Update(Wrapper);
				await SaveAsync ();
				// True once the panel took the write, even if the reread failed, since SaveAsync
				// swallows its own errors.
				return true;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				return false;
			}
		}

		public async Task<CommandTypes> AddDevice (int deviceId, int deviceIndex)
		{
			// Called outside any try block, so exceptions reach the caller. Neither Wrapper nor
			// the file is refreshed here, so a SaveAsync call is needed to see the changed list.
			return await _dataService.WirelessDevicesInformation.AddDevice(deviceId, deviceIndex);
		}

		public async Task<CommandTypes> DeleteDevice (int deviceId, int deviceIndex)
		{
			return await _dataService.WirelessDevicesInformation.DeleteDevice(deviceId, deviceIndex);
		}

		public async Task<int> DeviceSignalLevel (int deviceId, int deviceIndex)
		{
			return await _dataService.WirelessDevicesInformation.DeviceSignalLevel(deviceId, deviceIndex);
		}
	}
}
