/*
 * Wraps the opening-events item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class OpeningEvents
    {
        public List<Item> Items { get; set; }

        public OpeningEvents()
        {
            Items = new List<Item>();
        }
    }
}
