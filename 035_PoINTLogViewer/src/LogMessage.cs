using System;

namespace PoINT.LogViewer
{
	public class LogMessage
	{
		#region Member Variables

		private MessageType	_messageType;
		private DateTime	_timeStamp;
		private string		_message;
		/// <summary>
		/// Left to the writer of the message; a parser of plain text lines sets uint.MaxValue.
		/// </summary>
		private uint		_userParam;

		#endregion
		#region Properties

		public MessageType MessageType
		{
			get { return _messageType; }
			set { _messageType = value; }
		}

		public DateTime TimeStamp
		{
			get { return _timeStamp; }
			set { _timeStamp = value; }
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public uint UserParam
		{
			get { return _userParam; }
			set { _userParam = value; }
		}

		#endregion
	}
}
