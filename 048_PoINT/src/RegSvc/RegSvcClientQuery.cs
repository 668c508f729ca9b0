using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

using PoINT.RegSvc;

namespace PoINT.RegSvc
{
	/// <summary>
	/// Admin-tool interface: every call requires membership of the local Administrators group.
	/// </summary>
	internal class RegSvcClientQuery : MarshalByRefObject, IRegSvcGUIQuery
	{
		#region IRegSvcGUIQuery implementation

		public IServerTicket[] GetServerList()
		{
			if (!IsLocalAdmin())
			{
				throw (new RegSvcException(ErrorCode.AccessDenied));
			}

			List<IServerTicket> allList = new List<IServerTicket>();

			foreach (IServerTicket ticket in CommSvcServerList.GetInstance().GetServerTicketList())
			{
				allList.Add(ticket);
			}

			Reporting.WriteLine(
					MessageType.Info,
					"Client: request server list. Result: {0}",
					ClusterSvcListQuery.PrintServerList(allList));

			return (allList.ToArray());
		}//GetServerList

		public void SetServerList(IServerTicket[] serverTicketList)
		{
			// The null check comes before the admin check, so null is rejected even for
			// non-admins.
			if (serverTicketList == null)
			{
				throw new ArgumentNullException("serverTicketList");
			}

			if (!IsLocalAdmin())
			{
				throw (new RegSvcException(ErrorCode.AccessDenied));
			}

			Reporting.WriteLine(MessageType.Info, "Administration Tool: update server list.");

			try
			{
				CommSvcServerList.GetInstance().SetServerTicketList(serverTicketList);
			}
			catch (UnauthorizedAccessException)
			{
				throw (new RegSvcException(ErrorCode.WriteFailure));
			}
			catch (Exception e)
			{
				throw (new RegSvcException(ErrorCode.UnknownFailure, e));
			}
		}//SetServerList

		public void SetConfigFilePath(string configFilePath)
		{
			// An empty string is also reported as ArgumentNullException.
			if (String.IsNullOrEmpty(configFilePath))
			{
				throw (new ArgumentNullException("configFilePath"));
			}

			if (!IsLocalAdmin())
			{
				throw (new RegSvcException(ErrorCode.AccessDenied));
			}

			Reporting.WriteLine(MessageType.Info, "Administration Tool: change config file path to '{0}'.", configFilePath);

			//move the config file from the old to the new location.
			//then store the new path to the registry.

			try
			{
				CommSvcServerList.RelocateConfigFile(configFilePath);
			}
			catch (UnauthorizedAccessException)
			{
				throw (new RegSvcException(ErrorCode.WriteFailure));
			}
			catch (System.IO.PathTooLongException e)
			{
				throw (new RegSvcException(ErrorCode.PathTooLong, e));
			}
			catch (Exception e)
			{
				throw (new RegSvcException(ErrorCode.UnknownFailure, e));
			}
		}//SetConfigFilePath

		#endregion

		#region utility
		/// <summary>
		/// Reports if user identity is local administrator.
		/// </summary>
		private bool IsLocalAdmin()
		{
			// Any failure other than SecurityException escapes to the caller.
			bool isAdmin = false;

			try
			{
				WindowsIdentity identity = Thread.CurrentPrincipal.Identity as WindowsIdentity;

				//a remoting call under Mono carries no windows identity:
				//the account of the service stands in for the caller
				if (identity == null)
				{
					identity = WindowsIdentity.GetCurrent();
				}

				//SID for local administrator is always 'S-1-5-32-544' (BUILTIN\Administrators).
				//the role check tests the same group and works under Mono, identity.Groups does not.
				isAdmin = new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);

				if (!isAdmin)
				{
					Reporting.WriteLine(
						MessageType.Warning,
						"Access denied to user {0} ({1})",
						identity.Name,
						identity.User);
				}
			}
			catch (System.Security.SecurityException)
			{
			}

			return (isAdmin);
		}//IsLocalAdmin

		#endregion
	}//class RegSvcClientQuery
}//namespace PoINT.RegSvc
