/*
 * Wraps an ErrorCode in an exception whose message comes from Module1.GetErrorMessage. Also pairs
 * a SID string with the access flags granted to it for share permissions.
 */
#region Using Directives

using System;

#endregion
namespace PoINT.Tools
{
	public class WindowsShareException : Exception
	{
		public WindowsShareException(ErrorCode errorCode)
			: base(Module1.GetErrorMessage(errorCode))
		{
			this._errorCode = errorCode;
		}

		public ErrorCode Error
		{
			get { return _errorCode; }
		}

		private ErrorCode _errorCode;
	}

	public class SecurityDescriptor
	{
		public SecurityDescriptor(string sid, AccessType type)
		{
			_sid = sid;
			_accessType = type;
		}

		public string SID { get { return _sid; } }
		public AccessType Type { get { return _accessType; } }

		AccessType _accessType;
		string _sid;
	}
}
