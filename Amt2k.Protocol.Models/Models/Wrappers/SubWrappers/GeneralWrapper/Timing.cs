/*
 * Wraps the timing item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Timing
    {
        public List<Item> Items { get; set; }

        public Timing()
        {
            Items = new List<Item>();
        }
    }
}
