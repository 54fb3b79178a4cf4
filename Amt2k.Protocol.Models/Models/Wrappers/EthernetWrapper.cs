/*
 * Groups Ethernet settings. The IP and Wi-Fi item lists start empty, while the link test period is
 * one pre-made text item with an empty value.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class EthernetWrapper
    {
        public List<Item> IpConfigurations { get; set; }
        public Item LinkTestPeriod { get; set; }
        public List<Item> WifiConfiguration { get; set; }

        public EthernetWrapper()
        {
            IpConfigurations = new List<Item>();
            WifiConfiguration = new List<Item>();
            LinkTestPeriod = new Item(ItemKeys.ETHERNET_LINKTESTPERIOD, string.Empty, ItemType.Text);
        }
    }
}
