/*
 * Wraps the RF device item list, created empty when the wrapper is constructed.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class WirelessDevicesWrapper
    {
        public List<Item> RfDevices { get; set; }

        public WirelessDevicesWrapper()
        {
            RfDevices = new List<Item>();
        }
    }
}
