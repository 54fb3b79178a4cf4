/*
 * Holds schedule data: a sync interval item plus holiday, day and partition lists.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class ProgrammedActvDctvWrapper
    {
        public Item SyncInterval { get; set; }
        public List<Holiday> Holidays { get; set; }
        public List<Day> Days { get; set; }
        public List<Item> Partitions { get; set; }

        /// <summary>
        /// Capacities 10, 8 and 16 only presize the lists; all start empty, and SyncInterval stays
        /// null.
        /// </summary>
        public ProgrammedActvDctvWrapper()
        {
            Holidays = new List<Holiday>(10);
            Days = new List<Day>(8);
            Partitions = new List<Item>(16);
        }
    }
}
