/*
 * Routes a data file name to the service that fetches that data from the central and stores it
 * locally, and keeps a cancellation handle for the download in progress. Download records the
 * given or a fresh CancellationTokenSource, then ExecuteDownload picks the matching SaveAsync by
 * exact, case-sensitive file name; a name with no case does nothing. Failures are traced and
 * swallowed at both levels, so the returned task completes normally even when fetching or saving
 * failed. CancelCurrent and Cancel act on the recorded source or on one passed in.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;

namespace Amt2k.Core.Services
{
    public class DownloadService : IDownloadService
    {
        /// <summary>
        /// Replaced on every Download call, so CancelCurrent reaches only the most recent
        /// download's source; null until Download is first called.
        /// </summary>
        private CancellationTokenSource _currentToken;

        private IOnlineService _onlineService;
        private IGeneralService _generalService;
        private IIpMonitoringService _ipMonitoringService;
        private IEthernetService _ethernetService;
        private IGprsService _gprsService;
        private IEventsService _eventsService;
        private IEventCodesService _eventCodesService;
        private ICommunicationService _communicationService;
        private IPasswordService _passwordService;
        private IPgmService _pgmService;
        private IProgrammedActivationService _programmedActivationService;
        private IWirelessDevicesService _wirelessDevicesService;
        private IZoneService _zoneService;
        private ISensorService _sensorService;
        private IMessagesService _messagesService;
        private IRemoteUpdateService _remoteUpdateService;
        private IControlService _controlService;
        private IKeypadsService _keypadsService;
        private ISirensService _sirensService;
        private IEventsPushService _eventsPushService;

        /// <summary>
        /// Stores each injected service for ExecuteDownload to pick from by file name.
        /// </summary>
        public DownloadService(IGeneralService generalService, IOnlineService onlineService, IEthernetService ethernetService, IIpMonitoringService ipMonitoringService, IGprsService gprsService, IEventsService eventsService, IEventCodesService eventCodesService, ICommunicationService communicationService, IPgmService pgmService, IPasswordService passwordService, IProgrammedActivationService programmedActivationService, IWirelessDevicesService wirelessDevicesService, IZoneService zoneService, IMessagesService messagesService, ISensorService sensorService, IRemoteUpdateService remoteUpdateService, IControlService controlService, IKeypadsService keypadsService, ISirensService sirensService)
        {
            _onlineService = onlineService;
            _generalService = generalService;
            _ethernetService = ethernetService;
            _gprsService = gprsService;
            _ipMonitoringService = ipMonitoringService;
            _eventsService = eventsService;
            _eventCodesService = eventCodesService;
            _communicationService = communicationService;
            _passwordService = passwordService;
            _pgmService = pgmService;
            _programmedActivationService = programmedActivationService;
            _wirelessDevicesService = wirelessDevicesService;
            _zoneService = zoneService;
            _messagesService = messagesService;
            _sensorService = sensorService;
            _remoteUpdateService = remoteUpdateService;
            _controlService = controlService;
            _keypadsService = keypadsService;
            _sirensService = sirensService;
        }

        /// <summary>
        /// Callers can pass their own source to cancel later through Cancel, or omit it and use
        /// CancelCurrent.
        /// </summary>
        public async Task Download(string path, CancellationTokenSource token = null)
        {

            // Recorded before the await so that a CancelCurrent call made while the download is
            // running targets this source.
            _currentToken = token ?? new CancellationTokenSource();

            try
            {
                await ExecuteDownload(path);
            }
            catch (Exception e)
            {
                // Only the message is traced; the exception does not reach the caller.
                Mvx.Trace("Arg {0}", e.Message);
            }
        }

        private async Task ExecuteDownload(string path)
        {
            try
            {
                // For example "events_codes_data.json" goes to the event codes service.
                // "online_data_bootloader.json" uses the bootloader request of the online service,
                // which OnlineService writes to online_data.json, replacing the normal online data
                // there.
                switch (path)
                {
                    case "online_data.json":
                        await _onlineService.SaveAsync();
                        break;
                    case "general_data.json":
                        await _generalService.SaveAsync();
                        break;
                    case "ethernet_data.json":
                        await _ethernetService.SaveAsync();
                        break;
                    case "ip_monitoring_data.json":
                        await _ipMonitoringService.SaveAsync();
                        break;
                    case "gprs_data.json":
                        await _gprsService.SaveAsync();
                        break;
                    case "events_data.json":
                        await _eventsService.SaveAsync();
                        break;
                    case "events_codes_data.json":
                        await _eventCodesService.SaveAsync();
                        break;
                    case "communication_data.json":
                        await _communicationService.SaveAsync();
                        break;
                    case "prog_activ_data.json":
                        await _programmedActivationService.SaveAsync();
                        break;
                    case "pwd_data.json":
                        await _passwordService.SaveAsync();
                        break;
                    case "pgm_data.json":
                        await _pgmService.SaveAsync();
                        break;
                    case "wireless_data.json":
                        await _wirelessDevicesService.SaveAsync();
                        break;
                    case "zones_data.json":
                        await _zoneService.SaveAsync();
                        break;
                    case "messages_data.json":
                        await _messagesService.SaveAsync();
                        break;
                    case "sensors_data.json":
                        await _sensorService.SaveAsync();
                        break;
                    case "controls_data.json":
                        await _controlService.SaveAsync();
                        break;
                    case "keypads_data.json":
                        await _keypadsService.SaveAsync();
                        break;
                    case "sirens_data.json":
                        await _sirensService.SaveAsync();
                        break;
                    case "remote_update.json":
                        await _remoteUpdateService.SaveAsync();
                        break;
                    case "online_data_bootloader.json":
                        await _onlineService.SaveAsyncBootloader();
                        break;
                }
            }
            catch (Exception err)
            {
                // Errors thrown by any SaveAsync are logged here, so Download's own catch sees
                // only failures outside this switch.
                Mvx.Trace(err.Message);
            }
        }

		/// <summary>
		/// Does nothing before the first Download because no source has been recorded yet.
		/// </summary>
		public void CancelCurrent()
		{
			if (_currentToken != null)
			{
				_currentToken.Cancel (); 
			}
		}

		/// <summary>
		/// A null argument falls back to the recorded source; otherwise only the passed source is
		/// cancelled and the recorded one is left alone.
		/// </summary>
		public void Cancel(CancellationTokenSource token)
		{
			if(token == null) 
			{
				CancelCurrent();
				return;
			}

			token.Cancel ();
		}
    }
}
