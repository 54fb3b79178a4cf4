// Stand-in for the alarm panel (see Program.cs): its event log, as EventsInformation / EventsInformationAmt8000 read it.
// Arming and disarming, and a camera sensor's alarm (console: "camera ZONE PHOTOS"), add events. The AMT 8000 / ANM 24 NET
// answer the write pointer (0x3003), the records (0x3900) and an event's photos in fragments (0x0BB0: every photo is a
// blank grey JPEG the stand-in builds); the AMT 2018 family keeps its log in the EEPROM (0x1800, 256 events of 8 bytes),
// which the app reads as EEPROM.
using System;
using System.Collections.Generic;
using System.Linq;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;

namespace PanelSimulator
{
	public class PanelEvent
	{
		public DateTime Time;
		public int Code;        // EventsKeysAmt8000, or EventKeys for the AMT 2018 family
		public int Partition;
		public int Zone;
		public int Photos;
	}

	public partial class PanelState
	{
		public List<PanelEvent> Events = new List<PanelEvent>();

		public void AddEvent(int code, int partition, int zone = 0, int photos = 0)
		{
			var now = Now;
			Events.Add(new PanelEvent { Time = now, Code = code, Partition = partition, Zone = zone, Photos = photos });
			if (IsAmt8000)
				return;
			// [user][event][zone][month << 4][ss | mm << 6][mm >> 2 | hh << 4][hh >> 4 | day << 1][year], a ring of 256
			var record = new[] { (byte)0, (byte)code, (byte)zone, (byte)(now.Month << 4), (byte)(now.Second | (now.Minute & 3) << 6),
				(byte)(now.Minute >> 2 | (now.Hour & 0x0F) << 4), (byte)(now.Hour >> 4 | now.Day << 1), (byte)(now.Year % 100) };
			Array.Copy(record, 0, Eeprom, 0x1800 + 8 * ((Events.Count - 1) % 256), 8);
		}

		// A blank grey baseline JPEG of 320 × 240: every 8 × 8 block is DC 0 and end of block, two 1-bit Huffman codes.
		public static readonly byte[] Photo = Jpeg(320, 240);

		static byte[] Jpeg(int width, int height)
		{
			var jpeg = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0x00, 0x43, 0x00 };
			jpeg.AddRange(Enumerable.Repeat((byte)1, 64));
			jpeg.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 0x01, 0x01, 0x11, 0x00 });
			foreach (byte table in new byte[] { 0x00, 0x10 })
				jpeg.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, table, 0x01 }.Concat(new byte[15]).Concat(new byte[] { 0x00 }));
			jpeg.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 });
			jpeg.AddRange(new byte[width / 8 * height / 8 * 2 / 8]);
			jpeg.AddRange(new byte[] { 0xFF, 0xD9 });
			return jpeg.ToArray();
		}
	}

	public static partial class Amt8000Panel
	{
		const int PhotoFragment = 240;

		// The answer to an event log command, or null for any other command.
		static (int Command, byte[] Payload)? Events(PanelState state, int command, byte[] payload)
		{
			switch ((CommandTypesAmt8000)command)
			{
				case CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS_PONTEIRO_ESCRITA:
					// [index, pointer]: the next free slot, the log never wraps
					return (command, new byte[] { payload[0], (byte)(state.Events.Count >> 8), (byte)state.Events.Count });

				case CommandTypesAmt8000.CMD_READ_BUFFER_EVENTOS:
				{
					// [index (2 bytes)…] → 15 bytes each: [index][YY MM DD hh mm ss][code][user or device (3)][partition][photos]
					var records = new List<byte>();
					for (int i = 0; i + 1 < payload.Length; i += 2)
					{
						var e = state.Events[payload[i] << 8 | payload[i + 1]];
						records.AddRange(payload.Skip(i).Take(2));
						records.AddRange(new[] { e.Time.Year % 100, e.Time.Month, e.Time.Day, e.Time.Hour, e.Time.Minute, e.Time.Second }.Select(PanelState.Bcd));
						records.AddRange(new[] { (byte)(e.Code >> 8), (byte)e.Code, (byte)0, (byte)0, PanelState.Bcd(e.Zone), (byte)e.Partition, (byte)e.Photos });
					}
					return (command, records.ToArray());
				}

				case CommandTypesAmt8000.CMD_READ_CAMERA_ENVIA_FOTO:
				{
					// [event (2), photo, fragment (2)] → [number of fragments (2), fragment]
					int index = payload[0] << 8 | payload[1], photo = payload[2], fragment = payload[3] << 8 | payload[4];
					int fragments = (PanelState.Photo.Length + PhotoFragment - 1) / PhotoFragment;
					if (index >= state.Events.Count || state.Events[index].Photos == 0)
						return Nack(ErrorsTypeAmt8000.ERRO_EVENTO_SEM_FOTO_ASSOCIADA);
					if (photo >= state.Events[index].Photos)
						return Nack(ErrorsTypeAmt8000.ERRO_INDICE_FOTO_INVALIDO);
					if (fragment >= fragments)
						return Nack(ErrorsTypeAmt8000.ERRO_FRAGMENTO_FOTO_INVALIDO);
					return (command, new[] { (byte)(fragments >> 8), (byte)fragments }.Concat(PanelState.Photo.Skip(fragment * PhotoFragment).Take(PhotoFragment)).ToArray());
				}
			}
			return null;
		}
	}

	public static partial class PanelConsole
	{
		// camera ZONE PHOTOS: the camera sensor of that zone fires and takes its photos.
		public static void Camera(PanelState state, string[] args)
		{
			int zone = int.Parse(args[0]), photos = args.Length > 1 ? int.Parse(args[1]) : 1;
			state.TriggeredZones[zone - 1] = true;
			state.AddEvent(state.IsAmt8000 ? (int)EventsKeysAmt8000.ZONE_ALARM : (int)EventKeys.ZONE_TRIGGER, 1, zone, state.IsAmt8000 ? photos : 0);
			Console.WriteLine("zone {0} fired, {1} photos", zone, state.IsAmt8000 ? photos : 0);
		}
	}
}
