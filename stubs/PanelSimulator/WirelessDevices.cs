// Stand-in for the alarm panel (see Program.cs): its wireless devices, learned into a slot, removed and heard, as
// WirelessDevicesInformation(Amt8000) drive them, and the sensors' test mode (SensorsInformationAmt8000). Learning a
// slot plays the device sent to the panel: in progress for two polls, then done (RF id and signal level recorded);
// "already recorded" when the slot or the device's RF id is taken; nothing heard when no device transmits.
// AMT 8000 and ANM 24 NET keep their devices here; the AMT 2018 family keeps them in its EEPROM (four bytes a device
// from 0x1500: RF id, then the device index the app sends, as InterpreterInformation.ReadWirelessDevicesWrapper reads).
using System;
using System.Collections.Generic;
using System.Linq;
using Amt2k.Protocol;

namespace PanelSimulator
{
	public class WirelessState
	{
		// Enrolled devices by (type, slot): AMT 8000 types as the app numbers them (0 control, 1 sensor, 6 PGM,
		// 9 keypad, 10 siren, 11 repeater); ANM 24 NET 1 sensor, 0x80 + its code for the others.
		public Dictionary<(int Type, int Slot), (int Rf, int Level)> Enrolled = new Dictionary<(int, int), (int, int)>();
		// The device the panel hears next while learning (RF id 0: none transmits) and its signal level.
		public int NextRf = 0x1A2B01;
		public int NextLevel = 8;
		public (int Type, int Slot)? Learning;
		public int Polls;
		public bool TestMode;
	}

	public static class WirelessPanel
	{
		const int InProgress = 0, Done = 1, Recorded = 2, NothingHeard = 3;
		const int EepromDevices = 0x1500, EepromDeviceCount = 127;

		// AMT 8000 command low byte (0x46xx learn, 0x47xx remove) → device type.
		static readonly Dictionary<int, int> Types = new Dictionary<int, int> { { 0xA0, 0 }, { 0x10, 1 }, { 0x23, 6 }, { 0x2A, 9 }, { 0x21, 10 }, { 0x22, 11 } };

		// The answer to a wireless device or test mode command, or null for any other command.
		public static (int Command, byte[] Payload)? Answer(PanelState state, int command, byte[] payload)
		{
			var w = state.Wireless;
			bool amt8000 = state.Model == "AMT 8000";
			if (amt8000 && (command & 0xFF00) == 0x4600 && Types.ContainsKey(command & 0xFF))
			{
				// [slot]: learning starts; its progress is asked with 0x5610
				Start(state, Types[command & 0xFF], payload[0]);
				return Amt8000Panel.Ack();
			}
			if (amt8000 && command == (int)CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SYNC_STATUS_8000)
				// [8] 01 in progress, 02 done, 03 slot or RF id already recorded, 04 nothing heard
				return (command, new[] { (byte)(w.Learning == null ? 0x00 : new byte[] { 0x01, 0x02, 0x03, 0x04 }[Poll(state)]) });
			if (amt8000 && (command & 0xFF00) == 0x4700 && Types.ContainsKey(command & 0xFF))
				// [slot]: ACK when a device was there, else NACK
				return w.Enrolled.Remove((Types[command & 0xFF], payload[0])) ? Amt8000Panel.Ack() : ((int)CommandTypesAmt8000.CMD_NACK, new[] { (byte)ErrorsTypeAmt8000.ERRO_PARAMETRO_INEXISTENTE });
			if (command == (int)CommandTypesAmt8000.CMD_WRITE_MODE_TEST_SENSOR)
			{
				// [00 off, 01 on] → ACK; [02] asks → [01 on, 00 off]
				if (payload[0] == 2)
					return (command, new[] { (byte)(w.TestMode ? 1 : 0) });
				w.TestMode = payload[0] == 1;
				return Amt8000Panel.Ack();
			}
			if (state.Model != "ANM 24 NET")
				return null;
			switch ((CommandTypesAmt8000)command)
			{
				case CommandTypesAmt8000.CMD_WIRELESS_DEVICE_CONTROL:
				case CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR:
				{
					// remote devices [slot, code, 00 learn / 01 remove], sensors [zone, 00 / 01] → ACK [8] 00 in progress,
					// 01 done, 02 already recorded or nothing heard (learn), not there (remove)
					bool sensor = command == (int)CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR;
					int type = sensor ? 1 : 0x80 | payload[1];
					if (payload[sensor ? 1 : 2] == 1)
						return ((int)CommandTypesAmt8000.CMD_ACK, new[] { (byte)(w.Enrolled.Remove((type, payload[0])) ? 1 : 2) });
					Start(state, type, payload[0]);
					return ((int)CommandTypesAmt8000.CMD_ACK, new[] { (byte)Math.Min(Poll(state), 2) });
				}
				case CommandTypesAmt8000.CMD_WIRELESS_DEVICE_SENSOR_SIGNAL_LEVEL:
					// [zone] → [zone, level], FF none there
					return (command, new[] { payload[0], Level(state, 1, payload[0]) });
				case CommandTypesAmt8000.CMD_WIRELESS_DEVICE_CONTROL_SIGNAL_LEVEL:
					// [slot, code] → [slot, code, level]
					return (command, new[] { payload[0], payload[1], Level(state, 0x80 | payload[1], payload[0]) });
			}
			return null;
		}

		// 0x0B73 [type]: a byte a slot of that type (16 PGMs, 64 sensors: b7-4 0 through the panel, b3-0 battery ×10 %),
		// FF where none is enrolled.
		public static byte[] Signal(PanelState state, int type)
		{
			return Enumerable.Range(0, type == 1 ? 64 : 16).Select(slot => (byte)(state.Wireless.Enrolled.ContainsKey((type, slot)) ? 0x0A : 0xFF)).ToArray();
		}

		static byte Level(PanelState state, int type, int slot)
		{
			return (byte)(state.Wireless.Enrolled.TryGetValue((type, slot), out var device) ? device.Level : 0xFF);
		}

		// AMT 2018 family: [0x20 learn / 0x21 remove, type, index (2 bytes)] → [0xA0 / 0xA1, answer] (CommandTypes).
		public static byte[] Answer2018(PanelState state, byte[] request)
		{
			int index = request[2] << 8 | request[3];
			if (request[0] == (byte)CommandTypes.CMD_DELETE_NEW_WIRELESS_DEVICE)
			{
				int record = Record2018(state, index);
				if (record >= 0)
					Array.Clear(state.Eeprom, EepromDevices + 4 * record, 4);
				return new[] { (byte)CommandTypes.CMD_DELETE_WIRELESS_DEVICE_ANSWER, (byte)(record >= 0 ? CommandTypes.Success : CommandTypes.NotFoundDevice) };
			}
			Start(state, request[1], index);
			var answers = new[] { CommandTypes.WIRELESSADDDEVICERETRY, CommandTypes.WIRELESSADDDEVICEACK, CommandTypes.WIRELESSADDDEVICEALREADYRECORDED, CommandTypes.WIRELESSADDDEVICEINVALID };
			return new[] { (byte)CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER, (byte)answers[Poll(state)] };
		}

		// The EEPROM device record holding this index, -1 none.
		static int Record2018(PanelState state, int index)
		{
			return Enumerable.Range(0, EepromDeviceCount).Select(i => (int?)i).FirstOrDefault(i => Rf2018(state, i.Value) != 0 && state.Eeprom[EepromDevices + 4 * i.Value + 3] == index) ?? -1;
		}

		static int Rf2018(PanelState state, int record)
		{
			int at = EepromDevices + 4 * record;
			return state.Eeprom[at] << 16 | state.Eeprom[at + 1] << 8 | state.Eeprom[at + 2];
		}

		static void Start(PanelState state, int type, int slot)
		{
			var w = state.Wireless;
			if (w.Learning != (type, slot))
			{
				w.Learning = (type, slot);
				w.Polls = 0;
			}
		}

		// One poll of the learning under way: InProgress, Done, Recorded or NothingHeard.
		static int Poll(PanelState state)
		{
			var w = state.Wireless;
			var (type, slot) = w.Learning.Value;
			bool family2018 = !state.IsAmt8000;
			if (family2018 ? Record2018(state, slot) >= 0 : w.Enrolled.ContainsKey((type, slot)))
			{
				w.Learning = null;
				return Recorded;
			}
			if (++w.Polls <= 2)
				return InProgress;
			w.Learning = null;
			if (w.NextRf == 0)
				return NothingHeard;
			if (family2018 ? Enumerable.Range(0, EepromDeviceCount).Any(i => Rf2018(state, i) == w.NextRf) : w.Enrolled.Values.Any(d => d.Rf == w.NextRf))
				return Recorded;
			if (family2018)
			{
				int free = Enumerable.Range(0, EepromDeviceCount).First(i => Rf2018(state, i) == 0);
				Array.Copy(new[] { (byte)(w.NextRf >> 16), (byte)(w.NextRf >> 8), (byte)w.NextRf, (byte)slot }, 0, state.Eeprom, EepromDevices + 4 * free, 4);
			}
			else
				w.Enrolled[(type, slot)] = (w.NextRf, w.NextLevel);
			Console.WriteLine("   learned type {0} slot {1}: RF {2:X6}", type, slot, w.NextRf);
			w.NextRf++;
			return Done;
		}
	}

	public static partial class PanelConsole
	{
		// device RFID [LEVEL]: the device the panel hears next while learning (RF id in hex, "none": nothing transmits).
		public static void Device(PanelState state, string[] args)
		{
			state.Wireless.NextRf = args[0] == "none" ? 0 : Convert.ToInt32(args[0], 16);
			if (args.Length > 1)
				state.Wireless.NextLevel = int.Parse(args[1]);
		}
	}
}
