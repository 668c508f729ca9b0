using System;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// A picture on the label: an embedded picture, or a variable one asked for at print time.
	/// </summary>
	[Serializable]
	public class LabelPictureElement : BasicLabelElement, ILabelPictureElement, IDisposable
	{
		#region I. Attributes

		private uint fieldNumber;
		private IPictureObject picture;
		private LabelPictureSizeMode sizeMode = LabelPictureSizeMode.Zoom;
		private LabelPictureType type = LabelPictureType.Embedded;

		#endregion I. Attributes

		#region II. Properties

		/// <summary>
		/// Gets or sets the number of the variable picture.
		/// </summary>
		public uint FieldNumber
		{
			get { return fieldNumber; }
			set { SetValue(ref fieldNumber, value, PropertyTypeChanged.FieldNumber); }
		}

		/// <summary>
		/// Gets or sets the picture.
		/// </summary>
		public IPictureObject Picture
		{
			get { return picture; }
			set { SetValue(ref picture, value, PropertyTypeChanged.PictureData); }
		}

		/// <summary>
		/// Gets or sets how the picture is positioned within the element.
		/// </summary>
		public LabelPictureSizeMode SizeMode
		{
			get { return sizeMode; }
			set { SetValue(ref sizeMode, value, PropertyTypeChanged.PictureSizeMode); }
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		public LabelPictureType Type
		{
			get { return type; }
			set { SetValue(ref type, value, PropertyTypeChanged.PictureType); }
		}

		#endregion II. Properties

		#region III. Methods

		/// <summary>
		/// Disposes the picture.
		/// </summary>
		public void Dispose()
		{
			if (picture != null)
			{
				picture.Dispose();
			}
		}

		#endregion III. Methods
	}
}
