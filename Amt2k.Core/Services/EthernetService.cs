/*
 * Caches the panel's Ethernet settings. SaveAsync fetches them through
 * DataService.EthernetInformation, writes them as JSON to ethernet_data.json and keeps them in
 * Wrapper. ReadAsync restores Wrapper from that file. UpdateAsync sends Wrapper to the device and
 * then fetches again, and WifiScan polls a Wi-Fi scan and returns the SSID list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{

	public class EthernetService : IEthernetService
	{
		private EthernetWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
        private readonly string _filePath = "ethernet_data.json";

		private IDataService _dataService = DataService.Instance;


		public EthernetService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public EthernetWrapper Wrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		/// <summary>
		/// Despite the name, it first requests fresh data from the device. The file is written
		/// before Wrapper is assigned, so any failure is only traced and leaves Wrapper unchanged.
		/// </summary>
		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.EthernetInformation.Request();
				var serlialize = _jsonConverter.SerializeObject (response);
				_localStoreService.Save (serlialize, _filePath);
				Wrapper = response;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
		}

		/// <summary>
		/// Runs synchronously. A missing file or invalid JSON is traced and Wrapper keeps its old
		/// value.
		/// </summary>
		public async Task ReadAsync()
		{
			try
			{
				var serlialize = _localStoreService.Read (_filePath);
				Wrapper = _jsonConverter.DeserializeObject<EthernetWrapper>(serlialize);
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

		/// <summary>
		/// Unlike Save and Read, it rethrows so the caller sees the failure. The fetch afterwards
		/// makes Wrapper match what the device now holds.
		/// </summary>
		public async Task UpdateAsync ()
		{
			try
			{
				await _dataService.EthernetInformation.Update(Wrapper);
				await SaveAsync ();
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				throw;
			}
		}

		public async Task<List<Item>> WifiScan ()
		{
			try
			{
				// The first call passes true and the repeat polls pass false. Polling continues
				// while the code is 253 or 254, code 255 yields an empty list, and any other code
				// is passed on to ListWifiSsids.
				int scanCode = await _dataService.EthernetInformation.StartWifiScan(true);
			
				while (scanCode == 253 || scanCode == 254 )
				{
					scanCode = await _dataService.EthernetInformation.StartWifiScan(false);
				}
				if(scanCode == 255) return new List<Item>{};
				var scanResults = await _dataService.EthernetInformation.ListWifiSsids (scanCode);
				return scanResults;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
			return new List<Item>{};
		}
	}
}
