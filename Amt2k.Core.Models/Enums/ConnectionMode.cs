	namespace Amt2k.Core.Models
	{
	    // The values LoginViewModel stores in CentralModel.ConnectionMode: 0 local IP, 1 remote by account.
	    public static class ConnectionMode
	    {
	        /// <summary>
	        /// Must stay distinct from ConnectionProtocol.Calitta, which uses 2 in the same field.
	        /// </summary>
	        public const int Local = 0;
	        public const int Edge = 1;
	    }
	}
