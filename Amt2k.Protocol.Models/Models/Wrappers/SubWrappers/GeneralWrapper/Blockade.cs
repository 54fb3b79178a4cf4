/*
 * Wraps the blockade item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Blockade
    {
        public List<Item> Items { get; set; }

        public Blockade()
        {
            Items = new List<Item>();
        }
    }
}
