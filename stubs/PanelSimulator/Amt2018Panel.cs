// Stand-in for the alarm panel (see Program.cs): the commands of the AMT 2018 family (frame A),
// each answered with [answer code, data…] as InterpreterInformation, EEPROM and Command read it.
using System;
using System.Linq;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;

namespace PanelSimulator
{
	public static class Amt2018Panel
	{
		// request = [command, args…]; the answer goes back in a frame A.
		public static byte[] Answer(PanelState state, PanelSession session, byte[] request)
		{
			switch ((CommandTypes)request[0])
			{
				case CommandTypes.CMD_LOCAL_IDENTIFY:
					var password = state.PasswordAmt2018;
					session.Authenticated = request.Length >= 4 && request[1] == password[0] && request[2] == password[1] && request[3] == password[2];
					return new byte[] { (byte)(session.Authenticated ? 0x50 : 0x53) };

				case CommandTypes.CMD_LOCAL_REFRESH:
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_REFRESH_ANSWER };

				case CommandTypes.CMD_LOCAL_HANG_UP:
					session.HangUp = true;
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_HANG_UP_ANSWER, 0x48 };

				case CommandTypes.CMD_LOCAL_STATUS:
					return Status(state);

				case CommandTypes.CMD_LOCAL_READ_EEPROM:
				{
					int address = request[1] << 8 | request[2], count = request[3];
					var answer = new byte[1 + count];
					answer[0] = (byte)CommandTypes.CMD_LOCAL_READ_EEPROM_ANSWER;
					Array.Copy(state.Eeprom, address, answer, 1, count);
					return answer;
				}

				case CommandTypes.CMD_LOCAL_WRITE_EEPROM:
				{
					int address = request[1] << 8 | request[2], count = request[3];
					Array.Copy(request, 4, state.Eeprom, address, count);
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_WRITE_EEPROM_ANSWER, request[1], request[2] };
				}

				case CommandTypes.CMD_LOCAL_PROBLEM_STATUS:
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_PROBLEM_STATUS_ANSWER }.Concat(PanelState.Bits(state.Problems, 0, 27)).ToArray();

				case CommandTypes.CMD_LOCAL_MENU_FUNCTIONS when request[1] == (byte)DataTypes.SIREN_STATUS:
					// b2 siren, b6, b5, b4 PGM 1, 2, 3
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_MENU_FUNTIONS_ANSWER, (byte)((state.Siren ? 0x04 : 0)
						| (state.Pgms[0] ? 0x40 : 0) | (state.Pgms[1] ? 0x20 : 0) | (state.Pgms[2] ? 0x10 : 0)) };

				case CommandTypes.CMD_LOCAL_REMOTE_ARM:
					// [partitions: 00 all, else b0 A, b1 B, b2 C, b3 D] [01 arm, 00 disarm]
					for (int i = 0; i < (state.Model == "AMT 4010 Smart" ? 4 : 2); i++)
						if (request[1] == 0 || (request[1] & 1 << i) != 0) state.Partitions[i] = request[2] != 0;
					state.AddEvent((int)(request[2] != 0 ? EventKeys.KEYBOARD_OR_PHONE_ACTIVATION : EventKeys.KEYBOARD_OR_PHONE_DEACTIVATION), request[1]);
					state.Siren &= request[2] != 0;
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_REMOTE_ARM_ANSWER };

				case CommandTypes.CMD_LOCAL_BYPASS:
					// the bypassed zones, eight a byte, replace the panel's
					for (int i = 0; i < state.NumberOfZones; i++) state.BypassedZones[i] = (request[1 + i / 8] & 1 << i % 8) != 0;
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_BYPASS_ANSWER };

				case CommandTypes.CMD_LOCAL_CLEAN_TRIGGERED_ZONES:
					Array.Clear(state.TriggeredZones);
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_CLEAN_TRIG_ZONES_ANSWER };

				case CommandTypes.CMD_LOCAL_STATUS_CANCELLED_ZONES:
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_CANCELLED_ZONES_ANSWER }.Concat(PanelState.Bits(state.BypassedZones, 0, state.NumberOfZones / 8)).ToArray();

				case CommandTypes.CMD_LOCAL_SET_PGM_4_TO_19:
					// from version 1.5: [PGM number, 00]; before: a bit for each of PGMs 4-19. Each one named is switched over.
					for (int i = 0; i < 19; i++)
						if (state.Version[0] >= 0x15 ? request[1] == i + 1 : i >= 3 && (request[1 + (i - 3) / 8] & 1 << (i - 3) % 8) != 0) state.Pgms[i] = !state.Pgms[i];
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_PGM_SET_ANSWER };

				case CommandTypes.CMD_LOCAL_CLOCK_ADJUST:
					// YY MM DD hh mm in BCD: the panel's clock
					PanelClock.Set(state, new DateTime(2000 + PanelClock.FromBcd(request[1]), PanelClock.FromBcd(request[2]), PanelClock.FromBcd(request[3]),
						PanelClock.FromBcd(request[4]), PanelClock.FromBcd(request[5]), 0));
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_CLOCK_ADJUST_ANSWER };

				case CommandTypes.CMD_LOCAL_WRITE_CUSTOM_CODES:
				{
					// the Contact-ID codes, written into the EEPROM as 0x13 does
					int address = request[1] << 8 | request[2], count = request[3];
					Array.Copy(request, 4, state.Eeprom, address, count);
					return new byte[] { (byte)CommandTypes.CMD_LOCAL_WRITE_CUSTOM_CODES_ANSWER, request[1], request[2] };
				}

				case CommandTypes.CMD_ADD_NEW_WIRELESS_DEVICE:
				case CommandTypes.CMD_DELETE_NEW_WIRELESS_DEVICE:
					return WirelessPanel.Answer2018(state, request);

				default:
					// Not played yet: the answer code alone (command + 0x80).
					Console.WriteLine("   command 0x{0:X2} not handled", request[0]);
					return new byte[] { (byte)(request[0] | 0x80) };
			}
		}

		// 0x97: [4] model, [5] version, [6] armed partitions, then (open, triggered) zone bytes, battery and supply
		// (value × 67, 4010: × 61), hh mm DD MM YY; the AMT 4010 Smart has 64 zones, its values 4 bytes later, then PGMs 4-19.
		static byte[] Status(PanelState state)
		{
			bool smart = state.Model == "AMT 4010 Smart";
			int zones = smart ? 64 : 48, shift = smart ? 4 : 0;
			var frame = new byte[smart ? 0x23 : 0x1D];
			frame[3] = (byte)CommandTypes.CMD_LOCAL_STATUS_ANSWER;
			frame[4] = PanelState.Amt2018Models[state.Model];
			frame[5] = state.Version[0];
			frame[6] = PanelState.Bits(state.Partitions, 0, 1)[0];
			for (int i = 0; i < zones / 8; i++)
			{
				frame[7 + 2 * i] = PanelState.Bits(state.OpenZones, 8 * i, 1)[0];
				frame[8 + 2 * i] = PanelState.Bits(state.TriggeredZones, 8 * i, 1)[0];
			}
			double factor = smart ? 61.0 : 67.0;
			int battery = (int)(state.BatteryVolts * factor), supply = (int)(state.SupplyVolts * factor);
			frame[0x14 + shift] = (byte)(battery >> 8);
			frame[0x15 + shift] = (byte)battery;
			frame[0x16 + shift] = (byte)(supply >> 8);
			frame[0x17 + shift] = (byte)supply;
			var now = state.Now;
			frame[0x18 + shift] = (byte)now.Hour;
			frame[0x19 + shift] = (byte)now.Minute;
			frame[0x1A + shift] = (byte)now.Day;
			frame[0x1B + shift] = (byte)now.Month;
			frame[0x1C + shift] = (byte)(now.Year % 100);
			if (smart)
				Array.Copy(PanelState.Bits(state.Pgms, 3, 2), 0, frame, 0x21, 2);
			var answer = new byte[frame.Length - 3];
			Array.Copy(frame, 3, answer, 0, answer.Length);
			return answer;
		}
	}
}
