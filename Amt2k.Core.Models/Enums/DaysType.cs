	/*
	 * Distinguishes holiday entries from weekday entries; an unset value reads as HoliDays.
	 */
	namespace Amt2k.Core.Models
	{
	    public enum DaysType
	    {
	        HoliDays,
	        WeekDays
	    }
	}
