/*
 * Plain holder for eight phone number strings (two monitoring, one computer, five personal), all
 * null until set.
 */
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol.Models
{
    public class Phone
  {
        public string  Monitoring1 { get; set; }
        public string Monitoring2 { get; set; }
        public string Computer { get; set; }
        public string Personal1 { get; set; }
        public string Personal2 { get; set; }
        public string Personal3 { get; set; }
        public string Personal4 { get; set; }
        public string Personal5 { get; set; }
    }
}
