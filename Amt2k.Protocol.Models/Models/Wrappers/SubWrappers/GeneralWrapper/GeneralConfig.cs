/*
 * Wraps the general-config item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class GeneralConfig
    {
        public List<Item> Items { get; set; }

        public GeneralConfig()
        {
            Items = new List<Item>();
        }
    }
}
