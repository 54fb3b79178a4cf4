using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// High-level online operations against the panel, all asynchronous. Request returns a filled
    /// OnlineWrapper, and DisableAlarm and EnablePartition report success as a bool rather than
    /// throwing through the signature.
    /// </summary>
    public interface IOnlineInformation
    {
        /// <summary>
        /// Request online information from panel and populate the object
        /// </summary>
        Task<OnlineWrapper> Request();

        /// <summary>
        /// Communicate with the panel and disable alarm
        /// </summary>
        Task<bool> DisableAlarm();

        /// <summary>
        /// Communicate with the panel and enable a specific partition
        /// </summary>
        /// <param name="partition">Partition type enum model</param>
        Task<bool> EnablePartition(PartitionType partition);
    }
}
