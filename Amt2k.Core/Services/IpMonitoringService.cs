/*
 * Caches the panel's IP monitoring settings in ip_monitoring_data.json. SaveAsync fetches them
 * through DataService.IpMonitoringInformation, persists the JSON and holds the result in Wrapper.
 * ReadAsync restores Wrapper from disk, and UpdateAsync writes Wrapper to the device and then
 * fetches it again.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class IpMonitoringService : IIpMonitoringService
	{
		private IpMonitoringWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
        private readonly string _filePath = "ip_monitoring_data.json";

		private IDataService _dataService = DataService.Instance;


		public IpMonitoringService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public IpMonitoringWrapper Wrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		/// <summary>
		/// The file is saved before Wrapper changes, so a failed request or write traces the error
		/// and leaves both the old file and Wrapper in place.
		/// </summary>
		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.IpMonitoringInformation.Request();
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
		/// Completes synchronously; read or deserialization errors are traced and Wrapper is left
		/// as it was.
		/// </summary>
		public async Task ReadAsync()
		{
			try
			{
				var serlialize = _localStoreService.Read (_filePath);
				Wrapper = _jsonConverter.DeserializeObject<IpMonitoringWrapper>(serlialize);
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
		/// The exception is rethrown after tracing so callers can tell the update failed; SaveAsync
		/// runs only after a successful Update.
		/// </summary>
		public async Task UpdateAsync ()
		{
			try
			{
				await _dataService.IpMonitoringInformation.Update(Wrapper);
				await SaveAsync ();
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				throw;
			}
		}
	}
}
