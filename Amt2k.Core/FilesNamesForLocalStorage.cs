/*
 * Holds the fixed JSON file names used for local storage, one constant per data area. Each value
 * is a bare file name with no folder. Because they are const strings, C# compiles the values into
 * every assembly that references them, so a changed value reaches callers only after they are
 * rebuilt. Changing a value makes every caller use a different file name from then on.
 */
namespace Amt2k.Core
{
    public static class FilesNamesForLocalStorage
    {
        public const string CentralData = "central_data.json";
        public const string OnlineData = "online_data.json";
        public const string OnlineDataBootloader = "online_data_bootloader.json";
        public const string GeneralData = "general_data.json";
        public const string EthernetData = "ethernet_data.json";
        public const string IpMonitoringData = "ip_monitoring_data.json";
        public const string GprsData = "gprs_data.json";
        public const string EventsData = "events_data.json";
        /// <summary>
        /// These values do not mirror their constant names: EventCodesData maps to
        /// "events_codes_data", WirelessDeviceData to "wireless_data" and RemoteUpdateData to
        /// "remote_update".
        /// </summary>
        public const string EventCodesData = "events_codes_data.json";
        public const string CommunicationData = "communication_data.json";
        public const string PwdData = "pwd_data.json";
        public const string PgmData = "pgm_data.json";
        public const string ZonesData = "zones_data.json";
        public const string WirelessDeviceData = "wireless_data.json";
        public const string MessagesData = "messages_data.json";
        public const string ProgrammedActiviationData = "prog_activ_data.json";
        public const string RememberData = "remember_data.json";
        public const string SensorsData = "sensors_data.json";
        public const string RemoteUpdateData = "remote_update.json";
        public const string ControlsData = "controls_data.json";
        public const string KeypadsData = "keypads_data.json";
        public const string SirensData = "sirens_data.json";
        public const string EventsPushData = "events_push_data.json";
    }
}
