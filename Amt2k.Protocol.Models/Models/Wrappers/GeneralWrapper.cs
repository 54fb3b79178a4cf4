/*
 * Gathers general panel settings. Most groups are sub-wrapper objects or single items, plus two
 * item lists for date/time and timezone configuration.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class GeneralWrapper
    {
        public GeneralConfig GeneralConfig { get; set; }
        public Blockade Blockade { get; set; }
        public AutoActivation AutoActivation { get; set; }
        public KeyboardFunctions KeyboardFunctions { get; set; }
        public Sensors Sensors { get; set; }
        public Item SensorsConnection { get; set; }
        public Fails Fails { get; set; }
        public Timing Timing { get; set; }
        public Item SirenCurrentMode { get; set; }
        public ClosingEvents ClosingEvents { get; set; }
        public OpeningEvents OpeningEvents { get; set; }
        public List<Item> DateTimeConfiguration { get; set; }
        public Item SmartSupervisionTime { get; set; }
        public List<Item> TimezoneConfiguration { get; set; }
        public DeviceBusAB DeviceBusAB { get; set; }
        public Item RfChannel { get; set; }
        public Panic Panic { get; set; }

        /// <summary>
        /// Only the two lists are created here. Every sub-wrapper and single item, such as Timing,
        /// Panic or RfChannel, stays null until assigned, so readers must check them first.
        /// </summary>
        public GeneralWrapper()
        {
            DateTimeConfiguration = new List<Item>();
            TimezoneConfiguration = new List<Item>();
        }
    }
}
