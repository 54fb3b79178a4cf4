/*
 * Groups text items: two single Items for the central name and the keyboard message, and ten lists
 * of names and messages by category. The constructor creates every list empty, so callers can add
 * to them directly. It leaves CentralName and KeyboardMessage null until they are set.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	public class MessagesWrapper
	{
		public Item CentralName { get; set; }

		public Item KeyboardMessage { get; set; }

		public List<Item> GeneralNames { get; set; }

		public List<Item> ZonesNames { get; set; }

		public List<Item> UsersNames { get; set; }

		public List<Item> PgmsNames { get; set; }

		public List<Item> BusDevicesNames { get; set; }

		public List<Item> WifiPannicMessages { get; set; }

		public List<Item> WifiFireMessages { get; set; }

		public List<Item> PartitionsMessages { get; set; }

		public List<Item> KeypadsMessages { get; set; }

		public List<Item> SirensMessages { get; set; }

		public MessagesWrapper()
		{
			GeneralNames = new List<Item> ();
			ZonesNames = new List<Item> ();
			UsersNames = new List<Item> ();
			PgmsNames = new List<Item> ();
			BusDevicesNames = new List<Item> ();
			WifiPannicMessages = new List<Item> ();
			WifiFireMessages = new List<Item> ();
			PartitionsMessages = new List<Item> ();
			KeypadsMessages = new List<Item> ();
			SirensMessages = new List<Item> ();
		}
	}
}
