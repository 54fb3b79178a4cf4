/*
 * Panic and DeviceBusAB are separate types with the same shape: one Item list that the constructor
 * creates empty.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	public class Panic
	{
		public List<Item> Items { get; set; }
		public Panic()
		{
			Items = new List<Item>();
		}
	}

	public class DeviceBusAB
	{
		public List<Item> Items { get; set; }
		public DeviceBusAB()
		{
			Items = new List<Item>();
		}
	}
}
