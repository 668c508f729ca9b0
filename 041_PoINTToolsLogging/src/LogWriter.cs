/*
 * Appends one-line entries to a text file, creating its directory and the file itself in the
 * constructor. Print and PrintWithoutDate validate input and drop entries whose level is above the
 * writer's current level. They then build each line from the static helpers in a fixed order: type
 * label, optional date, title, and the message with line breaks flattened. Every entry opens,
 * appends to and closes the file under a per-instance lock.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace PoINT.Tools.Logging
{
	/// <summary>
	/// Log entry type.
	/// </summary>
	public enum LogType
	{
		Info		= 0,
		Error		= 1,
		Warning		= 2
	}

	/// <summary>
	/// Logging verbosity.
	/// </summary>
	public enum LogLevel
	{	
		Error		= 0,
		Normal		= 1,
		Full		= 2,
		Debug		= 10,
		Trace		= 11
	}

	/// <summary>
	/// Handles logging events.
	/// </summary>
	public delegate void LogEntryHandler(object sender, LogEventArgs args);

	/// <summary>
	/// Provides a customizable log mechanism.
	/// </summary>
	public class LogWriter
	{
		private const string NOTICE		= "Notice";
		private const string ERROR		= "ERROR";
		private const string WARNING	= "Warning";

		/// <summary>
		/// These are static, so each constructor call replaces them for every LogWriter in the
		/// process; the static helpers read them from here.
		/// </summary>
		private static CultureInfo		currentCulture;
		private static DateTimeFormatInfo dateTimeFormat;

		bool	   m_bIsNewFile;
		string	   m_logPath;
		object	   m_lockObject;
		LogLevel   m_currentLevel = LogLevel.Normal;

		public LogWriter(string logPath)
		{
			if (logPath == null || logPath == "")
			{
				throw new ArgumentNullException("logPath");
			}

			dateTimeFormat = new DateTimeFormatInfo();
			dateTimeFormat.DateSeparator = "-";
			dateTimeFormat.TimeSeparator = ":";

			currentCulture		= Thread.CurrentThread.CurrentCulture;

			m_logPath = logPath;

			m_lockObject		= new object();

			String logDirPath = Path.GetDirectoryName(m_logPath);

			if(!String.IsNullOrEmpty(logDirPath) && !Directory.Exists(logDirPath))
				Directory.CreateDirectory(logDirPath);

			// This is read before the file is created below, so it records whether the file
			// already existed when this writer started.
			m_bIsNewFile		= !File.Exists(m_logPath);

			if(!File.Exists(m_logPath))
				File.Create(m_logPath).Close();
		}

		public void Print(LogType logType, LogLevel logLevel, string message)
		{
			if (message == null)
				throw new ArgumentNullException("message");

			if (!IsLogTypeValid(logType))
				throw new ArgumentException("logType");

			// Lower values mean more important entries. With the default Normal (1), Error (0) and
			// Normal entries are written, while Full (2), Debug and Trace are dropped.
			if (logLevel > m_currentLevel)
				return;

			lock(m_lockObject)
			{
				// The file is reopened in append mode for every entry, and any exception from
				// writing is caught and discarded, so only that entry is lost.
				try
				{

					using(StreamWriter streamWriter = new StreamWriter(m_logPath, true))
					{
						streamWriter.NewLine	= "\r\n";
						StringBuilder logEntry	= new StringBuilder();
	
						AddLogType(logEntry, logType);
						AddDate(logEntry);
						AddTitle(logEntry, String.Empty);
						AddMessage(logEntry, message);

						streamWriter.WriteLine(logEntry.ToString());
					}
				}
				catch(Exception)
				{
					//Here we throw nothing
				}
			}
		}

		public void PrintWithoutDate(LogType logType, LogLevel logLevel, string title, string message)
		{
			if (message == null)
				throw new ArgumentNullException("message");

			if (!IsLogTypeValid(logType))
				throw new ArgumentException("logType");

			if (logLevel > m_currentLevel)
				return;

			lock(m_lockObject)
			{
				try
				{

					using(StreamWriter streamWriter = new StreamWriter(m_logPath, true))
					{
						streamWriter.NewLine	= "\r\n";
						StringBuilder logEntry	= new StringBuilder();
	
						AddLogType(logEntry, logType);
						// Without a title the entry shows only "- ". Print gets the same "- " by
						// passing an empty title to AddTitle.
						if(title == null || title.Length == 0)
							logEntry.AppendFormat("- ");
						else
							AddTitle(logEntry, title);
						AddMessage(logEntry, message);

						streamWriter.WriteLine(logEntry.ToString());
					}
				}
				catch(Exception)
				{
					//Here we throw nothing
				}
			}
		}

		/// <summary>
		/// Rejects integers cast to LogType that match none of the three members; the switch in
		/// AddLogType would otherwise skip them without writing a label.
		/// </summary>
		private bool IsLogTypeValid(LogType logType)
		{
			bool valid = false;
			switch(logType)
			{
				case LogType.Info: 
					valid = true;
					break;
				case LogType.Error: 
					valid = true;
					break;				
				case LogType.Warning: 
					valid = true;
					break;
			}

			return valid;
		}

		private static void AddLogType(StringBuilder logEntry, LogType logType)
		{
			if (logEntry != null)
			{
				switch (logType)
				{
					case LogType.Error: 
						logEntry.AppendFormat(currentCulture.NumberFormat, "{0}\t: ", ERROR);
						break;

					case LogType.Info: 
						logEntry.AppendFormat(currentCulture.NumberFormat, "{0}\t: ", NOTICE);
						break;

					case LogType.Warning: 
						logEntry.AppendFormat(currentCulture.NumberFormat, "{0}\t: ", WARNING);
						break;
					
					default:
						break;
				}
			}
		}

		private static void AddDate(StringBuilder logEntry)
		{
			if (logEntry != null)
				logEntry.AppendFormat(dateTimeFormat, "{0:G} - ", DateTime.Now);
		}

		private static void AddTitle(StringBuilder logEntry, string title)
		{
			if (logEntry != null)
			{
				if (title == null) 
					title = String.Empty;

				logEntry.AppendFormat("{0}- ", title);
			}
		}

		private static void AddMessage(StringBuilder logEntry, string message)
		{
			if (logEntry != null && message != null)
			{	
				// The pair is replaced first, so "a\r\nb" becomes "a b" with one space and the
				// entry stays on one line.
				message = message.Replace("\r\n", " ");
				message = message.Replace('\r', ' ');
				message = message.Replace('\n', ' ');

				logEntry.Append(message);
			}
		}

		public string LogPath
		{
			get
			{
				return m_logPath;
			}
		}

		/// <summary>
		/// A new value applies to the next Print or PrintWithoutDate call.
		/// </summary>
		public LogLevel LogLevel
		{
			get
			{
				return m_currentLevel;
			}
			set
			{
				m_currentLevel = value;
			}
		}

		public bool IsNewFile
		{
			get
			{
				return m_bIsNewFile;
			}
		}
	}
}
