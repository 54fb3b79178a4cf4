/*
 * Describes one zone by id, name and single items for its state and flags, plus PgmBlocks and
 * ZoneTypesAnm24Net item lists.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Zone
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Item OpenedZone { get; set; }
        public Item TriggeredZone { get; set; }
        public Item Partition { get; set; }
        public Item FastZone { get; set; }
        public Item SmartZone { get; set; }
        public Item SilentZone { get; set; }
        public Item ZoneType { get; set; }
        public Item ChimeZone { get; set; }
        public Item NAZone { get; set; }
        public Item ZoneStatus { get; set; }
        public Item CancelledZone { get; set; }
        public List<Item> PgmBlocks { get; set; }
        public List<Item> ZoneTypesAnm24Net { get; set; }

        /// <summary>
        /// Name and all single items stay null. The two lists are presized to 24 and 8 but start
        /// empty, so indexing them before adding anything throws.
        /// </summary>
        public Zone(int id)
        {
            Id = id;
            ZoneTypesAnm24Net = new List<Item>(24);
            PgmBlocks = new List<Item>(8);
        }
    }
}
