/*
 * Creates zonesLength Zone objects numbered from 1; ZonesLength reports the list's current count.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class ZonesGroup
    {
        public int ZonesLength { get { return Zones.Count; } }

        public List<Zone> Zones { get; set; }

        public ZonesGroup(int zonesLength)
        {
            Zones = new List<Zone>(zonesLength);

            // Ids are one-based, so 3 yields zones 1, 2 and 3, and zero adds none.
            for (int i = 1; i <= zonesLength; i++)
            {
                Zones.Add(new Zone(i));
            }
        }

    }
}
