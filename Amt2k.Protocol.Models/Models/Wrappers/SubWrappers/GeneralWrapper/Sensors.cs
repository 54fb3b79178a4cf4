/*
 * Holds a sensor item list with an id and a name. Both constructors create the list, but only the
 * second one sets Id.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Sensors
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<Item> Items { get; set; }

        public Sensors()
        {
            Items = new List<Item>();
        }

        public Sensors(int id)
        {
            Id = id;
            Items = new List<Item>();
        }
    }
}
