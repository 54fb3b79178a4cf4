/*
 * KeypadsWrapper holds Keypads entries in a list with initial capacity 16, which is not a limit.
 * Each Keypads carries an id, a name and an Item list that both constructors create empty.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	public class KeypadsWrapper
	{
		public List<Keypads> Keypads { get; set; }

		public KeypadsWrapper()
		{
			this.Keypads = new List<Keypads>(16);
		}
	}



	public class Keypads
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public List<Item> Items { get; set; }

		public Keypads()
		{
			Items = new List<Item> ();
		}

		public Keypads(int id)
		{
			Id = id;
			Items = new List<Item> ();
		}
	}
}
