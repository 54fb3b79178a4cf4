	/*
	 * Schedule entry pairing a day kind and name with auto activate and deactivate flags and a
	 * time kept as text.
	 */
	namespace Amt2k.Core.Models
	{
	    public class DaysItemModel
	    {
	        public DaysType Type { get; set; }
	        public string Name { get; set; }
	        public bool isAutoActivate { get; set; }
	        public bool isAutoDeactivate { get; set; }
	        public string Time { get; set; }
	    }
	}
