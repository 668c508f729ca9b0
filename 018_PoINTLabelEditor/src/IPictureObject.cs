using System;
using System.Drawing;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// A picture data packet interface definition.
	/// </summary>
	public interface IPictureObject : IDisposable
	{
		#region I. Properties

		/// <summary>
		/// Gets the picture data.
		/// </summary>
		byte[] PictureData { get; }

		/// <summary>
		/// Gets the preview.
		/// </summary>
		Image Preview { get; }

		#endregion I. Properties
	}
}
