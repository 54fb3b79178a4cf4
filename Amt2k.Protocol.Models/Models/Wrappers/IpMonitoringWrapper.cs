/*
 * Holds item lists for two monitoring servers and a radio-button item that chooses communication
 * priority, all created by the constructor.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class IpMonitoringWrapper
    {
        public List<Item> Server1 { get; set; }
        public List<Item> Server2 { get; set; }
        public Item CommunicationPriority { get; set; }

        public IpMonitoringWrapper()
        {
            Server1 = new List<Item>();
            Server2 = new List<Item>();
            CommunicationPriority = new Item(ItemKeys.IPMONITORING_COMMUNICATION_PRIORITY, string.Empty, ItemType.RadioButton);
        }
    }
}
