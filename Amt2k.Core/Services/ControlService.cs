/*
 * Keeps a ControlsWrapper consistent across the device, the local file controls_data.json and the
 * Wrapper property. SaveAsync fetches the wrapper through the shared data service, writes it to
 * the file, and only then replaces Wrapper. ReadAsync restores Wrapper from the file without
 * contacting the device. UpdateAsync sends the current Wrapper to the device and then calls
 * SaveAsync, so memory and file end up holding what the device reports. Every failure is traced
 * and swallowed, which leaves Wrapper at its previous value.
 */
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using System;
using System.Threading.Tasks;

namespace Amt2k.Core
{
	public class ControlService : IControlService
	{
        private ControlsWrapper _wrapper;
        private ILocalStoreService _localStoreService;
        private IMvxJsonConverter _jsonConverter;
        /// <summary>
        /// Relative name passed unchanged to the local store for Save, Read and Delete.
        /// </summary>
        private readonly string _filePath = "controls_data.json";
        private IDataService _dataService = DataService.Instance;

        public ControlService(ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
            _localStoreService = localStoreService;
		}

        public ControlsWrapper Wrapper
        {
            get { return _wrapper; }
            set { _wrapper = value; }
        }

        public string GetSerialize(int id)
        {
            // id is 1-based, so id 1 serializes Controls[0]. Wrapper must already be set by
            // SaveAsync, ReadAsync or the setter.
            return _jsonConverter.SerializeObject(_wrapper.Controls[id-1]);
        }

        public async Task SaveAsync()
        {
            try
            {
                var response = await _dataService.ControlsInformationAmt8000.Request();
                var serializedObject = _jsonConverter.SerializeObject(response);
                _localStoreService.Save(serializedObject, _filePath);
                Wrapper = response;
            }
            catch (Exception ex)
            {
                // Debug
                Mvx.Trace(ex.Message);
            }
        }

        public async Task ReadAsync()
        {
            try
            {
                string serializedObject = _localStoreService.Read(_filePath);
                Wrapper = _jsonConverter.DeserializeObject<ControlsWrapper>(serializedObject);
            }
            catch (Exception ex)
            {
                // Debug
                Mvx.Trace(ex.Message);
            }
        }

        public async Task DeleteAsync()
        {
            _wrapper = null;
            _localStoreService.Delete(_filePath);
        }

        public async Task UpdateAsync()
        {
            try
            {
                await _dataService.ControlsInformationAmt8000.Update(Wrapper);
                // Refetching after the update makes Wrapper and the file hold the device's own
                // answer rather than the edits just sent.
                await SaveAsync();
            }
            catch (Exception ex)
            {
                // Debug
                Mvx.Trace(ex.Message);
            }
        }
	}
}
