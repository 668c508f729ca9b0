namespace PoINT.RegSvc
{
	// IClusterSvcQuery - interface to mark methods being called from the client side
	// in this case, the PoDB
	public interface IClusterSvcQuery
	{
        #region Methods

        // GetServerList - returns an array of server tickets to the calling client indicating
        // how to talk to the proper PoDB to obtain data
		IServerTicket [] GetServerList();

		#endregion
	}
}
