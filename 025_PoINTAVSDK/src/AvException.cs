using System;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
	/// <summary>
	/// Thrown when an AVSDK call fails; ErrorCode holds the code the library reported.
	/// </summary>
	public class AvException : Exception
	{
		private MessageId m_messageId;
		private avErr m_errorCode;

		public AvException(MessageId messageId, avErr errorCode)
			: this(string.Format("AVSDK: {0} ({1})", messageId, errorCode), errorCode)
		{
			m_messageId = messageId;
		}

		public AvException(string message, avErr errorCode)
			: base(message)
		{
			m_messageId = MessageId.Unknown;
			m_errorCode = errorCode;
		}

		/// <summary>
		/// Gets the logical message of the failed call.
		/// </summary>
		public MessageId MessageId
		{
			get { return m_messageId; }
		}

		/// <summary>
		/// Gets the error code reported by the library.
		/// </summary>
		public avErr ErrorCode
		{
			get { return m_errorCode; }
		}
	}

	/// <summary>
	/// Turns the failures of the native calls into exceptions.
	/// </summary>
	internal sealed class Resources
	{
		private Resources()
		{
		}

		internal static void ThrowAvException(MessageId messageId, avErr errorCode)
		{
			throw new AvException(messageId, errorCode);
		}
	}
}
