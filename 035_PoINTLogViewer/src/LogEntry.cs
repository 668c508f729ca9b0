/*
 * Holds one log entry: its source application, its messages in the order they were added, and the
 * offsets where it and the next entry start, so a reader can step from entry to entry.
 */
using System;
using System.Collections.Generic;


namespace PoINT.LogViewer
{
	public class LogEntry
	{
		#region Member Variables

		private ApplicationIdentifier _id;
		private List<LogMessage>	_messages = new List<LogMessage>();
		private ulong				_offset;
		private ulong				_nextEntryOffset;

		#endregion
		#region Constructor

		public LogEntry(ulong offset, ulong nextEntryOffset)
		{
			_offset          = offset;
			_nextEntryOffset = nextEntryOffset;
		}

		#endregion


		#region Properties

		public ApplicationIdentifier ApplicationId
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// ToArray returns a new copy on each call, so changing the returned array leaves the
		/// entry's own list untouched.
		/// </summary>
		public LogMessage[] Messages
		{
			get
			{
				return _messages.ToArray();
			}
		}

		#endregion

		#region Methods

		public void AddLogMessage(LogMessage Message)
		{
			_messages.Add(Message);
		}

		#endregion

		public ulong Offset
		{
			get { return _offset; }
		}

		public ulong NextEntryOffset
		{
			get { return _nextEntryOffset; }
		}
	}
}
