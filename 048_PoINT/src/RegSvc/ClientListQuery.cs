/*
 * Answers a remote request for the servers that are not cluster members: it takes the current
 * ticket list from the shared CommSvcServerList and keeps every ticket whose status is not Client,
 * including the local cluster server entry.
 */
using System;
using System.Collections.Generic;

using PoINT.RegSvc;

namespace PoINT.RegSvc
{
	internal class ClientListQuery : MarshalByRefObject, IClientQuery
	{
		public IServerTicket[] GetServerList()
		{
			List<IServerTicket> result = new List<IServerTicket>();

			foreach (IServerTicket ticket in CommSvcServerList.GetInstance().GetServerTicketList())
			{
					if (ticket.ClusterStatus != ClusterStatus.Client)
					{
						result.Add(ticket);
					}
			}

			// When nothing remains, for example because every registered server is a cluster
			// member and no cluster server is detected, the local host on port 8089 is returned
			// instead.
			if (result.Count == 0)
			{
				//return the default ticket

				IServerTicket defaultTicket = CommSvcServerList.GetDefaultTicket();

				if (null != defaultTicket)
				{
					result.Add(defaultTicket);
				}
			}

			Reporting.WriteLine(
				MessageType.Info,
				"Client: request server list. Result: {0}",
				ClusterSvcListQuery.PrintServerList(result));

			return (result.ToArray());
		}//GetServerList
	}//class ClientListQuery
}//namespace PoINT.RegSvc
