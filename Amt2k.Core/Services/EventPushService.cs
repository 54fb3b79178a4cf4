/*
 * Caches the device's event-push settings as JSON in a local file and keeps the last loaded copy
 * in EventPushWrapper. SaveAsync fetches the settings from the device, writes the file, then sets
 * the property. ReadAsync fills the property from the file. UpdateAsync writes the property to the
 * device, then calls SaveAsync to fetch it again. Failures are traced and swallowed, so the
 * property keeps its previous value.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class EventPushService:IEventsPushService
	{
		EventPushWrapper _eventPushWrapper;
		private readonly string _filePath = "events_push_data.json";
		private ILocalStoreService _localStoreService;
		private IMvxJsonConverter _jsonConverter;
		private IDataService _dataService = DataService.Instance;
	
		public EventPushService( ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public EventPushWrapper EventPushWrapper {
			get{return _eventPushWrapper;}
			set{ _eventPushWrapper = value;}
		}

		public async Task SaveAsync()
		{
			try
			{
				EventPushWrapper result = await _dataService.EventsPushInformationAmt8000.Request();
				var data = _jsonConverter.SerializeObject(result);
				_localStoreService.Save(data, _filePath);
				// Set only after the file write succeeds, so a failed request or save keeps the
				// previous value.
				this.EventPushWrapper = result;
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}

		public async Task ReadAsync()
		{
			try
			{
				var data = _localStoreService.Read(_filePath);
				this.EventPushWrapper = _jsonConverter.DeserializeObject<EventPushWrapper>(data);
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}

		public async Task DeleteAsync()
		{
			_eventPushWrapper = null;
			_localStoreService.Delete(_filePath);
		}

		public async Task UpdateAsync()
		{
			try
			{
				await _dataService.EventsPushInformationAmt8000.Update(EventPushWrapper);
				// Fetching again after the write makes the cache hold what the device reports, not
				// just what was sent.
				await this.SaveAsync();
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}
	}
}
