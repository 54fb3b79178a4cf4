/*
 * Plain holder for a server's IP, DNS name, port text and active flag.
 */
namespace Amt2k.Protocol.Models
{
    public class Server
    {
        public string IP { get; set; }
        public string DNS { get; set; }
        public string Port { get; set; }
        public bool Active { get; set; }

    }
}
