/*
 * Holds pushed events as an Item list, created empty so callers can add at once.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	public class EventPushWrapper
	{
		public List<Item> EventsPushList { get; set; }

		public EventPushWrapper()
		{
			EventsPushList = new List<Item>();
		}
	}
}
