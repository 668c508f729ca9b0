using System;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// The picture of the printed label a label file carries for previews.
	/// </summary>
	[Serializable]
	public class LabelPrintPreview : PictureObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LabelPrintPreview"/> class.
		/// </summary>
		/// <param name="pictureData">The bytes of the picture file.</param>
		public LabelPrintPreview(byte[] pictureData)
		{
			PictureData = pictureData;
		}
	}
}
