	/*
	 * Explicit zone partition codes; zero is Null, so unset fields read Null rather than None.
	 */
	namespace Amt2k.Core.Models
	{
	    public enum ZoneItemPartition
	        {
	        	Null = 0x00, 
	            None = 0x01, 
	            PartA = 0x02, 
	            PartB = 0x03, 
	            PartC = 0x04, 
	            PartD = 0x05 
	        };
	}
