using System;
using System.Threading;
using System.IO;


namespace PoINT.RegSvc
{
	/// <summary>
	/// Appends to RegSvc.log under common application data; failures never reach the caller.
	/// </summary>
	internal class FileReporter : IReporter
	{
		private object padLock = new object();

		#region IReporter implementation

		void IReporter.WriteLine(MessageType messageType, string message, params object[] args)
		{
			WriteLine(0, messageType, message, args);
		}

		#endregion

		private static void AssertDirectoryExists()
		{
			string logPath = GetLogPath();

			try
			{
				if (!Directory.Exists(logPath))
				{
					Directory.CreateDirectory(logPath);
				}
			}
			catch (Exception)
			{
				//fail silently
			}
		}//AssertDirectoryExists

		private string MapMessageTypeToMessage(MessageType messageType)
		{
			string typeStr = "Notice";

			switch (messageType)
			{
				case MessageType.Info:
					typeStr = "Notice";
					break;

				case MessageType.Warning:
					typeStr = "Warning";
					break;

				case MessageType.Error:
					typeStr = "Error";
					break;
			}//switch (messageType)

			return (typeStr);
		}//MapMessageTypeToMessage

		private static string GetLogPath()
		{
			//staring with .Net 2.0 this will get the appropriate location even if
			//the user profile redirection is being used (Vista)
			string logPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			logPath = Path.Combine(logPath, "PoINT");
			logPath = Path.Combine(logPath, "PoINT Publisher");

			return (logPath);
		}//GetLogPath

		public static string GetLogFilePath()
		{
			string logFilePath = GetLogPath();
			logFilePath = Path.Combine(logFilePath, "RegSvc.log");

			return (logFilePath);
		}//GetLogFilePath

		private void WriteLine(int retryCount, MessageType messageType, string message, params object[] args)
		{
			// Serializes writers in this process; FileShare.Read keeps other writers out while
			// still allowing readers.
			Monitor.Enter (padLock); 

			try
			{
				AssertDirectoryExists();

				try
				{
					using (Stream fs = new FileStream(GetLogFilePath(), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
					{
						// OpenOrCreate opens at offset 0, so the seek to the end is what makes
						// this an append.
						fs.Seek(0, SeekOrigin.End);
	
						using (StreamWriter sw = new StreamWriter(fs))
						{
							sw.WriteLine("{0}\t: {1:G} - - {2}", MapMessageTypeToMessage(messageType), DateTime.Now, String.Format(message, args));
						}
					}
				}
				catch (IOException)
				{
					//if the file is accessed by another process, we retry it up to
					//three times after 200ms each

					if (retryCount < 3)
					{
						Thread.Sleep(200);
						WriteLine(retryCount + 1, messageType, message, args);
					}
				}
				catch (Exception)
				{
					//fail silently
				}
			}
			finally
			{
				Monitor.Exit (padLock); 
			}
		}//WriteLine
	}//class FileReporter
}//namespace PoINT.RegSvc
