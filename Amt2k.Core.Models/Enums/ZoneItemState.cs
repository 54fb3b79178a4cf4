	/*
	 * Explicit zone state codes; zero is Closed, so an unset state reads Closed.
	 */
	namespace Amt2k.Core.Models
	{
	    public enum ZoneItemState
	        { 
	            Closed      = 0x00, 
	            Opened      = 0x01, 
	            Fired	    = 0x02,
	            Cancelled   = 0x03
	        };
	}
