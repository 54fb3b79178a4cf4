/*
 * Caches the panel's PGM outputs as a PgmWrapper in memory and in a JSON file. SaveAsync fetches
 * them from the panel, stores the file and then sets Wrapper; ReadAsync reloads Wrapper from the
 * file. The whole set is written with UpdateAsync, or a single output with UpdateAsync8000; both
 * reread the panel afterwards. GetSerialize turns one output into JSON.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class PgmService : IPgmService
	{
		private PgmWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
		private readonly string _filePath = "pgm_data.json";

		private IDataService _dataService = DataService.Instance;

		public PgmService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public PgmWrapper Wrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		public string GetSerialize (int id)
		{
			// The id is 1-based: id 1 serializes PGMs[0]. Wrapper must already be loaded, and an
			// id of 0 or past the end of the list throws.
			return _jsonConverter.SerializeObject (_wrapper.PGMs [id - 1]);
		}

		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.PgmInformation.Request();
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
				Wrapper = _jsonConverter.DeserializeObject<PgmWrapper>(serialized);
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
				await _dataService.PgmInformation.Update(Wrapper);
				await SaveAsync ();
				// False after a successful write and true on any exception, the opposite of the
				// flags in EventCodesService and WirelessDevicesService.
				return false;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				return true;
			}
		}

		// AMT 8000 / ANM 24 NET: writes PGM number index alone
		// Both updates answer whether an error occurred (UpdateSync's flag): the screens read false as saved.
		public async Task<bool> UpdateAsync8000 (int index)
		{
			try
			{
				// The flag from UpdateSync is passed on as it comes, and the reread runs whether
				// or not it reported an error.
				var failed = await _dataService.PgmInformation.UpdateSync(Wrapper, index);
				await SaveAsync ();
				return failed;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				return true;
			}
		}
	}
}
