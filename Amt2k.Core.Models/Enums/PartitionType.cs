	
	/*
	 * Four partition letters, A to D; an unset value reads as A.
	 */
	namespace Amt2k.Core.Models
	{
	    public enum PartitionType
	    {
	        A,
	        B,
	        C,
	        D
	    }
	}
