/*
 * Groups the items read from a panel's online status: account, alarm and battery items,
 * partitions, firmware, time, voltage, zone and PGM lists, and problems.
 */
using System.Collections.Generic;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol.Models
{
  public class OnlineWrapper
  {
    public Item Account { get; set; }
    public Item AlarmStatus { get; set; }
    public Item BatteryStatus { get; set; }
    public Item UsingBattery { get; set; }
    public Item LowBatteryLevel { get; set; }
    public Item MidleBatteryLevel { get; set; }
    public Item FullBatteryLevel { get; set; }
    public Partitions Partitions { get; set; }
    public Firmware Firmware { get; set; }
    public Time Time { get; set; }
    public Voltage Voltage { get; set; }
    public List<Zone> ZonesGroup { get; set; }
    public List<Pgm> PGMs { get; set; }
    public Problems Problems { get; set; }

    public bool isPGM { get; set; }

    public OnlineWrapper()
    {
      // Capacities 64 and 19 only preallocate; both lists start empty, can grow past these sizes,
      // and all other members stay null until assigned.
      ZonesGroup = new List<Zone>(64);

      PGMs = new List<Pgm>(19);
    }
  }
}
