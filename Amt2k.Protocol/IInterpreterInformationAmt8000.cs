using System.Collections.Generic;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public interface IInterpreterInformationAmt8000
    {
        /// <summary>
        /// Check if packet received from alarm central is the expected one
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="command">Command to verify if its the correct one</param>
        /// <returns>Result</returns>
        bool VerifyExpectedPacket(byte[] data, CommandTypesAmt8000 command);

        /// <summary>
        /// Turns a byte into a binary string.
        /// </summary>
        /// <param name="data">Array of data</param>
        /// <param name="index">Index of byte to be converted</param>
        /// <param name="bitToCheck">Bit to be read</param>
        /// <returns>Byte in string</returns>
        string ReadBitAsString(byte[] data, int index, int bitToCheck);

        /// <summary>
        /// Read data from packet
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadOnlineWrapper(byte[] data);

        /// <summary>
        /// Read alarm status online from a packet
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadAlarmStatus(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read alarm status online from a packet for 8000 models
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadAlarmStatusAmt8000(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read partition status from a packet
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadPartitionStatus(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read pgm status from a packet
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadPgmStatus(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read the date where the alarm was triggered
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadOnlineAlarmDate(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read the hour where the alarm was triggered
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadOnlineAlarmHour(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read array of open zones
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadOnlineOpenZones(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read array of alarm triggered zones
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadOnlineAlarmZones(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read array of bypassed / inhited zones
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadOnlineBypassedZones(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read status for only one device when its a request based on a device request change
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadSinalDevice(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read full status given a status full command sent/received
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="liveInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        OnlineWrapper ReadStatusFull(byte[] data, OnlineWrapper liveInfo);

        /// <summary>
        /// Read whether partitioning is enabled or disabled
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        bool ReadPartitioning(byte[] data);

        /// <summary>
        /// Read general data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="central">Central information for adjusting number to be filled</param>
        /// <returns>Info gotten</returns>
        GeneralWrapper ReadGeneral(byte[] data, ICentralInformation central);

        /// <summary>
        /// Read general blockade data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="central">Central information for adjusting number to be filled</param>
        /// <returns>Info gotten</returns>
        Blockade ReadBlockade(byte[] data, ICentralInformation central);

        /// <summary>
        /// Read fails data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        Fails ReadFails(byte[] data);

        /// <summary>
        /// Read sensors data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        Sensors ReadSensors(byte[] data);

        /// <summary>
        /// Read auto activation data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        AutoActivation ReadAutoActivation(byte[] data);

        /// <summary>
        /// Read inativity time data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        Item ReadInativityTime(byte[] data);

        /// <summary>
        /// Read siren timeout data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="central">Central information for adjusting number to be filled</param>
        /// <returns>Info gotten</returns>
        Timing ReadSirenTimeout(byte[] data, ICentralInformation central);

        /// <summary>
        /// Read entry time data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="central">Central information for adjusting number to be filled</param>
        /// <returns>Info gotten</returns>
        Timing ReadEntryTime(byte[] data, ICentralInformation central);

        /// <summary>
        /// Read exit time data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="central">Central information for adjusting number to be filled</param>
        /// <returns>Info gotten</returns>
        Timing ReadExitTime(byte[] data, ICentralInformation central);

        /// <summary>
        /// Read panic options data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="generalInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GeneralWrapper ReadPanicOptions(byte[] data, GeneralWrapper generalInfo);

        /// <summary>
        /// Convert specific byte of data to string
        /// </summary>
        /// <param name="data">Packet data received</param>
        /// <param name="index">Index to be read</param>
        /// <param name="command">Command to be read</param>
        /// <returns>Value converted to string</returns>
        string ReadByteToString(byte[] data, int index, CommandTypesAmt8000 command);

        /// <summary>
        /// Read bit as string
        /// </summary>
        /// <param name="data">Packet data received</param>
        /// <param name="index">Index to be read</param>
        /// <param name="bitToCheck">Bit to be read</param>
        /// <param name="command">Command to be read</param>
        /// <returns>Bit converted to string</returns>
        string ReadBitAsString(byte[] data, int index , int bitToCheck, CommandTypesAmt8000 command);

        /// <summary>
        /// Read zones type data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="numberOfZones">Max number of zones</param>
        /// <returns>Info gotten</returns>
        List<Zone> ReadZonesTypes(byte[] data, int numberOfZones);

        /// <summary>
        /// Read zones partition data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="zones">Object to be filled with the info gotten</param>
        /// <returns>Info gotten</returns>
        List<Zone> ReadZonesPartition(byte[] data, List<Zone> zones);

        /// <summary>
        /// Read zones fast enabler data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="zones">Object to be filled with the info gotten</param>
        /// <returns>Info gotten</returns>
        List<Zone> ReadZonesFast(byte[] data, List<Zone> zones);

        /// <summary>
        /// Read zones intelligent enabler data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="zones">Object to be filled with the info gotten</param>
        /// <returns>Info gotten</returns>
        List<Zone> ReadZonesIntelligent(byte[] data, List<Zone> zones);

        /// <summary>
        /// Read zones silent enabler data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="zones">Object to be filled with the info gotten</param>
        /// <returns>Info gotten</returns>
        List<Zone> ReadZonesSilent(byte[] data, List<Zone> zones);

        /// <summary>
        /// Read zones audio verification enabler data from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="zones">Object to be filled with the info gotten</param>
        /// <returns>Info gotten</returns>
        List<Zone> ReadZonesNa(byte[] data, List<Zone> zones);

        /// <summary>
        /// Read zones type data from alarm panel for model 24net
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="numberOfZones">Max number of zones</param>
        /// <returns>Info gotten</returns>
        List<Zone> ReadZonesTypes24Net(byte[] data, int numberOfZones);

        /// <summary>
        /// Read password from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="numberOfUsers">Max number of users</param>
        /// <param name="passwordsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PasswordWrapper ReadPasswords(byte[] data, int numberOfUsers, PasswordWrapper passwordsInfo);

        /// <summary>
        /// Read password from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="passwords">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PasswordWrapper ReadPasswordsPartition(byte[] data, PasswordWrapper passwords);

        /// <summary>
        /// Read password from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="passwords">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PasswordWrapper ReadPasswordsActiveOnly(byte[] data, PasswordWrapper passwords);

        /// <summary>
        /// Read password by pass enabled/date-atempts status
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="passwords">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PasswordWrapper ReadPasswordsByPass(byte[] data, PasswordWrapper passwords);

        /// <summary>
        /// Read password by only distributed enabled/date-atempts status
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="passwords">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PasswordWrapper ReadPasswordsStay(byte[] data, PasswordWrapper passwords);

        /// <summary>
        /// Read password from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="numberOfUsers">Max number of users</param>
        /// <param name="passwordsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PasswordWrapper ReadPasswordsAnm24Net(byte[] data, int numberOfUsers, PasswordWrapper passwordsInfo);

        /// <summary>
        /// Read monitoring options from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        CommunicationWrapper ReadMonitoringOptions(byte[] data);

        /// <summary>
        /// Read phone number monitors from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="communicationInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        CommunicationWrapper ReadPhoneNumbers(byte[] data, CommunicationWrapper communicationInfo);

        /// <summary>
        /// Read periodic test call time info from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="communicationInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        CommunicationWrapper ReadPeriodicTestTime(byte[] data, CommunicationWrapper communicationInfo);

        /// <summary>
        /// Read monitoring accounts from alarm panel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="communicationInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        CommunicationWrapper ReadMonitoringAccounts(byte[] data, CommunicationWrapper communicationInfo);

        /// <summary>
        /// Read automation PGM Operation mode state
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="numberOfPgms">Number of pgms within the packet</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmOperationMode(byte[] data, int numberOfPgms);

        /// <summary>
        /// Read automation PGM time
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="pgmInfo">Wrapper to be processed and filled with info</param>
        /// <param name="numberOfPgms">Number of pgms within the packet</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmTime(byte[] data, PgmWrapper pgmInfo, int numberOfPgms);

        /// <summary>
        /// Read automation PGM partition
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="pgmInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmPartition(byte[] data, PgmWrapper pgmInfo);

        /// <summary>
        /// Read days of week to turn pgm on
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="pgmInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmAutoOnDays(byte[] data, PgmWrapper pgmInfo);

        /// <summary>
        /// Read time to automatically turn pgm on
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="pgmInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmAutoOnTime(byte[] data, PgmWrapper pgmInfo);

        /// <summary>
        /// Read days of week to turn pgm off
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="pgmInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmAutoOffDays(byte[] data, PgmWrapper pgmInfo);

        /// <summary>
        /// Read time to automatically turn pgm off
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="pgmInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmAutoOffTime(byte[] data, PgmWrapper pgmInfo);

        /// <summary>
        /// Read holydays for an pgm specified
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="pgmInfo">Wrapper to be processed and filled with info</param>
        /// <param name="offsetPgm">Pgm identification</param>
        /// <returns>Info gotten</returns>
        PgmWrapper ReadPgmHolydays(byte[] data, PgmWrapper pgmInfo, int offsetPgm);

        /// <summary>
        /// Read IP monitoring central station 1
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        IpMonitoringWrapper ReadIpAddress(byte[] data);

        /// <summary>
        /// Read IP Monitoring port number
        /// </summary>
        /// <param name="data">Packet received</param>
        /// <param name="ipMonitoringInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        IpMonitoringWrapper ReadPortNumber(byte[] data, IpMonitoringWrapper ipMonitoringInfo);

        /// <summary>
        /// Read IP monitoring dns server
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ipMonitoringInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        IpMonitoringWrapper ReadDnsAddress(byte[] data, IpMonitoringWrapper ipMonitoringInfo);

        /// <summary>
        /// Read IP monitoring options
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ipMonitoringInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        IpMonitoringWrapper ReadMonitoringOptions(byte[] data, IpMonitoringWrapper ipMonitoringInfo);

        /// <summary>
        /// Read local ip address
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadLocalIpAddressAmt8000(byte[] data);

        /// <summary>
        /// Read subnet mask
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadLocalSubnetMaskAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read gateway
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadGatewayAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read dns servers
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadDnsServersAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read ethernet keep alive time
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadEthernetKeepAliveAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read ethernet other options
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadEthernetOptionsAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read wifi ssid
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadWifiSsidAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read wifi password
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadWifiPasswordAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read wifi security mode
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="ethernetInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EthernetWrapper ReadWifiSecurityAmt8000(byte[] data, EthernetWrapper ethernetInfo);

        /// <summary>
        /// Read user login used to communicate to gprs apn
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsUserLoginAmt8000(byte[] data);

        /// <summary>
        /// Read password to communicate to gprs apn
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsPasswordAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read apn used in device
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsApnAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read optional pin to communicate with apn
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsPinAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read dns servers ip for gprs communication
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsDnsServersAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read gprs keep alive time option
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsKeepAliveAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read gprs reconnection time option
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsReconnectionTimeAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read other options for gprs
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsOptionsAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read gprs sms events
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsSmsEventsAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read gprs sms phone numbers
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="gprsInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GprsWrapper ReadGprsSmsPhoneNumbersAmt8000(byte[] data, GprsWrapper gprsInfo);

        /// <summary>
        /// Read days that the auto arm is enabled
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        ProgrammedActvDctvWrapper ReadAutoArmDaysAmt8000(byte[] data);

        /// <summary>
        /// Read auto arm time
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="prgmdInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ProgrammedActvDctvWrapper ReadAutoArmTimeAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo);

        /// <summary>
        /// Read days that the auto disarm is enabled
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="prgmdInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ProgrammedActvDctvWrapper ReadAutoDisarmDaysAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo);

        /// <summary>
        /// Read auto disarm time
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="prgmdInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ProgrammedActvDctvWrapper ReadAutoDisarmTimeAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo);

        /// <summary>
        /// Read date time sinc interval time
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="prgmdInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ProgrammedActvDctvWrapper ReadDateTimeSincIntervalTimeAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo);

        /// <summary>
        /// Read holydays
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="prgmdInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ProgrammedActvDctvWrapper ReadHolydaysAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo);

        /// <summary>
        /// Read partitions to arm/disarm automatically
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="prgmdInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ProgrammedActvDctvWrapper ReadPartitionsAutoArmAmt8000(byte[] data, ProgrammedActvDctvWrapper prgmdInfo);

        /// <summary>
        /// Read codes for arm system
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadSystemArmAmt8000(byte[] data);

        /// <summary>
        /// Read codes for diarm system
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventCodesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadSystemDisarmAmt8000(byte[] data, EventCodesWrapper eventCodesInfo);

        /// <summary>
        /// Read codes for restore zones
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventCodesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadZonesRestorationAmt8000(byte[] data, EventCodesWrapper eventCodesInfo);

        /// <summary>
        /// Read codes for zones trigger
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventCodesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadZonesAlarmAmt8000(byte[] data, EventCodesWrapper eventCodesInfo);

        /// <summary>
        /// Read codes for zone tamper restoration
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventCodesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadZoneTamperRestoreAmt8000(byte[] data, EventCodesWrapper eventCodesInfo);

        /// <summary>
        /// Read codes for when the zone has the tampering alert trigger
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventCodesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadZoneTampereAmt8000(byte[] data, EventCodesWrapper eventCodesInfo);

        /// <summary>
        /// Read codes for system opening
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventCodesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadSystemOpeningAmt8000(byte[] data, EventCodesWrapper eventCodesInfo);

        /// <summary>
        /// Read codes for system restoration
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventCodesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        EventCodesWrapper ReadSystemRestoreAmt8000(byte[] data, EventCodesWrapper eventCodesInfo);

        /// <summary>
        /// Read panel name
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadPanelNameAmt8000(byte[] data);

        /// <summary>
        /// Read custom message
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="messagesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadCustomMessageAmt8000(byte[] data, MessagesWrapper messagesInfo);

        /// <summary>
        /// Read zones names
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="messagesInfo">Wrapper to be processed and filled with info</param>
        /// <param name="size">Max number</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadZonesNamesAmt8000(byte[] data, MessagesWrapper messagesInfo, int size);

        /// <summary>
        /// Read users names
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="messagesInfo">Wrapper to be processed and filled with info</param>
        /// <param name="size">Max number</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadUsersNamesAmt8000(byte[] data, MessagesWrapper messagesInfo, int size);

        /// <summary>
        /// Read partitions names
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="messagesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadPartitionNamesAmt8000(byte[] data, MessagesWrapper messagesInfo);

        /// <summary>
        /// Read pgm names
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="messagesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadPgmNamesAmt8000(byte[] data, MessagesWrapper messagesInfo);

        /// <summary>
        /// Read keypads names
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="messagesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadKeypadsNamesAmt8000(byte[] data, MessagesWrapper messagesInfo);

        /// <summary>
        /// Read siren names
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="messagesInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        MessagesWrapper ReadSirenNamesAmt8000(byte[] data, MessagesWrapper messagesInfo);

        /// <summary>
        /// Read event buffer
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="eventsInfo">Wrapper to be processed and filled with info</param>
        /// <param name="size">Max number</param>
        /// <param name="centralModel">Central model</param>
        /// <returns>Info gotten</returns>
        EventsWrapper ReadEventBuffer(byte[] data, EventsWrapper eventsInfo, int size, string centralModel);

        /// <summary>
        /// Read alarm date program
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="generalInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GeneralWrapper ReadAlarmDate(byte[] data, GeneralWrapper generalInfo);

        /// <summary>
        /// Read alarm hour program
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="generalInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GeneralWrapper ReadAlarmHour(byte[] data, GeneralWrapper generalInfo);

        /// <summary>
        /// Read configuration for 24net
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="generalInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GeneralWrapper ReadConfig24Net(byte[] data, GeneralWrapper generalInfo);

        /// <summary>
        /// Read sensors configuration
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        SensorsWrapper ReadSensorsConfiguration(byte[] data);

        /// <summary>
        /// Read sinal level for sensors
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="sensorsWrapper">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        SensorsWrapper ReadSensorsNivelSinalRF(byte[] data, SensorsWrapper sensorsWrapper);

        /// <summary>
        /// Read sensors trouble status
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="sensorsWrapper">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        SensorsWrapper ReadSensorsTroubleStatusRF(byte[] data, SensorsWrapper sensorsWrapper);

        /// <summary>
        /// Read ssids available
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="wifiAvailables">Object to be populated with ssid's found</param>
        /// <returns>Info gotten</returns>
        List<Item> ReadWifiSsidsAvailables(byte[] data, List<Item> wifiAvailables);

        /// <summary>
        /// Read mac address
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        string ReadMac(byte[] data);

        /// <summary>
        /// Read settings for key 1
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        ControlsWrapper ReadControlsButton1Function(byte[] data);

        /// <summary>
        /// Read settings for key 2
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="controlsWrapper">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ControlsWrapper ReadControlsButton2Function(byte[] data, ControlsWrapper controlsWrapper);

        /// <summary>
        /// Read settings for key 3
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="controlsWrapper">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        ControlsWrapper ReadControlsButton3Function(byte[] data, ControlsWrapper controlsWrapper);

        /// <summary>
        /// Read rf channel
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="generalInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GeneralWrapper ReadRfChannel(byte[] data, GeneralWrapper generalInfo);

        /// <summary>
        /// Read partitions enabled keypads
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        KeypadsWrapper ReadKeypadsPartition(byte[] data);

        /// <summary>
        /// Read panic key function
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="generalInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        GeneralWrapper ReadPanicKeyFunction(byte[] data, GeneralWrapper generalInfo);

        /// <summary>
        /// Read partitions enabled sirens
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <returns>Info gotten</returns>
        SirensWrapper ReadSirensPartition(byte[] data);

        /// <summary>
        /// Read partitions enabled sirens beep
        /// </summary>
        /// <param name="data">Packet data</param>
        /// <param name="sirensInfo">Wrapper to be processed and filled with info</param>
        /// <returns>Info gotten</returns>
        SirensWrapper ReadPartitionsEnabledSirenBeep(byte[] data, SirensWrapper sirensInfo);
    }
}
