/*
 * Wraps a firmware item list, created empty when the object is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Firmware
    {
        public List<Item> FirmwareList { get; set; }

        public Firmware()
        {
            FirmwareList = new List<Item>();
        }
    }
}
