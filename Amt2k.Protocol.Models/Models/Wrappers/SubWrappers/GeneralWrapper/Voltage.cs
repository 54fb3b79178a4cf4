/*
 * Keeps voltage items in a list, plus the source and battery voltages as separate strings.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class Voltage
    {
        public List<Item> VoltageList { get; set; }
        public string SourceVoltage { get; set; }
        public string BatteryVoltage { get; set; }

        public Voltage()
        {
            VoltageList = new List<Item>();
        }
    }
}
