/*
 * Caches the panel's general settings in general_data.json. SaveAsync requests them from
 * DataService.GeneralInformation, stores the JSON and keeps the result in GeneralWrapper.
 * ReadAsync reloads GeneralWrapper from the file. UpdateAsync and UpdateDate push GeneralWrapper
 * to the device and then refresh the cache through SaveAsync.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class GeneralService : IGeneralService
	{
		private GeneralWrapper _generalWrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
        private readonly string _filePath = "general_data.json";

		private IDataService _dataService = DataService.Instance;


		public GeneralService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public GeneralWrapper GeneralWrapper
		{
			get { return _generalWrapper; }
			set { _generalWrapper = value; }
		}

		/// <summary>
		/// Any failure in the request, serialization or file write is traced, and GeneralWrapper
		/// keeps its previous value.
		/// </summary>
		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.GeneralInformation.Request();
				var serlialize = _jsonConverter.SerializeObject (response);
				_localStoreService.Save (serlialize, _filePath);
				GeneralWrapper = response;
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
		}

		/// <summary>
		/// No await inside, so it completes synchronously; read or parse errors are traced only.
		/// </summary>
		public async Task ReadAsync()
		{
			try
			{
				var serlialize = _localStoreService.Read (_filePath);
				GeneralWrapper = _jsonConverter.DeserializeObject<GeneralWrapper>(serlialize);
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
		}

		public async Task DeleteAsync ()
		{
			_generalWrapper = null;
			_localStoreService.Delete (_filePath);
		}

		/// <summary>
		/// Returns whatever ConfigureDateTime returned, or false if it threw. SaveAsync traces its
		/// own errors, so they never change the result.
		/// </summary>
		public async Task<Boolean> UpdateDate ()
		{
			bool _anErrorOccurred = false;
			try
			{
				_anErrorOccurred = await _dataService.GeneralInformation.ConfigureDateTime(GeneralWrapper);
				await SaveAsync ();
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
			return _anErrorOccurred;
		}

		/// <summary>
		/// Rethrows after tracing so callers can report a failed update; the re-fetch runs only
		/// when Update succeeds.
		/// </summary>
		public async Task UpdateAsync ()
		{
			try
			{
				await _dataService.GeneralInformation.Update(GeneralWrapper);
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
