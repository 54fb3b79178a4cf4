/*
 * Describes one event as an item list plus separate items for date, time, name, user and
 * associated picture.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Event
    {
        public List<Item> Items { get; set; }
        public Item Date { get; set; }
        public Item Time { get; set; }
        public Item Name { get; set; }
        public Item User { get; set; }
        public Item PictureAssociated { get; set; }

        /// <summary>
        /// Only Items is created here; the five single items stay null until assigned.
        /// </summary>
        public Event()
        {
            Items = new List<Item>();
        }
    }
}
