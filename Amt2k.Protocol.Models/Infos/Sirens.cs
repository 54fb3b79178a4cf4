/*
 * Each Sirens holds an id, a name and an Item list that both constructors create empty.
 * SirensWrapper keeps Sirens in a list with initial capacity 16 and also holds an empty
 * Configurations Item list.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	public class Sirens
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public List<Item> Items { get; set; }

		public Sirens()
		{
			Items = new List<Item> ();
		}

		public Sirens(int id)
		{
			Id = id;
			Items = new List<Item> ();
		}
	}


	public class SirensWrapper
	{
		public List<Sirens> Sirens { get; set; }
		public List<Item> Configurations { get; set; }

		public SirensWrapper()
		{
			this.Sirens = new List<Sirens>(16);
			Configurations = new List<Item>();
		}

	}
}
