/*
 * Holds the settings of the selected central and a cache of per-topic protocol objects that the
 * rest of the app reaches through Instance. CurrentConnectedCentral supplies the IP address, port,
 * password, MAC address, account and protocol flag. The CentralInformation getter builds one
 * CentralInformation on first use and pushes these settings into it on every read. Each topic
 * getter lazily wraps that same CentralInformation. The caches are static fields, so they live for
 * the process and are shared by every DataService object. CleanAll drops them all so the next read
 * rebuilds them from the current settings.
 */
using Amt2k.Core.Models;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.Services
{
    public class DataService : IDataService
    {
        /// <summary>
        /// Backing field for Instance, created on the first read of Instance and returned on every
        /// later read.
        /// </summary>
        static DataService _instance;
        public static DataService Instance { get { return _instance ?? (_instance = new DataService()); } }

        /// <summary>
        /// Shared by every topic object below, each of which receives it in its constructor; when
        /// it is replaced, the topic objects must be replaced too or they keep talking through the
        /// old one.
        /// </summary>
        private static CentralInformation _centralInformation;
        private static GeneralInformation _generalInformation;
        private static OnlineInformation _onlineInformation;
        private static ZonesInformation _zonesInformation;
        private static EthernetInformation _ethernetInformation;
        private static GprsInformation _gprsInformation;
        private static IpMonitoringInformation _ipMonitoringInformation;
        private static EventsInformation _eventsInformation;
        private static EventCodesInformation _eventCodesInformation;
        private static CommunicationInformation _communicationInformation;
        private static EventsPushInformationAmt8000 _eventsPushInformationAmt8000;
        private static PasswordInformation _passwordInformation;
        private static PgmInformation _pgmInformation;
        private static ProgrammedActvDctvInformation _programmedActvDctvInformation;
        private static WirelessDevicesInformation _wirelessDevicesInformation;
        private static RemoteUpdateInformation _remoteUpdateInformation;
        private static SensorsInformationAmt8000 _sensorsInformationAmt8000;
        private static ControlsInformationAmt8000 _controlsInformationAmt8000;
        private static KeypadsInformationAmt8000 _keypadsInformationAmt8000;
        private static SirensInformationAmt8000 _sirensInformationAmt8000;
        private static MessagesInformation _messagesInformation;

        public IConnection Connection
        {
            get
            {
                // Builds a fresh Connection on every read; an empty PortAddress falls back to
                // 9009, otherwise the text is parsed, so "9010" gives 9010 and non-numeric text
                // makes Convert.ToInt32 throw; the last argument is true only when ConnectionMode
                // equals ConnectionProtocol.Calitta.
                return new Connection(CurrentConnectedCentral.IpAddress, CurrentConnectedCentral.PortAddress.Equals("") ? 9009 : System.Convert.ToInt32(CurrentConnectedCentral.PortAddress), CurrentConnectedCentral.Password, CurrentConnectedCentral.MacAddress, CurrentConnectedCentral.Account, CurrentConnectedCentral.ConnectionMode == (int)ConnectionProtocol.Calitta);
            }
        }

        //Returns true if central was selected.
        public bool HasConnected { get { return CurrentConnectedCentral != null; } }

        /// <summary>
        /// Null until a central is selected; HasConnected reports exactly that, and every getter
        /// that reaches CentralInformation dereferences it, so it must be set first.
        /// </summary>
        public CentralModel CurrentConnectedCentral { get; set; }

        public ICentralInformation CentralInformation
        {
            get
            {
                // Built only once, with the Connection of whichever central is selected at that
                // moment; after that, a change of central reaches it only through
                // SetConnectionData below.
                if (_centralInformation == null)
                {
                    _centralInformation = new CentralInformation(Connection);
                }

                // Runs on every read, with the same port and protocol rules as Connection, so a
                // central selected after the object was built is still used.
                _centralInformation.SetConnectionData(CurrentConnectedCentral.IpAddress, CurrentConnectedCentral.PortAddress.Equals("") ? 9009 : System.Convert.ToInt32(CurrentConnectedCentral.PortAddress), CurrentConnectedCentral.Password, CurrentConnectedCentral.MacAddress, CurrentConnectedCentral.Account, CurrentConnectedCentral.ConnectionMode == (int)ConnectionProtocol.Calitta);

                return _centralInformation;
            }
        }
        
        public OnlineInformation OnlineInformation
        {
            // Every topic getter follows this pattern: build on first read around
            // CentralInformation, then return the same object until CleanAll. The first read of
            // any of them therefore needs a selected central.
            get { return _onlineInformation ?? (_onlineInformation = new OnlineInformation(CentralInformation)); }
        }

        public GeneralInformation GeneralInformation
        {
            get { return _generalInformation ?? (_generalInformation = new GeneralInformation(CentralInformation)); }
        }

        public ZonesInformation ZonesInformation
        {
            get { return _zonesInformation ?? (_zonesInformation = new ZonesInformation(CentralInformation)); }
        }

        public EthernetInformation EthernetInformation
        {
            get { return _ethernetInformation ?? (_ethernetInformation = new EthernetInformation(CentralInformation)); }
        }

        public GprsInformation GprsInformation
        {
            get { return _gprsInformation ?? (_gprsInformation = new GprsInformation(CentralInformation)); }
        }

        public IpMonitoringInformation IpMonitoringInformation
        {
            get { return _ipMonitoringInformation ?? (_ipMonitoringInformation = new IpMonitoringInformation(CentralInformation)); }
        }

        public EventsInformation EventsInformation
        {
            get { return _eventsInformation ?? (_eventsInformation = new EventsInformation(CentralInformation)); }
        }

        public EventCodesInformation EventCodesInformation
        {
            get { return _eventCodesInformation ?? (_eventCodesInformation = new EventCodesInformation(CentralInformation)); }
        }

        public CommunicationInformation CommunicationInformation
        {
            get { return _communicationInformation ?? (_communicationInformation = new CommunicationInformation(CentralInformation)); }
        }

        public PasswordInformation PasswordInformation
        {
            get { return _passwordInformation ?? (_passwordInformation = new PasswordInformation(CentralInformation)); }
        }

        public EventsPushInformationAmt8000 EventsPushInformationAmt8000
        {
            get { return _eventsPushInformationAmt8000 ?? (_eventsPushInformationAmt8000 = new EventsPushInformationAmt8000(CentralInformation)); }
        }

        public ProgrammedActvDctvInformation ProgrammedActvDctvInformation
        {
            get { return _programmedActvDctvInformation ?? (_programmedActvDctvInformation = new ProgrammedActvDctvInformation((CentralInformation))); }
        }

        public WirelessDevicesInformation WirelessDevicesInformation
        {
            get { return _wirelessDevicesInformation ?? (_wirelessDevicesInformation = new WirelessDevicesInformation(CentralInformation)); }
        }

        public RemoteUpdateInformation RemoteUpdateInformation
        {
            get { return _remoteUpdateInformation ?? (_remoteUpdateInformation = new RemoteUpdateInformation(CentralInformation)); }
        }

        public SensorsInformationAmt8000 SensorsInformationAmt8000
        {
            get { return _sensorsInformationAmt8000 ?? (_sensorsInformationAmt8000 = new SensorsInformationAmt8000(CentralInformation)); }
        }

        public ControlsInformationAmt8000 ControlsInformationAmt8000
        {
            get { return _controlsInformationAmt8000 ?? (_controlsInformationAmt8000 = new ControlsInformationAmt8000(CentralInformation)); }
        }

        public KeypadsInformationAmt8000 KeypadsInformationAmt8000
        {
            get { return _keypadsInformationAmt8000 ?? (_keypadsInformationAmt8000 = new KeypadsInformationAmt8000(CentralInformation)); }
        }

        public SirensInformationAmt8000 SirensInformationAmt8000
        {
            get { return _sirensInformationAmt8000 ?? (_sirensInformationAmt8000 = new SirensInformationAmt8000(CentralInformation)); }
        }

        public MessagesInformation MessagesInformation
        {
            get { return _messagesInformation ?? (_messagesInformation = new MessagesInformation(CentralInformation)); }
        }

        public PgmInformation PgmInformation
        {
            get { return _pgmInformation ?? (_pgmInformation = new PgmInformation(CentralInformation)); }
        }

        /// <summary>
        /// Clean all center information (resetAll use connection params)
        /// </summary>
        public void CleanAll()
        {
            // Clearing this forces a new CentralInformation built from the current Connection. The
            // topic objects are cleared with it so none of them keeps a reference to the discarded
            // CentralInformation.
            _centralInformation = null;
            _generalInformation = null;
            _onlineInformation = null;
            _zonesInformation = null;
            _ethernetInformation = null;
            _gprsInformation = null;
            _ipMonitoringInformation = null;
            _eventsInformation = null;
            _eventCodesInformation = null;
            _communicationInformation = null;
            _eventsPushInformationAmt8000 = null;
            _remoteUpdateInformation = null;
            _passwordInformation = null;
            _pgmInformation = null;
            _programmedActvDctvInformation = null;
            _wirelessDevicesInformation = null;
            _messagesInformation = null;
            _sensorsInformationAmt8000 = null;
            _controlsInformationAmt8000 = null;
            _keypadsInformationAmt8000 = null;
            _sirensInformationAmt8000 = null;
        }
    }
}
