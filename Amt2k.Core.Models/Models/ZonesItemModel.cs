	/*
	 * Holds one zone's id, state, type, partition and active flag; a new instance reads Closed,
	 * Null, Null and inactive.
	 */
	namespace Amt2k.Core.Models
	{
	    public class ZonesItemModel
	    {
	        private bool _active;
		public int Id { get;set; }
		public ZoneItemState State { get;set; }
		public ZoneItemType Type { get;set; }
		public ZoneItemPartition Partition { get;set; }
	
	        public bool Active
	        {
	            get
	                {
	                    return _active;
	                }
	            set
	                {
	                    _active = value;
	                }
	        }
	    }
	}
