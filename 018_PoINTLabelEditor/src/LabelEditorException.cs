using System;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// The exception the library throws, carrying one of the <see cref="ErrorCodes"/>.
	/// </summary>
	public class LabelEditorException : Exception
	{
		#region I. Attributes

		private ErrorCodes errorCode;

		#endregion I. Attributes

		#region II. Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="LabelEditorException"/> class.
		/// </summary>
		/// <param name="errorCode">The error that occurred.</param>
		public LabelEditorException(ErrorCodes errorCode)
			: base("Label editor error: " + errorCode)
		{
			this.errorCode = errorCode;
		}

		#endregion II. Constructor

		#region III. Properties

		/// <summary>
		/// Gets the error that occurred.
		/// </summary>
		public ErrorCodes ErrorCode
		{
			get { return errorCode; }
		}

		#endregion III. Properties
	}
}
