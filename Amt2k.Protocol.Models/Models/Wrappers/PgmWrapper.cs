/*
 * Holds PGM objects and holidays; the holiday list is sized for ten but starts empty.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class PgmWrapper
    {
        public List<Pgm> PGMs { get; set; }
        public List<Holiday> Holidays { get; set; }

        public PgmWrapper()
        {
            Holidays = new List<Holiday>(10);
            PGMs = new List<Pgm>();
        }
    }
}
