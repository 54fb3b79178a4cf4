/*
 * Caches the panel's zones as a ZonesWrapper in memory and in a JSON file. SaveAsync reads them
 * from the panel, writes the file and then sets Wrapper; ReadAsync fills Wrapper from the file.
 * UpdateAsync writes Wrapper to the panel and rereads it, rethrowing a failed write. GetSerialize
 * returns one zone as JSON.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class ZoneService : IZoneService
	{
		private ZonesWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
		private readonly string _filePath = "zones_data.json";

		private IDataService _dataService = DataService.Instance;

		public ZoneService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public ZonesWrapper Wrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		public string GetSerialize (int id)
		{
			// Zone ids are 1-based: id 1 serializes Zones[0]. Wrapper must be loaded first, and an
			// id of 0 or past the end throws.
			return _jsonConverter.SerializeObject (_wrapper.Zones [id - 1]);
		}

		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.ZonesInformation.Request();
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
				Wrapper = _jsonConverter.DeserializeObject<ZonesWrapper>(serialized);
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

		public async Task UpdateAsync ()
		{
			try
			{
				await _dataService.ZonesInformation.Update(Wrapper);
				await SaveAsync ();
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				// Rethrown after tracing, so the screen can report the failure; SaveAsync's own
				// errors never get here.
				throw;
			}
		}
	}
}
