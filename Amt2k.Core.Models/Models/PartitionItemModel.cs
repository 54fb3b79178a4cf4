	/*
	 * Pairs a partition letter with its name; an unset Type reads as A.
	 */
	namespace Amt2k.Core.Models
	{
	    public class PartitionItemModel
	    {
	        public PartitionType Type { get; set; }
	        public string Name { get; set; }
	    }
	}
