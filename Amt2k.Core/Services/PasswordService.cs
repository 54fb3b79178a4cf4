/*
 * Holds the panel's password settings as a PasswordWrapper, mirrored in a JSON file through
 * ILocalStoreService. SaveAsync fetches them from the panel, writes the file and sets the
 * property, tracing any failure. ReadAsync reloads the property from the file, and UpdateAsync
 * sends the edited property to the panel before rereading it.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
	public class PasswordService : IPasswordService
	{
		private PasswordWrapper _wrapper;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
		private readonly string _filePath = "pwd_data.json";

		private IDataService _dataService = DataService.Instance;

		public PasswordService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		public PasswordWrapper PasswordWrapper
		{
			get { return _wrapper; }
			set { _wrapper = value; }
		}

		public async Task SaveAsync ()
		{
			try
			{
				var response = await _dataService.PasswordInformation.Request();
				var serialized = _jsonConverter.SerializeObject (response);
				_localStoreService.Save (serialized, _filePath);
				PasswordWrapper = response;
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
				PasswordWrapper = _jsonConverter.DeserializeObject<PasswordWrapper>(serialized);
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
			}
		}

		public async Task DeleteAsync ()
		{
			// Clears the memory copy before the file, so the property is null even if the delete
			// throws.
			_wrapper = null;
			_localStoreService.Delete (_filePath);
		}

		public async Task UpdateAsync ()
		{
			try
			{
				await _dataService.PasswordInformation.Update(PasswordWrapper);
				await SaveAsync ();
			}
			catch (Exception ex)
			{
				Mvx.Trace (ex.Message);
				// Rethrown after tracing, so a rejected write reaches the screen; a reread that
				// fails inside SaveAsync does not.
				throw;
			}
		}
	}
}
