/*
 * Answers a remote request for the cluster members only, meaning the tickets marked Client, which
 * come from registered servers flagged IsClusterMember. It also provides the list formatter that
 * the other query classes use for logging.
 */
using System;
using System.Collections.Generic;

using PoINT.RegSvc;

namespace PoINT.RegSvc
{
	internal class ClusterSvcListQuery : MarshalByRefObject, IClusterSvcQuery
	{
		#region IClusterSvcQuery implementation

		public IServerTicket[] GetServerList()
		{
			List<IServerTicket> clusterList = new List<IServerTicket>();
			
			foreach (IServerTicket ticket in CommSvcServerList.GetInstance().GetServerTicketList())
			{
				if (ticket.ClusterStatus == ClusterStatus.Client)
				{
					clusterList.Add(ticket);
				}
			}

			Reporting.WriteLine(
				MessageType.Info,
				"Control Server: request server list. Result: {0}",
				PrintServerList(clusterList));

			return (clusterList.ToArray());
		}//GetServerList

		#endregion

		#region utility

		/// <summary>
		/// Null or empty input gives "none". Otherwise entries are joined by "; ", for example two
		/// tickets give "srvA:8089 (Client); srvB:9000 (NotSet)", with the enum name as the status.
		/// </summary>
		public static string PrintServerList(List<IServerTicket> serverTicketList)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			if (serverTicketList == null || serverTicketList.Count == 0)
			{
				sb.Append("none");
			}
			else
			{
				foreach (IServerTicket ticket in serverTicketList)
				{
					if (sb.Length > 0)
					{
						sb.Append("; ");
					}

					sb.AppendFormat("{0}:{1} ({2})", ticket.ServerName, ticket.PortNumber, ticket.ClusterStatus);
				}
			}

			return (sb.ToString());
		}//PrintServerList
		#endregion
	}//class ClusterSvcListQuery
}//namespace PoINT.RegSvc
