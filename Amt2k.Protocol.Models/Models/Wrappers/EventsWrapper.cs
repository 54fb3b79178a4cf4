/*
 * Wraps a list of Event objects, created empty when the wrapper is built.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class EventsWrapper
    {
        public List<Event> Events { get; set; }

        public EventsWrapper()
        {
            Events = new List<Event>();
        }
    }
}
