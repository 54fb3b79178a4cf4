	/*
	 * Holds the connection and credential settings for one central, mostly as strings. Each Is*
	 * property recomputes its answer on every read from the current values, with the address,
	 * account and port checks going through ValidationHelpers.
	 */
	using Amt2k.Core.Helpers;
	
	namespace Amt2k.Core.Models
	{
	    public class CentralModel
	    {
	        public string IpAddress { get; set; }
	        public string Account { get; set; }
	        public string Password { get; set; }
	        public string MasterPassword { get; set; }
	        public string InstallerPassword { get; set; }
	        public string PortAddress { get; set; }
	        public string MacAddress { get; set; }
	        public int ConnectionMode { get; set; }
	        public bool modeBootloader { get; set; }
	
	        public bool IsValidIPAddress { get { return ValidationHelpers.IsValidIPAddress(IpAddress); } }
	
	        public bool IsLocalIPAddress { get { return ValidationHelpers.IsLocalIPAddress(IpAddress); } }
	        
	        public bool IsValidAccount { get { return ValidationHelpers.IsValidAccount(Account); } }
	
	        /// <summary>
	        /// Any non-empty text passes; no format is checked.
	        /// </summary>
	        public bool IsValidPassword { get { return !string.IsNullOrEmpty(Password); } }
	
	        public bool IsValidPort { get { return ValidationHelpers.IsValidPort(PortAddress); } }
	
	        /// <summary>
	        /// True when Account has text, and false when it is null or empty.
	        /// </summary>
	        public bool IsNullOrEmptyAccount { get { return !string.IsNullOrEmpty(Account); } }
	    }
	}
