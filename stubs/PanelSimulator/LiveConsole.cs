// Stand-in for the alarm panel (see Program.cs): console lines for what happens at the panel itself, as the live
// screens read it back: "open 3", "close 3" (a zone's sensor), "trigger 5" (a zone fires the siren), "battery low|absent|mid|full";
// and the installer's "partitioned on|off" (the panel armed by partitions).
using System;

namespace PanelSimulator
{
	public static partial class PanelConsole
	{
		public static void Open(PanelState state, string[] args)
		{
			state.OpenZones[int.Parse(args[0]) - 1] = true;
		}

		public static void Close(PanelState state, string[] args)
		{
			state.OpenZones[int.Parse(args[0]) - 1] = false;
		}

		public static void Trigger(PanelState state, string[] args)
		{
			state.OpenZones[int.Parse(args[0]) - 1] = true;
			state.TriggeredZones[int.Parse(args[0]) - 1] = true;
			state.Siren = true;
		}

		// AMT 8000: partitions 1-16 in use; AMT 2018 family: zone 1 in partition A and zone 2 in B (EEPROM 0x100, 8 bytes a partition).
		public static void Partitioned(PanelState state, string[] args)
		{
			state.Partitioned = args[0] == "on";
			state.Eeprom[0x100] = (byte)(state.Partitioned ? 0x01 : 0);
			state.Eeprom[0x108] = (byte)(state.Partitioned ? 0x02 : 0);
		}

		// AMT 8000: the level of 0x0B4A; AMT 2018 family: the battery problems (1 low, 2 absent) and voltage of the status.
		public static void Battery(PanelState state, string[] args)
		{
			state.BatteryLevel = Array.IndexOf(new[] { "absent", "", "low", "mid", "full" }, args[0]);
			state.Problems[1] = args[0] == "low";
			state.Problems[2] = args[0] == "absent";
			state.BatteryVolts = args[0] == "absent" ? 0 : args[0] == "low" ? 10.5 : 13.2;
		}
	}
}
