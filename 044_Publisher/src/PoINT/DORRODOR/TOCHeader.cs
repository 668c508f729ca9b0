/*
 * Defines two exception types. One carries only a message for job consistency errors; the other
 * wraps an inner exception and keeps the MessageID it was built from.
 */
using System;

using PoINT.DORRODOR.Net;

namespace PoINT.DORRODOR
{
#region JobConsistencyException

	public class JobConsistencyException : Exception
    {
        public JobConsistencyException(string message)
            : base(message)
        {}
	}
#endregion

#region TOCHeaderException

	public class TOCHeaderException : Exception
	{
		private Publisher.Tools.MessageID _messageID;

		public Publisher.Tools.MessageID MessageID
		{
			get{ return _messageID; }
		}

		public TOCHeaderException(Publisher.Tools.MessageID messageID, Exception innerException)
			: base(messageID.ToString(), innerException)
		{
			_messageID = messageID;
		}
	}
#endregion
}
