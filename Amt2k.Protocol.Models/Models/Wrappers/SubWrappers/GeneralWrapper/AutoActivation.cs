/*
 * Wraps the auto-activation item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class AutoActivation
    {
        public List<Item> Items { get; set; }

        public AutoActivation()
        {
            Items = new List<Item>();
        }
    }
}
