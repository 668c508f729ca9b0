using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Reflection;
using System.IO;

using PoINT.Registration;
using PoINT.RegSvc;

namespace PoINT.RegSvc
{
	internal class Program
	{
		private const string DBG_SWITCH = "debug";

		private Program()
		{
		}
		
		/// <summary>
		/// The main entry point for the process.
		/// </summary>
		static void Main(string[] args)
		{
			//check for start args that will take precedence over
			//the automatic start as a service

			if (args.Length > 0)
			{
				foreach (string arg in args)
				{
					// An empty argument would throw here, since arg[0] has no character to read.
					char pattern = arg[0];

					// Only "/debug" or "-debug" in any case starts console mode; other arguments
					// are ignored and the process exits without starting anything.
					if (pattern == '/' || pattern == '-')
					{
						//strip the slash or dash, ignore case and check the remainder

						if (arg.Length > 1 && String.Compare(arg.Substring(1), DBG_SWITCH, true) == 0)
						{
							System.Console.WriteLine("PoINT Publisher NG - Registration Service (Debug Mode)");

							// Same single-instance rule as the service start, so debug mode and
							// the service cannot run side by side.
							if (IsInstanceRunning())
							{
								System.Console.WriteLine("Another instance of the PoINT Publisher NG - Registration Service is already running.");
							}
							else
							{
								try
								{
									// Console output is added alongside the file reporter, which
									// Reporting always registers.
									Reporting.AddReporter(new ConsoleReporter());

									PrintHeader();

									//start the comm svc
									new RemotingServer();

									System.Console.WriteLine("Service started.");
								}
								catch (Exception e)
								{
									System.Console.WriteLine("Starting the service failed. {0}", e.Message);
								}
							}

							System.Console.WriteLine("\nPress <enter> to stop service.\n");
							// Blocks the main thread; the remoting server keeps serving until
							// enter is pressed and the process ends.
							System.Console.ReadLine();

							//stop here
							break;
						}
					}//if (pattern == '/' || pattern == '-')
				}//foreach (string arg in args)
			}
			else
			{
				//no start args present so start as windows service

				PrintHeader();
				StartAsService();
			}
		}//Main

		private static string ProductName
		{
			get
			{
				Assembly asm = Assembly.GetExecutingAssembly();

				return (asm.GetName().Name);
			}
		}//ProductName

		private static string ProductVersion
		{
			get
			{
				Assembly asm = Assembly.GetExecutingAssembly();

				return (asm.GetName().Version.ToString());
			}
		}//ProductVersion

		private static void PrintHeader()
		{
			// Checked before any line is written, because the first header line itself creates the
			// log file.
			bool logFilePresent = File.Exists(FileReporter.GetLogFilePath());
			
			if (!logFilePresent)
			{
				Reporting.WriteLine(MessageType.Info,"#########################################################");
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"# Log File of PoINT Publisher NG - Registration Service");
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"# Created by: {0}, Version {1}",ProductName,ProductVersion);
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"# User: {0}",Environment.UserName);
				Reporting.WriteLine(MessageType.Info,"# Computer: {0}",Environment.MachineName);
				Reporting.WriteLine(MessageType.Info,"# Operating System: {0}",Environment.OSVersion.ToString());
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"########################################################");
				Reporting.WriteLine(MessageType.Info,String.Empty);
			}
			else
			{
				Reporting.WriteLine(MessageType.Info,String.Empty);
				Reporting.WriteLine(MessageType.Info,String.Empty);
				Reporting.WriteLine(MessageType.Info,"########################################################");
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"# Opened by: {0}, Version {1}",ProductName,ProductVersion);
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"# User: {0}",Environment.UserName);
				Reporting.WriteLine(MessageType.Info,"# Computer: {0}",Environment.MachineName);
				Reporting.WriteLine(MessageType.Info,"# Operating System: {0}",Environment.OSVersion.ToString());
				Reporting.WriteLine(MessageType.Info,"#");
				Reporting.WriteLine(MessageType.Info,"########################################################");
				Reporting.WriteLine(MessageType.Info,String.Empty);
			}
		}//PrintHeader

		private static void StartAsService()	
		{		

			Service comSvc = new Service();
			ServiceBase[] servicesToRun = new ServiceBase[] { comSvc };
		
			if (IsInstanceRunning())
			{
				string message = String.Format("Cannot start PoINT Publisher NG - Registration Service. Another instance is already running on this machine.");

				comSvc.WriteLogEntry(message, System.Diagnostics.EventLogEntryType.Error);
			}
			else
			{
				ServiceBase.Run(servicesToRun);
			}
		}//StartAsService

		/// <summary>
		/// True when another process with the same executable name exists; any failure reading the
		/// process list is treated as "no other instance".
		/// </summary>
		private static bool IsInstanceRunning()
		{
			bool result = false;

			Process currentProcess = Process.GetCurrentProcess();
			try
			{
				Process[] procList = Process.GetProcessesByName(currentProcess.ProcessName);

				//under Mono other instances are named after the runtime (mono-sgen):
				//they are found by this program among their modules
				if (Type.GetType("Mono.Runtime") != null)
				{
					procList = PoINT.Tools.RuntimeProcesses.GetByModule(currentProcess);
				}

				//check all running processes for the same process id as the 
				//current process

				foreach (Process p in procList)
				{
					if (currentProcess.Id != p.Id)
					{
						result = true;
					}
				}//foreach (Process p in procList)
			}
			catch (Exception)
			{
				result = false;
			}

			return (result);
		}//IsInstanceRunning
	}//class Program
}//namespace PoINT.RegSvc
