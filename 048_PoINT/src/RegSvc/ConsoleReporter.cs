/*
 * Writes log lines to the console in a color chosen by message type, then restores the previous
 * color.
 */
using System;
using System.Threading;

namespace PoINT.RegSvc
{
	internal class ConsoleReporter : IReporter
	{
		private static object _padLock = new object();

		#region IReporter implementation

		void IReporter.WriteLine(MessageType messageType, string message, params object[] args)
		{
			// The lock is static, so all instances take turns and one thread's color change cannot
			// leak into another thread's line.
			Monitor.Enter(_padLock);
			try
			{
				ConsoleColor oldColor = System.Console.ForegroundColor;

				System.Console.ForegroundColor = MapMessageTypeToConsoleColor(messageType);
				// The line starts with the current time in long-time format.
				System.Console.WriteLine("{0:T} - {1}", DateTime.Now, String.Format(message, args));
				System.Console.ForegroundColor = oldColor;
			}
			finally
			{
				Monitor.Exit(_padLock);
			}
		}

		#endregion

		private ConsoleColor MapMessageTypeToConsoleColor(MessageType messageType)
		{
			ConsoleColor color = ConsoleColor.White;

			switch (messageType)
			{
				case MessageType.Info:
					color = ConsoleColor.White;
					break;

				case MessageType.Warning:
					color = ConsoleColor.Yellow;
					break;

				case MessageType.Error:
					color = ConsoleColor.Red;
					break;
			}

			return (color);
		}//MapMessageTypeToConsoleColor
	}//class ConsoleReporter
}//namespace PoINT.RegSvc
