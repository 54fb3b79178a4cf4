/*
 * Manages the link to one central (alarm panel) through the shared DataService singleton, and
 * keeps the chosen CentralModel as JSON in local storage. Each Connect variant publishes a model
 * to DataService as the current central and connects only if CentralInformation is not already
 * connected. On success most variants save the model and then read it back into CentralModel.
 * DisconnectAsync closes the link, clears DataService, deletes the central file and the
 * per-section cache files, and resets the in-memory model and the fake flag. The bootloader flag
 * set through setModoBootloader decides which local connect call is made.
 */
using Acr.UserDialogs;
using Amt2k.Core.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Plugins.File;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Amt2k.Core.Services
{
	public class CentralService : ICentralService
	{
		/// <summary>
		/// Holds the result of the latest connect call; each Connect method sets it to false before
		/// trying, and the Connected property does not read it.
		/// </summary>
		private bool _connected;
		private bool _modeBootloader;
		private bool _isFakeConnection;
		private CentralModel _centralModel;
		/// <summary>
		/// Static, so it is shared by every instance; while set, a second RefreshAsync call sends
		/// nothing and returns false.
		/// </summary>
		private static Boolean isBusy;

		ILocalStoreService _localStoreService;
		IMvxJsonConverter _jsonConverter;
        /// <summary>
        /// Its existence is what Connected reports, and DeleteAsync removes it together with the
        /// section cache files.
        /// </summary>
        private readonly string _filePath = "central_data.json";

		private DataService _dataService = DataService.Instance;

		public CentralService (ILocalStoreService localStoreService)
		{
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			_localStoreService = localStoreService;
		}

		/// <summary>
		/// True while the saved central file exists, so it stays true across restarts until
		/// DisconnectAsync deletes the file, whatever the live link state is.
		/// </summary>
		public bool Connected
		{
			get
			{
				return _localStoreService.Exists (_filePath);
			}
		}

		public bool IsFakeConnection
		{
			get
			{
				return _isFakeConnection;
			}
		}

		public CentralModel CentralModel
		{
			get { return _centralModel; }
			set { _centralModel = value; }
		}

		/// <summary>
		/// Serializes on a thread-pool thread and overwrites any earlier file at the same path.
		/// </summary>
		public async Task SaveAsync(CentralModel centralModel)
		{
			await Task.Run (() =>
			{
				var serlialize = _jsonConverter.SerializeObject (centralModel);
				_localStoreService.Save (serlialize, _filePath);
			});
		}

		/// <summary>
		/// These names match the _filePath values of the section services (for example
		/// ethernet_data.json, general_data.json), so a disconnect also drops their cached data.
		/// </summary>
		public async Task DeleteAsync ()
		{
			await Task.Run (() =>
			{
				_localStoreService.Delete(_filePath);
				_localStoreService.Delete ("online_data.json");
				_localStoreService.Delete ("general_data.json");
				_localStoreService.Delete ("ethernet_data.json");
				_localStoreService.Delete ("ip_monitoring_data.json");
				_localStoreService.Delete ("gprs_data.json");
				_localStoreService.Delete ("events_data.json");
				_localStoreService.Delete ("events_codes_data.json");
				_localStoreService.Delete ("communication_data.json");
				_localStoreService.Delete ("pwd_data.json");
				_localStoreService.Delete ("pgm_data.json");
				_localStoreService.Delete ("zones_data.json");
				_localStoreService.Delete ("wireless_data.json");
				_localStoreService.Delete ("remote_update.json");
				_localStoreService.Delete ("prog_activ_data.json");
				_localStoreService.Delete ("messages_data.json");
				
			});
		}

		/// <summary>
		/// When the file is missing, CentralModel keeps its current value.
		/// </summary>
		public async Task ReadAsync()
		{
			await Task.Run (() =>
			{				
				if (_localStoreService.Exists (_filePath))
				{
					var serlialize = _localStoreService.Read (_filePath);
					CentralModel = _jsonConverter.DeserializeObject<CentralModel> (serlialize);
				}
			});
		}

		/// <summary>
		/// A fake connection returns true at once, and a disconnected central returns false.
		/// Otherwise SendRefresh is tried up to three times: fail, fail, succeed gives cont 1, 2, 3
		/// and returns true, while three failures return false. Any exception also yields false.
		/// </summary>
		public async Task<Boolean> RefreshAsync()
		{
			try 
			{
				if (IsFakeConnection) return true;
				if (_dataService.CentralInformation.IsConnected)
				{
					Boolean connected = false;
					int cont = 0;
					if (!isBusy) 
					{
						isBusy = true;
						try
						{
							connected = await _dataService.CentralInformation.SendRefresh ();
							cont++;
							while (isBusy && (cont < 3 && !connected)) 
							{
								connected = await _dataService.CentralInformation.SendRefresh ();
								cont++;
							}
						}
						finally
						{
							// Cleared in finally so that a throwing SendRefresh does not leave
							// every later refresh locked out and returning false.
							isBusy = false;
						}
					}
				    return connected;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
            }
        }

		/// <summary>
		/// Chooses the remote connect when CentralInformation is flagged remote and its model is
		/// not "ANM 24 NET", and local Wi-Fi otherwise. The model is captured before connecting,
		/// and after the save and read CentralModel holds the deserialized copy. Exceptions are
		/// traced and give false.
		/// </summary>
		public async Task<bool> ConnectAsync()
		{
			_connected = false;
			try
			{
				var centralModel = CentralModel;
				_dataService.CurrentConnectedCentral = CentralModel;
				if (!_dataService.CentralInformation.IsConnected)
				{
					if (_dataService.CentralInformation.IsRemoteConnection && _dataService.CentralInformation.Model != "ANM 24 NET") 
					{
						//REMOTO
						await _dataService.CentralInformation.ConnectAsyncRemote ();
					} 
					else 
					{
						//LOCAL WIFI
						await _dataService.CentralInformation.ConnectAsync();
					}
				}

				if (_dataService.CentralInformation.IsConnected)
				{
					await SaveAsync (centralModel);
					await ReadAsync();
					_connected = true;
				}
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
			return _connected;
		}

		/// <summary>
		/// Needs _centralModel to be non-null while bootloader mode is on, because IsValidPassword
		/// is read from it; a null model throws, which is caught and returns false.
		/// </summary>
		public async Task<bool> ConnectAsyncLocal()
		{
			_connected = false;
			try 
			{
				var centralModel = CentralModel;
				_dataService.CurrentConnectedCentral = CentralModel;

				if (!_dataService.CentralInformation.IsConnected)
				{ 
					if (_modeBootloader && _centralModel.IsValidPassword) 
					{
						//Local a Bootloader
						await _dataService.CentralInformation.ConnectAsyncLocal();
					}
					else if (_modeBootloader && !_centralModel.IsValidPassword)
					{
						//Data que no necesita password Bootloader
						await _dataService.CentralInformation.ConnectAsyncBootloader ();
						// In this branch success is reported even if IsConnected is still false
						// afterwards, and in that case the save and read below are skipped.
						_connected = true;
					}
					else
					{
						await _dataService.CentralInformation.ConnectAsyncLocal();
					}
				}

				if (_dataService.CentralInformation.IsConnected) 
				{
					await SaveAsync (centralModel);
					await ReadAsync();
					_connected = true;
				}

			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
			return _connected;
		}

		/// <summary>
		/// Publishes the given model instead of CentralModel and never saves or reads the file. The
		/// password check still uses the stored _centralModel.
		/// </summary>
		public async Task<bool> ConnectAsyncLocalUpdateFirmware(CentralModel centralModelUpdated)
		{
			_connected = false;
			try 
			{
				_dataService.CurrentConnectedCentral = centralModelUpdated;
				if (!_dataService.CentralInformation.IsConnected) {
					if (_modeBootloader && _centralModel.IsValidPassword) {
						//Local a Bootloader
						await _dataService.CentralInformation.ConnectAsyncLocal ();
					} else if (_modeBootloader && !_centralModel.IsValidPassword) {
						//Data que no necesita password Bootloader
						await _dataService.CentralInformation.ConnectAsyncBootloader ();
						_connected = true;
					} else {
						await _dataService.CentralInformation.ConnectAsyncLocal ();
					}
				}

				if (_dataService.CentralInformation.IsConnected)
				{
					_connected = true;
				}
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
			return _connected;
		}



		/// <summary>
		/// Remote-only form of ConnectAsync, with the same save-then-read on success.
		/// </summary>
		public async Task<bool> ConnectAsyncRemote ()
		{
			_connected = false;
			try
			{
				var centralModel = CentralModel;
				_dataService.CurrentConnectedCentral = CentralModel;
				if (!_dataService.CentralInformation.IsConnected)
				{
					//REMOTO
					await _dataService.CentralInformation.ConnectAsyncRemote();
				}
				if (_dataService.CentralInformation.IsConnected)
				{
					await SaveAsync (centralModel);
					await ReadAsync();
					_connected = true;
				}
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}

			return _connected;
		}
	
		/// <summary>
		/// tryCount is passed to each cloud attempt and goes up only when an exception is thrown.
		/// Four throwing attempts (tryCount 0 to 3) end the loop with false. A call that returns
		/// without connecting and without throwing is repeated with the same tryCount.
		/// </summary>
		public async Task<bool> ConnectAsyncCloud	()
		{
			_connected = false;
			int tryCount = 0;
			while (tryCount <= 3 && !_connected) 
			{
				try
				{
					var centralModel = CentralModel;
					_dataService.CurrentConnectedCentral = CentralModel;
					if (!_dataService.CentralInformation.IsConnected)
					{
						await _dataService.CentralInformation.ConnectAsyncCloud(tryCount);
					}
					if (_dataService.CentralInformation.IsConnected)
					{
						await SaveAsync (centralModel);
						await ReadAsync();
						_connected = true;
					}
				}
				catch (Exception ex)
				{
					tryCount++;
					Mvx.Trace(ex.Message);
				}
			}
			return _connected;
		}

		/// <summary>
		/// Same flow as ConnectAsyncRemote, but uses the Amt8000 cloud connect.
		/// </summary>
		public async Task<bool> ConnectAsyncCloudAmt8000()
		{
			_connected = false;
			try
			{
				var centralModel = CentralModel;
				_dataService.CurrentConnectedCentral = CentralModel;
				if (!_dataService.CentralInformation.IsConnected)
				{
					await _dataService.CentralInformation.ConnectAsyncCloudAmt8000();
				}
				if (_dataService.CentralInformation.IsConnected)
				{
					await SaveAsync (centralModel);
					await ReadAsync();
					_connected = true;
				}
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
			return _connected;
		}

		/// <summary>
		/// Cloud Amt8000 connect for the given model, with no save or read of the stored file.
		/// </summary>
		public async Task<bool> ConnectAsyncCloudAmt8000updated(CentralModel centralModelUpdated)
		{
			_connected = false;
			try
			{
				_dataService.CurrentConnectedCentral = centralModelUpdated;
				if (!_dataService.CentralInformation.IsConnected)
				{
					await _dataService.CentralInformation.ConnectAsyncCloudAmt8000();
				}
				if (_dataService.CentralInformation.IsConnected)
				{
					_connected = true;
				}
			}
			catch (Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
			return _connected;
		}

		/// <summary>
		/// Read by ConnectAsyncLocal and ConnectAsyncLocalUpdateFirmware to choose the bootloader
		/// branches.
		/// </summary>
		public void setModoBootloader(Boolean status)
		{
			_modeBootloader = status;
		}

		public Boolean getModoBootloader()
		{
			return _modeBootloader;
		}

		/// <summary>
		/// Returns true only when CentralInformation existed and its disconnect finished. The
		/// cleanup after the if runs even when CentralInformation is null, but an exception from
		/// the disconnect call skips it.
		/// </summary>
		public async Task<bool> DisconnectAsync()
		{
			bool desconected = false;
			if (_dataService.CentralInformation != null) 
			{
				if (_dataService.CentralInformation.IsAmt8000) 
				{
					await _dataService.CentralInformation.DisconnectAsyncAmt8000 ();
					desconected = true;
				}
				else 
				{
					await _dataService.CentralInformation.DisconnectAsync ();
					desconected = true;
				}
			}
			_dataService.CleanAll ();
			await DeleteAsync ();
			CentralModel = null;
			_dataService.CurrentConnectedCentral = null;
			_isFakeConnection = false;
			return desconected;
		}

		/// <summary>
		/// Reads the error list straight from CentralInformation, which must not be null.
		/// </summary>
		public List<String> Errors ()
		{
			return _dataService.CentralInformation.ProtocolErrors.ErrorList;
		}

		public async Task DisconnectUpdateAnm24Net (bool keepConnectedFlag)
		{
			await _dataService.CentralInformation.DisconnectUpdateAnm24Net (keepConnectedFlag);
		}

		public async Task ConnectUpdateAnm24Net ()
		{
			await _dataService.CentralInformation.ConnectUpdateAnm24Net ();
		}

		/// <summary>
		/// Setting the fake flag makes RefreshAsync return true without contacting the device; only
		/// DisconnectAsync clears it.
		/// </summary>
		public Boolean ConnectFake()
		{
			_dataService.CurrentConnectedCentral = CentralModel;
			_isFakeConnection = true;
			return _dataService.CentralInformation.ConnectFake();
		}
	}
}
