	/*
	 * Describes a partition's permissions as four per-partition flags plus an allowed flag. An
	 * instance built through the public constructor also carries a Defaults list with one entry
	 * per partition type.
	 */
	using System;
	using System.Collections.Generic;
	
	namespace Amt2k.Core.Models
	{
	
	    public class PartitionInfo
	    {
	        private bool _isAllowed;
	
	        public PartitionType Type { get; set; }
	        public bool PartitionA { get; set; }
	        public bool PartitionB { get; set; }
	        public bool PartitionC { get; set; }
	        public bool PartitionD { get; set; }
	
	        public bool IsAllowed
	        {
	            get
	                {
	                    return _isAllowed;
	                }
	            set
	                {
	                    _isAllowed = value;
	                }
	        }
	
	        public List<PartitionInfo> Defaults { get; set; }
	
	        public PartitionInfo() : this(true)
	        {
	        }
	
	        /// <summary>
	        /// Only the true path fills Defaults. The four children pass false and return at once,
	        /// so building them cannot recurse and their own Defaults stay null. For example, new
	        /// PartitionInfo() gives Defaults of A, B, C and D, each with IsAllowed false.
	        /// </summary>
	        private PartitionInfo(bool withDefaults)
	        {
	            if (!withDefaults)
	                return;
	
	            var defaultList = new List<PartitionInfo>();
	            defaultList.Add(
	                new PartitionInfo(false)
	                {
	                    Type = PartitionType.A,
	                    IsAllowed = false
	                }
	            );
	
	            defaultList.Add(new PartitionInfo(false) { Type = PartitionType.B });
	            defaultList.Add(new PartitionInfo(false) { Type = PartitionType.C });
	            defaultList.Add(new PartitionInfo(false) { Type = PartitionType.D });
	
	            Defaults = defaultList;
	        }
	
	    }
	
	}
