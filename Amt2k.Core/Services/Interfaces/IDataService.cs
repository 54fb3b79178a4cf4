/*
 * Gives access to the central marked as currently connected, a HasConnected flag, and one protocol
 * information object per data area, such as general, zones, events, passwords and sirens. Only
 * CurrentConnectedCentral has a setter. Every information property is get-only, so callers read
 * and change these objects but cannot replace them through this interface.
 */
using Amt2k.Core.Models;

namespace Amt2k.Core.Services
{
    public interface IDataService
    {
        bool HasConnected
        {
            get;
        }

        /// <summary>
        /// The only settable member. Assigning it swaps which central the other members are read
        /// for.
        /// </summary>
        CentralModel CurrentConnectedCentral { get; set; }

        /// <summary>
        /// Only this property is typed by an interface (ICentralInformation). The others use
        /// concrete protocol types.
        /// </summary>
        Amt2k.Protocol.ICentralInformation CentralInformation { get; }

		Amt2k.Protocol.GeneralInformation GeneralInformation { get; }

        Amt2k.Protocol.EventsPushInformationAmt8000 EventsPushInformationAmt8000 { get; }

        Amt2k.Protocol.CommunicationInformation CommunicationInformation{ get; }

		Amt2k.Protocol.OnlineInformation OnlineInformation { get; }

		Amt2k.Protocol.ZonesInformation ZonesInformation { get; }

		Amt2k.Protocol.EthernetInformation EthernetInformation { get; }

		Amt2k.Protocol.GprsInformation GprsInformation { get; }

        Amt2k.Protocol.IpMonitoringInformation IpMonitoringInformation { get; }

		Amt2k.Protocol.EventsInformation EventsInformation { get; }

		Amt2k.Protocol.EventCodesInformation EventCodesInformation { get; }

        Amt2k.Protocol.PgmInformation PgmInformation { get; }

        Amt2k.Protocol.WirelessDevicesInformation WirelessDevicesInformation { get; }

        Amt2k.Protocol.SensorsInformationAmt8000 SensorsInformationAmt8000 { get; }

        Amt2k.Protocol.ProgrammedActvDctvInformation ProgrammedActvDctvInformation { get; }

        Amt2k.Protocol.MessagesInformation MessagesInformation { get; }

        Amt2k.Protocol.PasswordInformation PasswordInformation { get; }

        Amt2k.Protocol.RemoteUpdateInformation RemoteUpdateInformation { get; }

        Amt2k.Protocol.ControlsInformationAmt8000 ControlsInformationAmt8000 { get; }

        Amt2k.Protocol.KeypadsInformationAmt8000 KeypadsInformationAmt8000 { get; }

        Amt2k.Protocol.SirensInformationAmt8000 SirensInformationAmt8000 { get; }
    }
}
