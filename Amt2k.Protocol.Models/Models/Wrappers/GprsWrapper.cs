/*
 * Groups GPRS settings: two SIM item lists, DNS, SMS options, SMS phone numbers and SMS events,
 * plus two single text items.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class GprsWrapper
    {
        public List<Item> SimCard1 { get; set; }
        public List<Item> SimCard2 { get; set; }
        public List<Item> DnsServer { get; set; }
        public Item GprsLinkTestPeriod { get; set; }
        public Item TimeBetweenReconnections { get; set; }
        public List<Item> SMS { get; set; }
        public List<Item> SmsPhoneNumbers { get; set; }
        public List<Item> SmsEvents { get; set; }

        public GprsWrapper()
        {
            SimCard1 = new List<Item>();
            SimCard2 = new List<Item>();
            DnsServer = new List<Item>();
            SMS = new List<Item>();
            SmsPhoneNumbers = new List<Item>();
            SmsEvents = new List<Item>();
            // The two single settings start as text items with empty values, so they are never
            // null on a new instance, unlike the unset single items in other wrappers.
            GprsLinkTestPeriod = new Item(ItemKeys.GPRS_GPRSLINKTESTPERIOD, string.Empty, ItemType.Text);
            TimeBetweenReconnections = new Item(ItemKeys.GPRS_TIMEBETWEENRECONNECTIONS, string.Empty, ItemType.Text);
        }
    }
}
