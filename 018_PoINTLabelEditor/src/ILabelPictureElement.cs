namespace PoINT.LabelEditor {
	/// <summary>
	/// A label picture element.
	/// </summary>
	public interface ILabelPictureElement {
		#region I. Properties
		/// <summary>
		/// In case of a serial number field the field number refers
		/// to the serial number format. In case of a text label the
		/// field number refers to the list of variable text strings.
		///
		/// If the GS1 was given at SetLabel time the FieldNumber
		/// refers to the according AI number.
		/// </summary>
		uint FieldNumber { get; set; }
		/// <summary>
		/// Gets or sets the picture.
		/// </summary>
		IPictureObject Picture { get; set; }
		/// <summary>
		/// Gets or sets how the picture is positioned within the element.
		/// </summary>
		LabelPictureSizeMode SizeMode { get; set; }
		/// <summary>
		/// Gets the type.
		/// </summary>
		LabelPictureType Type { get; set; }
		#endregion I. Properties
	}
}
