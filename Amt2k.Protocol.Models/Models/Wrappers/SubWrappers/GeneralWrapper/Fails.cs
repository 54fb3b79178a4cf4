/*
 * Wraps the fails item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Fails
    {
        public List<Item> Items { get; set; }

        public Fails()
        {
            Items = new List<Item>();
        }
    }
}
