namespace PoINT.RegSvc
{
	// IClientQuery - interface definition to mark the methods that are called from the client
	// side, in this case the PoCL
	public interface IClientQuery
	{
        #region Methods

        // GetServerList - returns an array of server tickets to the calling client indicating
        // how to talk to the proper PoDB to obtain data
		IServerTicket [] GetServerList();

		#endregion
	}
}
