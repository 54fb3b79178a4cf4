/*
 * Groups event-code items into fifteen category lists, such as user activation, zone restore,
 * bypass and system restoration. Tamper, problem and receiver categories come in Closing and
 * Opening pairs held as separate lists. The wrapper does no filling or lookup itself; it only
 * holds the lists for other code to populate and read.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class EventCodesWrapper
    {
        public List<Item> UserActivation { get; set; }
        public List<Item> UserDeactivation { get; set; }
        public List<Item> ZoneRestore { get; set; }
        public List<Item> ZoneWarning { get; set; }
        public List<Item> TamperOrShortCircuitClosing { get; set; }
        public List<Item> TamperOrShortCircuitOpening { get; set; }
        public List<Item> ProblemOrKeyboardTamperClosing { get; set; }
        public List<Item> ReceiverProblemClosing { get; set; }
        public List<Item> ElectricFence { get; set; }
        public List<Item> ProblemOrKeyboardTamperOpening { get; set; }
        public List<Item> ReceiverProblemOpening { get; set; }
        public List<Item> Bypass { get; set; }
        public List<Item> GeneralCodes { get; set; }
        public List<Item> SystemOpening { get; set; }
        public List<Item> SystemRestoration { get; set; }

        /// <summary>
        /// Creating every list here means a fresh instance has fifteen empty lists rather than
        /// nulls, so readers can iterate any of them without a null check. A category added as a
        /// property must also be created here, or readers will hit null.
        /// </summary>
        public EventCodesWrapper()
        {
            UserActivation = new List<Item>();
            UserDeactivation = new List<Item>();
            ZoneRestore = new List<Item>();
            ZoneWarning = new List<Item>();
            TamperOrShortCircuitClosing = new List<Item>();
            TamperOrShortCircuitOpening = new List<Item>();
            ProblemOrKeyboardTamperClosing = new List<Item>();
            ReceiverProblemClosing = new List<Item>();
            ElectricFence = new List<Item>();
            ProblemOrKeyboardTamperOpening = new List<Item>();
            ReceiverProblemOpening = new List<Item>();
            Bypass = new List<Item>();
            GeneralCodes = new List<Item>();
            SystemOpening = new List<Item>();
            SystemRestoration = new List<Item>();
        }
    }
}
