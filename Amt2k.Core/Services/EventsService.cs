/*
 * Caches the panel's event log as an EventsWrapper in memory and in a JSON file. SaveAsync reads
 * the log from the panel, writes the file and then sets Wrapper, only tracing any failure.
 * ReadAsync fills Wrapper from the file alone. DownloadImage asks the panel for the images
 * attached to an event and returns them as the list of byte arrays the data layer gives back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class EventsService : IEventsService
	{
		private EventsWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
		private readonly string _filePath = "events_data.json";

		private IDataService _dataService = DataService.Instance;

		public EventsService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public EventsWrapper Wrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.EventsInformation.Request();
				var serialized = _jsonConverter.SerializeObject (response);
				_localStoreService.Save (serialized, _filePath);
				// Assigned only after the file is written, so an error at any earlier step keeps
				// the last log.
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
				Wrapper = _jsonConverter.DeserializeObject<EventsWrapper>(serialized);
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

		// the panel's event log is read only: updating reads it again
		public async Task UpdateAsync ()
		{
			await SaveAsync ();
		}

		public async Task<List<byte[]>> DownloadImage (int eventId, int imageId)
		{
			// Not wrapped in try, unlike the other calls, so a failed download reaches the caller
			// as an exception.
			return await _dataService.EventsInformation.DownloadImage(eventId, imageId);
		}
	}
}
