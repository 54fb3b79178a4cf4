/*
 * Pairs a holiday name with an item list that is created empty, so items can be added immediately.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Holiday
    {
        public string Name { get; set; }

        public List<Item> Items { get; set; }

        public Holiday(string name)
        {
            Name = name;
            Items = new List<Item>();
        }
    }

}
