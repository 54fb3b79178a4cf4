/*
 * Caches the panel's event codes as an EventCodesWrapper, both in memory and in a JSON file.
 * SaveAsync reads the codes from the panel, stores the file and then sets Wrapper. ReadAsync loads
 * Wrapper back from the file without contacting the panel. UpdateAsync writes Wrapper to the panel
 * and rereads it, answering with a success flag instead of throwing.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class EventCodesService : IEventCodesService
	{
		private EventCodesWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
		private readonly string _filePath = "events_codes_data.json";

		private IDataService _dataService = DataService.Instance;

		public EventCodesService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public EventCodesWrapper Wrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.EventCodesInformation.Request();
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
				// Runs synchronously, since nothing here awaits; a missing or unreadable file is
				// traced and leaves Wrapper as it was.
				Wrapper = _jsonConverter.DeserializeObject<EventCodesWrapper>(serialized);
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
				await _dataService.EventCodesInformation.Update(Wrapper);
				await SaveAsync ();
				// True once the panel accepted the write, even if the reread in SaveAsync failed,
				// because SaveAsync swallows its own errors.
				return true;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				return false;
			}
		}
	}
}
