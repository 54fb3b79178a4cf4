	namespace Amt2k.Core.Models
	{
	    // Calitta: the cloud access by MAC (CentralModel.ConnectionMode 2, as LoginViewModel stores it).
	    public enum ConnectionProtocol
	    {
	        /// <summary>
	        /// DataService sets the cloud flag of the connection only when ConnectionMode equals
	        /// this value.
	        /// </summary>
	        Calitta = 2
	    }
	}
