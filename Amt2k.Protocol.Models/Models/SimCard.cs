/*
 * Plain holder for one SIM's active flag, user, password, APN and PIN strings.
 */
namespace Amt2k.Protocol.Models
{
    public class SimCard
    {
        public bool Active { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string Apn { get; set; }
        public string Pin { get; set; }

    }
}
