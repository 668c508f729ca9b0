/*
 * Holds one log entry's type, level, message template and arguments, and formats the template only
 * when Message is read.
 */
using System;

namespace PoINT.Tools.Logging
{
	/// <summary>
	/// Provides arguments for the LogEvent.
	/// </summary>
	public class LogEventArgs : EventArgs
	{
		private LogType logType;
		private LogLevel logLevel;
		private string message;
		private object[] arguments;

        public LogEventArgs(LogType type, LogLevel level, string message, params object[] args)
		{
			if (message == null) 
			{
				throw new ArgumentNullException("message");
			}

			logType = type;
			logLevel = level;
			this.message	= message;
			this.arguments = args;
		}

		public LogType LogType
		{
			get
			{
				return logType;
			}
		}

		public LogLevel LogLevel
		{
			get
			{
				return logLevel;
			}
		}

		public virtual string Message
		{
			get 
			{
				string text = this.message;

				// Formatting runs only with at least one argument, so braces in a template without
				// arguments stay as they are; "{0} files" with 3 yields "3 files", while "{1}"
				// with one argument throws FormatException and falls back to "{1}".
				if (this.message != null && this.arguments != null && this.arguments.Length != 0) 
				{
					try 
					{
						text = String.Format (this.message, this.arguments);
					} 
					catch (FormatException) 
					{
						text = this.message;
					}
				}

				return text;

			}
		}

		protected object[] Arguments
		{
			get
			{
				return arguments;
			}
		}  
	}
}
