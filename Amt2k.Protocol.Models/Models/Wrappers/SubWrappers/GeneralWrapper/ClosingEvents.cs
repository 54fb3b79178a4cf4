/*
 * Wraps the closing-events item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class ClosingEvents
    {
        public List<Item> Items { get; set; }

        public ClosingEvents()
        {
            Items = new List<Item>();
        }
    }
}
