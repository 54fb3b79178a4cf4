/*
 * Fetches the panel's live status (firmware, time, voltages, PGMs, partitions, zones), keeps it in
 * OnlineWrapper and in online_data.json, and forwards commands to the central. The save methods
 * request data through DataService.Instance.OnlineInformation, serialize it and store it. Most
 * read methods reload only the file through ReadAsync and return one part of it, giving an empty
 * default when anything fails. Several command methods first check that a central is selected and
 * connected. If it is not, they ask ICentralService to read and connect and report false, so
 * callers must call again later.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Zone = Amt2k.Protocol.Models.Zone;

namespace Amt2k.Core.Services
{
    public class OnlineService : IOnlineService
    {
        private readonly string _filePath = "online_data.json";
        private OnlineWrapper _onlineWrapper;

        //API
        private IDataService _dataService = DataService.Instance;
        private ICentralService _centralService;
        private ILocalStoreService _localStoreService;

		private IMvxJsonConverter _jsonConverter;

		public OnlineService(ILocalStoreService localStoreService, ICentralService centralService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();
            _localStoreService = localStoreService;

            //Injected services
			_centralService	= centralService; 
		}

        public OnlineWrapper OnlineWrapper
        {
            get { return _onlineWrapper; }
            set { _onlineWrapper = value; }
        }

        public async Task SaveAsync()
        {
            try
            {
                // Goes to the central. If the request throws, nothing is written and OnlineWrapper
                // keeps its previous value.
                var onlineWrapper = await _dataService.OnlineInformation.Request();
                var jsonData = _jsonConverter.SerializeObject(onlineWrapper);

                // Overwrites the file unless the serialized text is null, which LocalStoreService
                // skips.
                _localStoreService.Save(jsonData, _filePath);

                OnlineWrapper = onlineWrapper;
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }
        }

        public async Task SaveAsyncBootloader()
        {
            try
            {
                // Same flow as SaveAsync but through the bootloader request, and stored under the
                // same file name, so it replaces normal online data.
                var onlineWrapper = await _dataService.OnlineInformation.RequestBootloader();
                var jsonData = _jsonConverter.SerializeObject(onlineWrapper);

                _localStoreService.Save(jsonData, _filePath);

                OnlineWrapper = onlineWrapper;
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }
        }

        public async Task ReadPartitioning()
        {
            try
            {
                // Unlike the other read methods, errors here propagate to the caller.
                await _dataService.OnlineInformation.ReadPartitioning();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<Firmware> ReadFirmware()
        {
            var firmware = new Firmware();

            try
            {
                // Reads the file, not the central. With no valid file OnlineWrapper can be null;
                // the dereference below then throws and is caught, returning an empty Firmware.
                // The other file-based read methods work the same way.
                await ReadAsync();

                firmware = OnlineWrapper.Firmware;
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }

            return firmware;
        }

        public async Task<Time> ReadTime()
        {
            var time = new Time();

            try
            {
                await ReadAsync();

                time = OnlineWrapper.Time;
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }

            return time;
        }

        public async Task<List<Item>> ReadBattery()
        {
            var items = new List<Item>();

            try
            {
                await ReadAsync();

                items.AddRange(OnlineWrapper.Voltage.VoltageList);
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }

            return items;
        }

        public async Task<List<Pgm>> ReadPgms()
        {
            var items = new List<Pgm>();

            try
            {
                await ReadAsync();

                items.AddRange(OnlineWrapper.PGMs);
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }

            return items;
        }

        public async Task<List<Item>> ReadPartitions()
        {
            var items = new List<Item>();

            try
            {
                // Uses ReadLiveFeedAsync, so partitions come from the central. When that returns
                // false, the list comes from whatever OnlineWrapper already holds, or stays empty
                // if it is null.
                await ReadLiveFeedAsync();

                items.AddRange(OnlineWrapper.Partitions.PartitionsList);
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }

            return items;
        }

        public async Task<List<Zone>> ReadZones()
        {
            var items = new List<Zone>();

            try
            {
                await ReadAsync();

                items.AddRange(OnlineWrapper.ZonesGroup);
            }
            catch (Exception err)
            {
                Mvx.Trace(err.Message);
            }

            return items;
        }

        public async Task ReadAsync()
        {
            try
            {
                var jsonData = _localStoreService.Read(_filePath);
                // A failed deserialization leaves OnlineWrapper unchanged. The method has no
                // await, so it runs synchronously.
                OnlineWrapper = _jsonConverter.DeserializeObject<OnlineWrapper>(jsonData);
            }
            catch (Exception err) 
            {
				Mvx.Trace (err.Message);
			}
        }

        public async Task<bool> ReadLiveFeedAsync()
        {
            try
            {
                // HasConnected is tested first so that CentralInformation, which dereferences
                // CurrentConnectedCentral, is not reached when no central is selected.
                if (!_dataService.HasConnected || !_dataService.CentralInformation.IsConnected)
                {
                    await _centralService.ReadAsync();
                    await _centralService.ConnectAsync();

                    // Returns false after starting the connection; data is fetched only on a later
                    // call.
                    return false;
                }

                if (_dataService.CentralInformation.IsConnected)
                {
                    _onlineWrapper = await _dataService.OnlineInformation.Request();

                    //Save the information
                    await SaveAsync();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> DisableAlarm()
        {
            try
            {
                if (!_dataService.HasConnected || !_dataService.CentralInformation.IsConnected)
                {
                    await _centralService.ReadAsync();
                    await _centralService.ConnectAsync();

                    return false;
                }

                if (_dataService.CentralInformation.IsConnected)
                {
                    await _dataService.OnlineInformation.DisableAlarm();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task DeleteAsync()
        {
            // Clears both the cached copy and the file, so file-based reads return empty defaults
            // until the next save.
            _onlineWrapper = null;
            _localStoreService.Delete(_filePath);
        }


        public async Task<bool> CleanTriggeredZones()
        {
            // Stays false when a reconnection is attempted instead of the command, so callers can
            // retry.
            var cleaned = false; 

            try
            {
                if (!_dataService.HasConnected || !_dataService.CentralInformation.IsConnected)
                {
                    await _centralService.ReadAsync();
                    await _centralService.ConnectAsync();
                }
                else if (_dataService.CentralInformation.IsConnected)
                {
                    cleaned = await _dataService.OnlineInformation.CleanTriggeredZones();
                }

                return cleaned; 
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task CleanNullifiedZones(List<Zone> zonesList)
        {
            try
            {
                if (!_dataService.HasConnected || !_dataService.CentralInformation.IsConnected)
                {
                    await _centralService.ReadAsync();
                    await _centralService.ConnectAsync(); 
                }
                else if (_dataService.CentralInformation.IsConnected)
                {
                    await _dataService.OnlineInformation.ZonesCancelling(zonesList);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        public async Task<bool> TogglePgmStatus(int pgmId)
        {
            try
            {
                // Only a successful toggle triggers SaveAsync to refresh the cached and stored
                // status; exceptions are rethrown to the caller.
                var toggleSuccess = await _dataService.OnlineInformation.EnablePgm(pgmId, false); 

                if (toggleSuccess)
                {
                    await SaveAsync();
                }

                return toggleSuccess;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<bool> NullifyZones(List<Zone> zonesToNullify)
        {
             // No catch here, and no connection check, so failures propagate to the caller.
             var operationSuccessful = await _dataService.OnlineInformation.ZonesCancelling(zonesToNullify);

             if (operationSuccessful)
             {
                 await SaveAsync();
             }

             return operationSuccessful; 
        }

        public bool VerifyPartitioning()
        {
            // Returns the flag held by OnlineInformation without contacting the central; building
            // OnlineInformation on first use still needs a selected central.
            return _dataService.OnlineInformation.Partitioning; 
        }
    }
}
