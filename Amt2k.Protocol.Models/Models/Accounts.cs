/*
 * Holds four account strings, one per property, with no logic of its own.
 */
namespace Amt2k.Protocol.Models
{
    public class Accounts
    {
        public string AccountA { get; set; }
        public string AccountB { get; set; }
        public string AccountC { get; set; }
        public string AccountD { get; set; }
    }
}
