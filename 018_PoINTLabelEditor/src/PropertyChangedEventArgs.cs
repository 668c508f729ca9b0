using System;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// The data of a property changed event: which property of a label or element has changed.
	/// </summary>
	public class PropertyChangedEventArgs : EventArgs
	{
		#region I. Attributes

		private PropertyTypeChanged propertyType;

		#endregion I. Attributes

		#region II. Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyChangedEventArgs"/> class.
		/// </summary>
		/// <param name="propertyType">The property that has changed.</param>
		public PropertyChangedEventArgs(PropertyTypeChanged propertyType)
		{
			this.propertyType = propertyType;
		}

		#endregion II. Constructor

		#region III. Properties

		/// <summary>
		/// Gets the property that has changed.
		/// </summary>
		public PropertyTypeChanged PropertyType
		{
			get { return propertyType; }
		}

		#endregion III. Properties
	}
}
