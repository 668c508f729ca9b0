using System;
using System.Diagnostics;
using System.ServiceProcess;

using PoINT.Registration;

namespace PoINT.RegSvc
{
	/// <summary>
	/// Windows service host; the remoting server is started on start and serves until the process
	/// ends.
	/// </summary>
	internal class Service : ServiceBase
	{
		private EventLog _eventLog = null;

		public Service()
		{
			_eventLog = new EventLog();
			_eventLog.Log = "Application";
			_eventLog.Source = "PoINT Publisher NG - Registration Service";

			this.ServiceName = "PublisherRegistrationService";
		}//ctor

		protected override void OnStart(string[] args)
		{
			try
			{
				new RemotingServer();
			}
			catch (Exception e)
			{
				WriteLogEntry(String.Format("Starting the service failed. {0}", e.Message), EventLogEntryType.Error);

				throw;
			}
		}//OnStart

		/// <summary>
		/// Event log failures are swallowed so that logging never stops the service.
		/// </summary>
		public void WriteLogEntry(string message, EventLogEntryType entryType)
		{
			try
			{
				_eventLog.WriteEntry(message, entryType);
			}
			catch (Exception)
			{
			}
		}//WriteLogEntry
	}//class Service
}//namespace PoINT.RegSvc
