/*
 * Holds zone settings: zone-cancel and smart-zone items, a zone list, configuration items, and
 * league-entry items for each partition and for activation and deactivation.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class ZonesWrapper
    {
        public Item WarningsToCancelZone { get; set; }
        public Item SmartZoneTime { get; set; }
        public Item AutomaticCancellingByZoneOpening { get; set; }
        public List<Zone> Zones { get; set; }
        public List<Item> Configurations { get; set; }
        public Item ZoneLeagueEntry { get; set; }
        public Item PartitionALeagueEntry { get; set; }
        public Item PartitionBLeagueEntry { get; set; }
        public Item PartitionCLeagueEntry { get; set; }
        public Item PartitionDLeagueEntry { get; set; }
        public Item AtvLeagueEntry { get; set; }
        public Item DtvLeagueEntry { get; set; }

        /// <summary>
        /// Zones is only presized to 64 and starts empty; every single Item property stays null
        /// until assigned.
        /// </summary>
        public ZonesWrapper()
        {
            Zones = new List<Zone>(64);
            Configurations = new List<Item>();
        }
    }
}
