/*
 * Wraps the keyboard-functions item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class KeyboardFunctions
    {
        public List<Item> Items { get; set; }

        public KeyboardFunctions()
        {
            Items = new List<Item>();
        }
    }
}
