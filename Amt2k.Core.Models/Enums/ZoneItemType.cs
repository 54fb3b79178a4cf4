	/*
	 * Explicit zone type codes, three of them panic kinds; zero is Null, which unset fields take.
	 */
	namespace Amt2k.Core.Models
	{
	    public enum ZoneItemType
	        { 
	        	Null      = 0x00, 
	            Timer     = 0x01, 
	            Follower  = 0x02, 
	            AllDay    = 0x03,
	            Panic     = 0x04,
	            PanicMedic= 0x05,
	            PanicFire = 0x06
	        };
	}
