/*
 * Sets up and tears down application-wide state for an ASP.NET site. On start it registers a TCP
 * remoting channel and stores a FileManager and a CommunicationManager in application state. Each
 * new session then uses that FileManager to create storage keyed by its session ID and gets a
 * SessionJobManager, and session end deletes that storage. Failed requests are logged and answered
 * with a bare status code, and the session and auth cookies are marked HttpOnly as each request
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using Publisher.Web;

namespace ASP
{
	[System.Runtime.CompilerServices.CompilerGlobalScope]
	public class global_asax : System.Web.HttpApplication
	{
		static bool __initialized = false;

		private void Application_Start(object sender, EventArgs e)
		{
			try
			{
				BinaryServerFormatterSinkProvider chanSinkProvider = new BinaryServerFormatterSinkProvider();
				// Low limits which types the binary formatter will deserialize from incoming
				// remoting calls.
				chanSinkProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
				IDictionary chanProperties = new Hashtable();
				// Port 0 lets the system choose a free port; the timeout is in milliseconds.
				chanProperties["port"] = 0;
				chanProperties["timeout"] = 20000;
				TcpChannel chan = new TcpChannel(chanProperties, null, chanSinkProvider);
				// Registering a second channel under the same name throws RemotingException, which
				// the catch absorbs so startup still stores the managers below.
				ChannelServices.RegisterChannel(chan, false);
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
			}
			// The null check keeps an existing FileManager instead of adding a second entry under
			// the same key.
			FileManager fileManager = Application.Get("FileManager") as FileManager;

			if (fileManager == null)
			{
				Application.Add("FileManager", new FileManager());
			}

			CommunicationManager communicationManager = Application["CommunicationManager"] as CommunicationManager;

			if (communicationManager == null)
			{
				Application.Add("CommunicationManager", CommunicationManager.GetInstance());
			}
		}

		private void Application_End(object sender, EventArgs e)
		{
			FileManager fileManager = Application.Get("FileManager") as FileManager;

			if (fileManager != null)
			{
				fileManager.CleanUp();
				Application.Remove("FileManager");
			}
		}

		private void Application_Error(object sender, EventArgs e)
		{
			// The error goes to the log, and the request ends with the error's status (500, or e.g.
			// 404 for a page that does not exist) instead of a partial page.
			Exception error = Server.GetLastError();
			Reporting.WriteLogEntry("global.asax", "Request '{0}' failed. {1}", Request.Path, error);
			// Clearing the error counts it as handled, so ASP.NET does not render its own error
			// page.
			Context.ClearError();
			Response.Clear();
			Response.StatusCode = (error is System.Web.HttpException) ? ((System.Web.HttpException)error).GetHttpCode() : 500;
		}
		
		void Application_EndRequest(object sender, EventArgs e)
		{
			if (Response.Cookies.Count > 0)
			{
				// Make sure that out session cookie stuff is not accesible to scripting clients
				foreach (string s in Response.Cookies.AllKeys)
				{
					// The comparison is case-sensitive, so only these exact cookie names are
					// changed.
					if (String.Compare(s, "ASP.NET_SessionId") == 0 || String.Compare(s, ".ASPXAUTH") == 0)
					{
						Response.Cookies[s].HttpOnly = true;
					}
				}
			}
		}

		private void Session_Start(object sender, EventArgs e)
		{
			string sessionId = Session.SessionID;

			FileManager fileManager = Application.Get("FileManager") as FileManager;

			// This depends on Application_Start having stored the FileManager first.
			fileManager.CreateSession(Session.SessionID);

			
			SessionJobManager sessionJobManager = SessionJobManager.GetInstance();
			Session["JobManager"] = sessionJobManager;			
			
		}

		private void Session_End(object sender, EventArgs e)
		{
			FileManager fileManager = Application.Get("FileManager") as FileManager;

			// ASP.NET raises Session_End only for in-process session state, so other modes leave
			// session storage in place.
			fileManager.DeleteSession(Session.SessionID);
		}
		[System.Diagnostics.DebuggerNonUserCode()]
		public global_asax()
		{
			if (__initialized == false)
			{
				__initialized = true;
			}
		}

		protected System.Web.Profile.DefaultProfile Profile
		{
			get
			{
				return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
	}
}
namespace __ASP
{
	internal class FastObjectFactory_app_global_asax
	{
		private FastObjectFactory_app_global_asax()
		{
		}

		private static object Create_ASP_global_asax()
		{
			return new ASP.global_asax();
		}
	}
}
