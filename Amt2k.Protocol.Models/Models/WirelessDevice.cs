/*
 * Plain holder for a wireless device's code, identifier and function strings.
 */
namespace Amt2k.Protocol.Models
{
    public class WirelessDevice
    {
        public string DeviceCode { get; set; }
        public string DeviceId { get; set; }
        public string Function { get; set; }
    }
}
