using System;
using System.Drawing;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// The part all label elements share: position, size and description, and the event that
	/// tells of every change.
	/// </summary>
	[Serializable]
	public abstract class BasicLabelElement : ILabelElement
	{
		#region I. Attributes

		private Point position;
		private Size size;
		private string description = string.Empty;

		#endregion I. Attributes

		#region II. Properties

		/// <summary>
		/// Gets or sets the position in tenth of millimeter.
		/// </summary>
		public Point Position
		{
			get { return position; }
			set { SetValue(ref position, value, PropertyTypeChanged.Position); }
		}

		/// <summary>
		/// Gets or sets the size in tenth of millimeter.
		/// </summary>
		public Size Size
		{
			get { return size; }
			set { SetValue(ref size, value, PropertyTypeChanged.Size); }
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { SetValue(ref description, value, PropertyTypeChanged.Description); }
		}

		#endregion II. Properties

		#region III. Methods

		/// <summary>
		/// Sets a property's field and tells of the change, if the value is a new one.
		/// </summary>
		protected void SetValue<T>(ref T field, T value, PropertyTypeChanged propertyType)
		{
			if (!object.Equals(field, value))
			{
				field = value;
				OnChanged(propertyType);
			}
		}

		/// <summary>
		/// Raises the <see cref="Changed"/> event.
		/// </summary>
		protected void OnChanged(PropertyTypeChanged propertyType)
		{
			if (Changed != null)
			{
				Changed(this, new PropertyChangedEventArgs(propertyType));
			}
		}

		#endregion III. Methods

		#region IV. Events

		/// <summary>
		/// We have been changed.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler Changed;

		#endregion IV. Events
	}
}
