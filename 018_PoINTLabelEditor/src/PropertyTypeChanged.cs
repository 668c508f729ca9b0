namespace PoINT.LabelEditor
{
	/// <summary>
	/// The event handler of a property changed event.
	/// </summary>
	public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs args);

	/// <summary>
	/// A list of changed properties
	/// </summary>
	public enum PropertyTypeChanged
	{
		/// <summary>
		/// Position has changed.
		/// </summary>
		Position,
		/// <summary>
		/// Size has been modified.
		/// </summary>
		Size,
		/// <summary>
		/// Description of the element.
		/// </summary>
		Description,
		/// <summary>
		/// The content alignment.
		/// </summary>
		Alignment,
		/// <summary>
		/// Color of the background.
		/// </summary>
		BackgroundColor,
		/// <summary>
		/// Gets circular property of the text element.
		/// </summary>
		TextCircular,
		/// <summary>
		/// Mirroring of the text.
		/// </summary>
		TextMirrored,
		/// <summary>
		/// Text wrapping.
		/// </summary>
		TextWrapping,
		/// <summary>
		/// The field number e.g. of a picture or variable.
		/// </summary>
		FieldNumber,
		/// <summary>
		/// Changes a fonts settings.
		/// </summary>
		Font,
		/// <summary>
		/// Format string for time/date elements.
		/// </summary>
		FormatString,
		/// <summary>
		/// Format culture for date/time and serial number elements.
		/// </summary>
		FormatCulture,
		/// <summary>
		/// The minimum serial number digits.
		/// </summary>
		MinSerialNumber,
		/// <summary>
		/// Text element's text.
		/// </summary>
		Text,
		/// <summary>
		/// Text's color.
		/// </summary>
		TextColor,
		/// <summary>
		/// Text size adaption.
		/// </summary>
		TextSizeAdaption,
		/// <summary>
		/// The text type. Changed from e.g. text to serial number.
		/// </summary>
		TextType,
		/// <summary>
		/// A new element was added.
		/// </summary>
		ElementAdded,
		/// <summary>
		/// An element was removed.
		/// </summary>
		ElementRemoved,
		/// <summary>
		/// Element changed it's layer.
		/// </summary>
		ElementLayerChanged,
		/// <summary>
		/// The inner diameter.
		/// </summary>
		InnerDiameter,
		/// <summary>
		/// The outer diameter.
		/// </summary>
		OuterDiameter,
		/// <summary>
		/// The picture size mode.
		/// </summary>
		PictureSizeMode,
		/// <summary>
		/// The type of the picture.
		/// </summary>
		PictureType,
		/// <summary>
		/// The picture data.
		/// </summary>
		PictureData,
		/// <summary>
		/// Attractor in X direction has been changed
		/// </summary>
		AttractorsX,
		/// <summary>
		/// Attractor in Y direction has been changed
		/// </summary>
		AttractorsY,
	}
}
