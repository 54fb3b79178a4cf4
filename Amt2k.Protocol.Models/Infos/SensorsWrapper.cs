/*
 * Holds Sensors in a list with initial capacity 64; the list can still grow past that.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
	public class SensorsWrapper
	{
		public List<Sensors> Sensors { get; set; }

		public SensorsWrapper()
		{
			this.Sensors = new List<Sensors>(64);
		}

	}
}
