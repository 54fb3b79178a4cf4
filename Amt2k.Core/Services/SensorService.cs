/*
 * Keeps a SensorsWrapper in memory and mirrors it to a local JSON file. SaveAsync fetches the
 * model from the data service and stores it, ReadAsync restores it from the file, and DeleteAsync
 * clears both copies. UpdateAsync sends the in-memory copy back and then fetches it again.
 */
using System.Threading.Tasks;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Amt2k.Protocol.Models;
using System;
using Amt2k.Core.Services;

namespace Amt2k.Core
{
    public class SensorService : ISensorService
    {
        /// <summary>
        /// Shared by every method. It is null before the first successful SaveAsync or ReadAsync
        /// and again after DeleteAsync, so GetSerialize and UpdateAsync rely on one of those having
        /// run first.
        /// </summary>
        private SensorsWrapper _wrapper;
        private ILocalStoreService _localStoreService;
        private IMvxJsonConverter _jsonConverter;
        private readonly string _filePath = "sensors_data.json";
        private IDataService _dataService = DataService.Instance;

        public SensorService(ILocalStoreService localStoreService)
        {
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
            _localStoreService = localStoreService;
        }

        public SensorsWrapper Wrapper
        {
            get { return _wrapper; }
            set { _wrapper = value; }
        }
		/// <summary>
		/// Ids are 1-based: id 1 serializes Sensors[0], and id 0 falls outside the list.
		/// </summary>
		public string GetSerialize(int id) {
			return _jsonConverter.SerializeObject (_wrapper.Sensors [id - 1]);
		}

        /// <summary>
        /// The file is written before Wrapper is replaced, so if the request or the save throws,
        /// the message is only traced and the previous Wrapper stays in place.
        /// </summary>
        public async Task SaveAsync()
        {
            try 
	        {	        
		        SensorsWrapper model = await _dataService.SensorsInformationAmt8000.Request();
                var json = _jsonConverter.SerializeObject(model);
                _localStoreService.Save(json, _filePath);
                Wrapper = model;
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
				// If reading or deserializing throws, the message is traced and Wrapper keeps its
				// earlier value.
				var json = _localStoreService.Read(_filePath);
				Wrapper = _jsonConverter.DeserializeObject<SensorsWrapper>(json);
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

        /// <summary>
        /// Sends the current Wrapper, then fetches it again through SaveAsync so memory and file
        /// match the device. SaveAsync traces its own errors, so only a failing Update reaches the
        /// caller, rethrown.
        /// </summary>
        public async Task UpdateAsync()
        {
            try
            {
                await _dataService.SensorsInformationAmt8000.Update(Wrapper);
                await SaveAsync();
            }
            catch(Exception ex)
            {
                Mvx.Trace(ex.Message);
                throw;
            }
        }

        public async Task<bool> EnableDisableModeTest(int flag)
        {
            return await _dataService.SensorsInformationAmt8000.EnableDisableModeTest(flag);
        }

        public async Task<string> VerifyModeTest(byte flag)
        {
            return await _dataService.SensorsInformationAmt8000.VerifyModeTest(flag);
        }
    }
}
