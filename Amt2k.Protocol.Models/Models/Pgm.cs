/*
 * Describes one PGM output: its id, name, password and item settings, plus partition items and a
 * per-day on/off schedule.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Pgm
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Item Active { get; set; }
        public string Password { get; set; }
        public Item OperationMode { get; set; }
        public Item ActivationEvent { get; set; }
        public Item Time { get; set; }
        public Item Partition { get; set; }
        public List<Item> Partitions { get; set; }
        public List<Day> ScheduledOnOff { get; set; }

        public Pgm(int id)
        {
            Id = id;
            // The default name comes from the id, so Pgm(3) is named PGM 3. The capacities 8 and 4
            // only presize the lists, which start empty.
            Name = "PGM " + Id;
            ScheduledOnOff = new List<Day>(8);
            Partitions = new List<Item>(4);
        }
    }
}
