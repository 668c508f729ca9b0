namespace PoINT.RegSvc
{
	// IRegSvcGUIQuery - interface to mark methods being called from the client side
	// in this case, the Registration GUI, allows for serialization of server tickets
	// to a configuration file
	public interface IRegSvcGUIQuery
	{
        #region Methods

        // GetServerList - returns an array of server tickets to the calling client indicating
        // how to talk to the proper PoDB to obtain data
        IServerTicket[] GetServerList();

		// SetServerList - marks a method that is used for serializing the list of server tickets
		// to a configuration file
		void SetServerList(IServerTicket[] serverTicketList);

		// SetConfigFilePath - set the path of the configuration file that server tickets are
		// serialized to
		void SetConfigFilePath(string configFilePath);

		#endregion
	}
}
