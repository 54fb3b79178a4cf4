/*
 * Groups communication settings: item lists for phone numbers, monitoring accounts, periodic test,
 * remote access and general options. It also holds four single items for smartphone use, reporting
 * mode and two monitoring protocols.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class CommunicationWrapper
    {
        public List<Item> PhoneNumbers { get; set; }
        public List<Item> MonitoringAccounts { get; set; }
        public List<Item> PeriodicalTest { get; set; }
        public List<Item> RemoteAccess { get; set; }
        public List<Item> General { get; set; }
        public Item Smartphone { get; set; }
        public Item ReportageMode { get; set; }
        public Item MonitoringProtocol1 { get; set; }
        public Item MonitoringProtocol2 { get; set; }

        public CommunicationWrapper()
        {
            MonitoringAccounts = new List<Item>();
            PeriodicalTest = new List<Item>();
            PhoneNumbers = new List<Item>();
            General = new List<Item>();
            RemoteAccess = new List<Item>();
            // The single items are built up front with empty values, a flag for smartphone and
            // radio buttons for the other three. They are therefore never null on a fresh
            // instance, and the five lists start empty.
            Smartphone = new Item(ItemKeys.COMMUNICATION_SMARTPHONECOMMUNICATION, string.Empty, ItemType.Flag);
            ReportageMode = new Item(ItemKeys.COMMUNICATION_REPORTAGEMODE, string.Empty, ItemType.RadioButton);
            MonitoringProtocol1 = new Item(ItemKeys.COMMUNICATION_MONITORINGPROTOCOL1, string.Empty, ItemType.RadioButton);
            MonitoringProtocol2 = new Item(ItemKeys.COMMUNICATION_MONITORINGPROTOCOL2, string.Empty, ItemType.RadioButton);
        }
    }
}
