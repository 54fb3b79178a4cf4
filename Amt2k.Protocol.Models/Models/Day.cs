/*
 * Pairs a day name with an item list that is created empty, so callers can add items right away.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Day
    {
        public string Name { get; set; }

        public List<Item> Items { get; set; }

        public Day(string name)
        {
            Name = name;
            Items = new List<Item>();
        }
    }
}
