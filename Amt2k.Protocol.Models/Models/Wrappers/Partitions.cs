/*
 * Wraps one list of partition items, created empty by the constructor.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Partitions
    {
        public List<Item> PartitionsList { get; set; }

        public Partitions()
        {
            PartitionsList = new List<Item>();
        }
    }
}
