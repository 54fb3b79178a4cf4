/*
 * Plain settings holder for the periodic test: interval and time as strings, plus two flags.
 */
namespace Amt2k.Protocol.Models
{
    public class PeriodicalTest
    {
        public string TimeInterval { get; set; }
        public string Time { get; set; }
        public bool HourlyTest { get; set; }
        public bool TestByPhoneLine { get; set; }

    }
}
