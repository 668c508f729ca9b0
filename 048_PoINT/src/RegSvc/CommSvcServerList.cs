/*
 * Holds the registered server list as a lazily created singleton. On construction it reads an XML
 * ServerList from the path given by Configuration, and creates an empty file when the file or its
 * directory is missing. GetServerTicketList turns each stored instance into a ticket and appends
 * the local host as the cluster server when the cluster service is detected. SetServerTicketList
 * does the reverse mapping, drops that local entry, and writes the file through SafeServerList,
 * which also replaces the in-memory list. RelocateConfigFile moves the file and records the new
 * folder in the registry.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Net;

using PoINT.RegSvc;

namespace PoINT.RegSvc
{
	internal class CommSvcServerList
	{
		//static members
		private static object _padLock = new object();
		/// <summary>
		/// Created once by GetInstance and shared by all query classes; its list changes only
		/// through SafeServerList.
		/// </summary>
		private static CommSvcServerList _commSvcServerList = null;

		//instance members
		private ServerList _serverList = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		private CommSvcServerList()
		{
			// A failed load is logged, not thrown, so _serverList can stay null; ticket lists then
			// hold at most the local cluster server entry.
			LoadServerList();
		}//ctor

		//public static methods

		public static CommSvcServerList GetInstance()
		{
			if (null == _commSvcServerList)
			{
				// Only one process can execute the following code at a time
				Monitor.Enter(_padLock);
				try
				{
					// The second test inside the lock stops two threads that both passed the outer
					// test from each building an instance.
					if (null == _commSvcServerList)
					{
						_commSvcServerList = new CommSvcServerList();
					}
				}
				finally
				{
					Monitor.Exit (_padLock);
				}
			}

			return (_commSvcServerList);
		}//GetInstance
	
		//private/internal/friend instance members
		
		private void LoadServerList()
		{
			try
			{
				string configFile = Configuration.GetConfigFilePath();

				//deserialize back into a ServerList
				using (Stream xmlStream = new FileStream(configFile, FileMode.Open, FileAccess.Read))
				{
					XmlSerializer xs = new XmlSerializer(typeof(ServerList));

					// Any failure other than a missing directory or file is only logged, and
					// _serverList keeps its previous value, which is null on the first load.
					_serverList = (ServerList)xs.Deserialize(xmlStream);
				}

				Reporting.WriteLine(
					MessageType.Info,
					"Loaded server list from path '{0}'. Registered servers: {1}",
					Configuration.GetConfigFilePath(),
					PrintServerList());
			}
			catch (DirectoryNotFoundException)
			{
				//create new server list...
				//this can happen if the stored ConfigFilePath is wrong.
				//to correct the configuration file we need to recreate
				//the file on a valid path

				try
				{
					// Writes an empty list, which also creates the folder, and then reads it back.
					// If either step fails, the error is discarded here.
					SafeServerList(new ServerList());
					LoadServerList();
				}
				catch
				{
					//failed again
				}
			}
			catch (FileNotFoundException)
			{
				//create new server list...

				try
				{
					// Same recovery for a missing file: create an empty one, then load it again.
					SafeServerList(new ServerList());
					LoadServerList();
				}
				catch
				{
					//failed again
				}
			}
			catch (Exception e)
			{
				Reporting.WriteLine(
					MessageType.Error,
					"Failed to load server list from path '{0}'. {1}",
					Configuration.GetConfigFilePath(),
					e.Message);
			}
		}//LoadServerList

		/// <summary>
		/// Returns an empty string when no list is loaded and "none" when the array is null.
		/// Otherwise it gives entries like "srv:8089 (Cluster Member:True)".
		/// </summary>
		private string PrintServerList()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			if (_serverList != null)
			{
				if (_serverList.ServerInstance != null)
				{
					foreach (ServerInstance serverInstance in _serverList.ServerInstance)
					{
						if (sb.Length > 0)
						{
							sb.Append("; ");
						}

						sb.AppendFormat("{0}:{1} (Cluster Member:{2})", 
										serverInstance.Name, 
										serverInstance.PortNumber,
										serverInstance.IsClusterMember);
					}
				}
				else
				{
					sb.Append("none");
				}
			}//if (_serverList != null)

			return (sb.ToString());
		}//PrintServerList

		/// <summary>
		/// Saves the <paramref name="serverList"/> to its file.
		/// </summary>
		private void SafeServerList(ServerList serverList)
		{
			//check precondition
			if (serverList != null)
			{
				// A null list is ignored. Write errors are logged and rethrown, so
				// SetServerTicketList callers see them.
				try
				{
					AssertDirectoryExists(Configuration.GetConfigFilePath());

					if (!File.Exists(Configuration.GetConfigFilePath()) )
					{
						Reporting.WriteLine(
							MessageType.Info,
							"Creating configuration file '{0}'.",
							Configuration.GetConfigFilePath());
					}
				
					// FileMode.Create truncates any existing file, and FileShare.Read still lets
					// other readers open it during the write.
					using (Stream xmlStream = new FileStream(Configuration.GetConfigFilePath(), FileMode.Create, FileAccess.Write, FileShare.Read))
					{

						XmlSerializer xs = new XmlSerializer(typeof(ServerList));

						xs.Serialize(xmlStream, serverList);
						
						// The in-memory list is replaced only once Serialize has returned without
						// an exception.
						_serverList = serverList;

					}
			
				}
				catch (Exception e)
				{
					Reporting.WriteLine(
						MessageType.Error,
						"Failed to safe server list to path '{0}'. {1}",
						Configuration.GetConfigFilePath(),
						e.Message);

					//rethrow
					throw;
				}
			}
		}//SafeServerList

		private void AssertDirectoryExists(string configFilePath)
		{
			// This takes the folder part of the config file path. CreateDirectory also builds any
			// missing parent folders.
			string dirPath = Path.GetDirectoryName(configFilePath);

			if (!Directory.Exists(dirPath))
			{
				Directory.CreateDirectory(dirPath);
			}
		}//AssertDirectoryExists

		public IServerTicket[] GetServerTicketList()
		{
			List<IServerTicket> ticketList = new List<IServerTicket>();

			if (_serverList != null && _serverList.ServerInstance != null)
			{
				foreach (ServerInstance si in _serverList.ServerInstance)
				{
					// An IsClusterMember flag becomes Client and anything else becomes NotSet. No
					// Server ticket comes from the file.
					ticketList.Add(new ServerTicket(si.Name, si.PortNumber, (si.IsClusterMember ? ClusterStatus.Client : ClusterStatus.NotSet)));
				}
			}

			//add the local host if the cluster instance is installed
			if (IsClusterServerInstalled())
			{
				// Detection runs on every call. The local host always gets the fixed port 8089.
				ticketList.Add(new ServerTicket(GetLocalHostName(), 8089, ClusterStatus.Server));
			}

			return (ticketList.ToArray());
		}//GetServerTicketList

		public void SetServerTicketList(IServerTicket[] serverTicketList)
		{
			if (serverTicketList == null)
			{
				throw new ArgumentNullException("serverTicketList");
			}

			List<ServerInstance> list = new List<ServerInstance>();
	
			foreach (IServerTicket ticket in serverTicketList)
			{
				//ignore the local host
				if (ticket.ClusterStatus != ClusterStatus.Server)
				{
					// Server tickets are skipped because GetServerTicketList recreates them.
					// Client maps to IsClusterMember true and every other status to false, so
					// NotSet survives a round trip unchanged.
					ServerInstance si = new ServerInstance();
					si.Name = ticket.ServerName;
					si.PortNumber = ticket.PortNumber;
					si.IsClusterMember = (ticket.ClusterStatus == ClusterStatus.Client) ? true : false;

					list.Add(si);
				}
			}

			ServerList serverList = new ServerList();
			serverList.ServerInstance = list.ToArray();

			// Saving replaces both the file and _serverList. An exception reaches the caller.
			SafeServerList(serverList);
		}//SetServerTicketList


		#region cluster detection

		/// <summary>
		/// The registry check comes first. The file check runs only when the service key is absent.
		/// </summary>
		internal static bool IsClusterServerInstalled()
		{
			bool clusterInstalled = false;

			//look for registry entries
			clusterInstalled = IsRegistryKeyPresent();

			if (!clusterInstalled)
			{
				//look for installed files
				clusterInstalled = IsApplicationFilePresent();
			}

			return (clusterInstalled);
		}//IsClusterServerInstalled

		internal static bool IsRegistryKeyPresent()
		{
			bool result = false;

			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine)
			{
				try
				{
					// Only the existence of the service key counts. Any exception, such as denied
					// access, is treated as absent.
					using (Microsoft.Win32.RegistryKey clusterKey = key.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\PPClusSvr"))
					{
						result = (clusterKey != null);
					}
				}
				catch
				{
				}
			}

			return (result);
		}//IsRegistryKeyPresent

		/// <summary>
		/// The path is a folder and the fixed file name is appended to it. Nothing happens unless
		/// the target differs case-insensitively from the current file. If no file exists yet, only
		/// the registry is updated. An existing target is deleted first, because File.Move fails
		/// when the destination exists. A failed move is rethrown before the registry is changed.
		/// </summary>
		internal static void RelocateConfigFile(string path)
		{
			//check preconditions
			if (!String.IsNullOrEmpty(path))
			{
				string oldConfigFile = Configuration.GetConfigFilePath();
				string newConfigFile = Path.Combine(path, "ServerInstanceFile.xml");

				if (!String.IsNullOrEmpty(oldConfigFile)
				    && !String.IsNullOrEmpty(newConfigFile)
				    && String.Compare(oldConfigFile, newConfigFile, true) != 0)
				{
					//file exists in default location
					if (File.Exists(oldConfigFile))
					{
						try
						{
							if (!Directory.Exists(path))
							{
								Directory.CreateDirectory(path);
							}

							if (File.Exists(newConfigFile))
							{
								File.Delete(newConfigFile);
							}

							Reporting.WriteLine(
								MessageType.Info,
								"Moving configuration file from '{0}' to '{1}",
								oldConfigFile,
								newConfigFile);

							File.Move(oldConfigFile, newConfigFile);
						}
						catch (Exception e)
						{
							Reporting.WriteLine(
								MessageType.Error,
								"Failed to relocate configuration file! {0}",
								e.Message);

							//rethrow
							throw;
						}
					}

					//store new file path
					Configuration.StoreConfigFilePathToRegistry(path);
				}
			}
		}//RelocateConfigFile

		internal static bool IsApplicationFilePresent()
		{
			bool result = false;

			string startupPath = GetStartupPath();

			if (!String.IsNullOrEmpty(startupPath))
			{
				// The two GetDirectoryName calls climb from the assembly file to its parent
				// folder. For example, X\Common\RegSvc.exe becomes X, and the check then looks for
				// X\ClusSvr\ClusterService.exe. Any path error counts as not installed.
				try
				{
					//path of common files
					startupPath = Path.GetDirectoryName(startupPath);

					//path of program files
					startupPath = Path.GetDirectoryName(startupPath);
					startupPath = Path.Combine(startupPath, "ClusSvr");
					startupPath = Path.Combine(startupPath, "ClusterService.exe");

					result = File.Exists(startupPath);
				}
				catch
				{
				}
			}

			return (result);
		}//IsApplicationFilePresent

		/// <summary>
		/// Uses the file location of this assembly. The result is null only if no assembly is
		/// returned.
		/// </summary>
		internal static string GetStartupPath()
		{
			string result = null;

			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

			if (null != asm)
			{
				result = asm.Location;
			}

			return (result);
		}//GetStartupPath

		/// <summary>
		/// Fallback for ClientListQuery when its filtered list is empty. It returns null when no
		/// host name can be found.
		/// </summary>
		internal static IServerTicket GetDefaultTicket()
		{
			IServerTicket ticket = null;

			string hostName = GetLocalHostName();

			if (!String.IsNullOrEmpty(hostName))
			{
				ticket =  new ServerTicket(hostName, 8089, ClusterStatus.NotSet);
			}

			return (ticket);
		}//GetDefaultTicket

		/// <summary>
		/// Falls back to the machine name if the DNS lookup throws.
		/// </summary>
		internal static string GetLocalHostName()
		{
			string result = null;

			try
			{
				result = Dns.GetHostName();
			}
			catch
			{
				result = System.Environment.MachineName;
			}

			return (result);
		}//GetLocalHostName

		#endregion
	}//class CommSvcServerList
}//namespace PoINT.RegSvc
