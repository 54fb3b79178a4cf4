/*
 * Wraps a time item list, created empty on construction.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Time
    {
        public List<Item> Items { get; set; }

        public Time()
        {
            Items = new List<Item>();
        }
    }
}
