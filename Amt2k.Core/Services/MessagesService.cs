/*
 * Keeps the device's message settings in Wrapper, backed by a JSON file. SaveAsync fetches from
 * the device and caches the result, and ReadAsync loads the cache. When connected, UpdateAsync
 * writes Wrapper to the device and returns true; when not, it falls back to the cache and returns
 * false. Exceptions are traced, and UpdateAsync reports them as false.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class MessagesService : IMessagesService
	{
		MessagesWrapper _wrapper;
		private readonly string _filePath = "messages_data.json";
		private ILocalStoreService _localStoreService;
		private IMvxJsonConverter _jsonConverter;
		private IDataService _dataService = DataService.Instance;
	
		public MessagesService( ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public MessagesWrapper Wrapper { 
			get{ return _wrapper;}
			set{ _wrapper = value;}
		}		

		public async Task SaveAsync()
		{
			try
			{
				MessagesWrapper result = await _dataService.MessagesInformation.Request();
				var data = _jsonConverter.SerializeObject(result);
				_localStoreService.Save(data, _filePath);
				this.Wrapper = result;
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
				this.Wrapper = _jsonConverter.DeserializeObject<MessagesWrapper>(data);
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

		public async Task<bool> UpdateAsync()
		{
			try
			{
				// Offline path: when the read succeeds, Wrapper is replaced by the cached copy, so
				// edits held only in Wrapper are dropped, and false tells the caller nothing was
				// written.
				if (!_dataService.HasConnected || !_dataService.CentralInformation.IsConnected)
				{
					await this.ReadAsync();
					return false;
				}
				else
				{
					if (_dataService.CentralInformation.IsConnected)
					{
						await _dataService.MessagesInformation.Update (this.Wrapper);
						// Caches the values just written instead of fetching them again from the
						// device, unlike SaveAsync.
						await SaveAfterWriteAsync ();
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

		/// <summary>
		/// Saves the after write async.
		/// </summary>
		/// <returns>The after write async.</returns>
		public async Task SaveAfterWriteAsync()
		{
			try
		{
				// Serializes whatever Wrapper holds at this moment, including null after
				// DeleteAsync.
				var data = _jsonConverter.SerializeObject (Wrapper);
				_localStoreService.Save(data, _filePath);
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}

		}



	}
}
