/*
 * Each Controls holds an id, a name and an Item list that both constructors create empty.
 * ControlsWrapper collects them in a list with initial capacity 100, which is not a limit.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	public class Controls
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public List<Item> Items { get; set; }

		public Controls()
		{
			Items = new List<Item> ();
		}

		public Controls(int id)
		{
			Id = id;
			Items = new List<Item> ();
		}
	}


	public class ControlsWrapper
	{
		public List<Controls> Controls { get; set; }

		public ControlsWrapper()
		{
			this.Controls = new List<Controls>(100);
		}

	}
}
