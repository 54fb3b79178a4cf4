using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class WirelessDevicesWrapper
    {
        public List<Item> RfDevices { get; set; } = new List<Item>();

        public void WirelessDeviceWrapper()
        {
            RfDevices = new List<Item>();
        }
    }
}
