/*
 * Plain holder for connection details: address, port, account, hardware address and a numeric
 * connection mode.
 */
namespace Amt2k.Core.ViewModels
{
    public class LoginData
    {
        public string IpAddress { get; set; }
        public string PortAddress { get; set; }
        public string Account { get; set; }
        public string MacAddress { get; set; }
        public int ConnectionMode { get; set; }

   
    }
}
