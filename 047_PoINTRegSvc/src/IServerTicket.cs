// Define the namespace for this class
namespace PoINT.RegSvc
{
	// IServerTicket - define the public properties that are used in server ticket that is returned
	// to the client
	public interface IServerTicket
	{
        #region Properties

        /// <summary>
        /// Every implementation exposes only getters, so tickets are read-only to consumers.
        /// </summary>
        string ServerName {get;}
		int PortNumber {get;}
		ClusterStatus ClusterStatus {get;}

		#endregion
	}
}
