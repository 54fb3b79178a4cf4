// Stand-in for Mono.Android's Android.Net.Wifi (WifiManager, WifiInfo) and Android.Text.Format.Formatter: the phone's
// Wi-Fi address as the platform gives it to the app. Here the phone is this machine: its address is the setting
// AMT2K_PHONE_IP (default 127.0.0.1), and only a loopback address is taken, so that the LAN search stays on 127.0.0.x.
using System;
using System.Net;

namespace Android.Net.Wifi
{
    public class WifiManager
    {
        public static string Address { get; set; } = Environment.GetEnvironmentVariable("AMT2K_PHONE_IP") ?? "127.0.0.1";

        public WifiInfo ConnectionInfo
        {
            get { return new WifiInfo(IPAddress.Parse(Address)); }
        }
    }

    public class WifiInfo
    {
        internal WifiInfo(IPAddress address)
        {
            if (!IPAddress.IsLoopback(address))
                throw new ArgumentException("AMT2K_PHONE_IP: the phone stand-in takes only a loopback address (127.x.x.x)");
            IpAddress = BitConverter.ToInt32(address.GetAddressBytes(), 0);
        }

        // As Android gives it: the first octet in the lowest byte.
        public int IpAddress { get; }
    }
}

namespace Android.Text.Format
{
    public static class Formatter
    {
        public static string FormatIpAddress(int ipv4Address)
        {
            return new IPAddress(BitConverter.GetBytes(ipv4Address)).ToString();
        }
    }
}
