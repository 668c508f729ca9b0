namespace PoINT.LabelEditor
{
	/// <summary>
	/// Specifies how an image is positioned within a LabelPictureElement
	/// </summary>
	public enum LabelPictureSizeMode
	{
		/// <summary>
		/// No Stretch, centered
		/// </summary>
		CenterImage,
		/// <summary>
		/// Stretch image to fit in label element
		/// </summary>
		StretchImage,
		/// <summary>
		/// Image size *= Min(Element.Width / Image.Width, Element.Height / Image.Height)
		/// </summary>
		Zoom
	}
}
