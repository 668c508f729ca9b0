/*
 * Sends each log line to every registered reporter through a lazily created singleton. The list
 * always starts with a FileReporter, and further reporters, such as the console one in debug mode,
 * are appended with AddReporter.
 */
using System;
using System.Collections.Generic;
using System.Threading;


namespace PoINT.RegSvc
{
	internal class Reporting
	{
		#region members
		private static object _padLock = new object();
		private static Reporting _reporting = null;
		#endregion

		private List<IReporter> reporterList = new List<IReporter>();

		private Reporting()
		{
			// The file reporter is always first, so every message reaches the log file before any
			// other output.
			reporterList.Add(new FileReporter());
		}//ctor

		private static Reporting GetInstance()
		{
			if (_reporting == null)
			{
				// Only one process can execute the following code at a time
				Monitor.Enter (_padLock); 

				try
				{
					if (null == _reporting)
					{
						_reporting = new Reporting();
					}
				}
				finally
				{
					Monitor.Exit (_padLock); 
				}
			}

			return (_reporting);
		}//GetInstance

		public static void AddReporter(IReporter reporter)
		{
			GetInstance().reporterList.Add(reporter);
		}//AddReporter

		public static void WriteLine(MessageType messageType, string message, params Object[] args)
		{
			foreach (IReporter reporter in GetInstance().reporterList)
			{
				// Reporters are called in the order they were added, each with the same format
				// string and arguments.
				reporter.WriteLine(messageType, message, args);
			}
		}//WriteLine
	}//class Reporting
}//namespace PoINT.RegSvc
