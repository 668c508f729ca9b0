namespace PoINT.LabelEditor.Core
{
    using System;
    using System.Drawing;

    using PoINT.LabelEditor.Renderer;

    /// <summary>
    /// A displayable element and abstract label element based class, that implements
    /// all displaying and editing interfaces of an element for rendering and displaying with a
    /// rendering machine (display or printer). Displayable classes for text and picture elements
    /// are derived from this class. By use of such a class label elements are displayable, printable
    /// and editable.
    /// </summary>
    public class DisplayElement : ILabelElement
    {
        /// <summary>
        /// Wraps an ILabelElement and keeps a working copy of its position and size in tenths of a
        /// millimetre. Drag and resize change only the copy until ApplyPosition or ApplySize writes
        /// it back.
        /// </summary>
        private ILabelElement       _labelElement;
        private Point               _actualLocationInTenthOfMillimeters = new Point();
        private Size                _actualSizeInTenthOfMillimeter = new Size();

        public DisplayElement(ILabelElement labelElement)
        {
            _labelElement = labelElement;
            // The wrapped element holds a reference to this object through the handler.
            _labelElement.Changed += new PropertyChangedEventHandler(LabelElement_Changed);

            // Starts with the working copy equal to the wrapped element.
            UpdateActualPositionFromBase();
            UpdateActualSizeFromBase();
        }

        /// <summary>
        /// When ever a change happens by the enclosed label element the changed flag
        /// is to be updated. Depending on the property that has changed special actions are to be performed,
        /// i.e. the variable member for position when the position has changed.
        /// </summary>
        /// <param name="sender">The element for that the change has to be updated</param>
        /// <param name="args">Event arguments with the changed property type</param>
        private void LabelElement_Changed(object sender, PropertyChangedEventArgs args)
        {
            // A position or size change in the wrapped element overwrites the working copy,
            // dropping any value not yet applied.
            if (args.PropertyType == PropertyTypeChanged.Position)
            {
                UpdateActualPositionFromBase();
            }
            else if (args.PropertyType == PropertyTypeChanged.Size)
            {
                UpdateActualSizeFromBase();
            }

            // Passed on for every property type, with this object as sender.
            TriggerChangedEvent(args);
        }

        #region IPosition implementation

        /// <summary>
        /// Updates the position of the label element
        /// </summary>
        /// <param name="position">Location where the label element should be placed</param>
        public void UpdatePosition(Point position)
        {
            _labelElement.Position = position;
            // Reads back what the wrapped element now holds, so the copy matches it.
            UpdateActualPositionFromBase();
        }

        /// <summary>
        /// Updates the size of the label element
        /// </summary>
        /// <param name="size">Size where the label element should have</param>
        public void UpdateSize(Size size)
        {
            _labelElement.Size = size;
            UpdateActualSizeFromBase();
        }

        #endregion

        #region conversion functions

        protected Point GetPositionInPixels(float dpiX, float dpiY)
        {
            return Converter.ConvertTenthOfMillimeterToPixel(_actualLocationInTenthOfMillimeters, dpiX, dpiY);
        }

        protected Size GetSizeInPixels(float dpiX, float dpiY)
        {
            return Converter.ConvertTenthOfMillimeterToPixel(_actualSizeInTenthOfMillimeter, dpiX, dpiY);
        }

        protected void SetPositionInPixels(Point positionInPixels, float dpiX, float dpiY)
        {
            _actualLocationInTenthOfMillimeters = Converter.ConvertPixelToTenthOfMillimeter(positionInPixels, dpiX, dpiY);
        }

        protected void SetSizeInPixels(Size sizeInPixels, float dpiX, float dpiY)
        {
            _actualSizeInTenthOfMillimeter = Converter.ConvertPixelToTenthOfMillimeter(sizeInPixels, dpiX, dpiY);
        }

        /// <summary>
        /// The position is taken as the lower left corner. Position (100, 500) and size 200 x 80
        /// pixels give a rectangle at (100, 420) of 200 x 80.
        /// </summary>
        protected Rectangle GetClientRectangleInPixels(IGraphicContext graphicContext)
        {
            // Goes through IConvertible so the derived class's explicit implementation is used. A
            // derived class without IConvertible makes this cast throw InvalidCastException.
            Point   pointInPixel    = ((IConvertible)this).GetPositionInPixels(graphicContext.DpiX, graphicContext.DpiY);
            Size    sizeInPixel     = ((IConvertible)this).GetSizeInPixels(graphicContext.DpiX, graphicContext.DpiY);

			return new Rectangle(pointInPixel.X, pointInPixel.Y - sizeInPixel.Height, sizeInPixel.Width, sizeInPixel.Height);
        }
        #endregion

        #region IDragable and ISizable implementation

        /// <summary>
        /// Changes only the working copy; ApplySize must follow for the wrapped element to see it.
        /// </summary>
        protected void SetCurrentSize(Size size, float dpiX, float dpiY)
        {
            CommonSetCurrentSize(size, dpiX, dpiY);
        }

        protected void ApplySize()
        {
            CommonApplySize();
        }

        protected void SetCurrentPosition(Point position, float dpiX, float dpiY)
        {
            CommonSetCurrentPosition(position, dpiX, dpiY);
        }

        protected void ApplyPosition()
        {
            CommonApplyPosition();
        }

        #endregion

        #region Common Routines

		private void CommonApplyPosition()
		{
			// Written to the wrapped element first and then read back, so the copy equals what the
			// element holds.
			_labelElement.Position = _actualLocationInTenthOfMillimeters;
			UpdateActualPositionFromBase();
		}

		private void CommonApplySize()
		{
			_labelElement.Size = _actualSizeInTenthOfMillimeter;
			UpdateActualSizeFromBase();
		}

		private void CommonSetCurrentPosition(Point position, float dpiX, float dpiY)
		{
            ((IConvertible)this).SetPositionInPixels(position, dpiX, dpiY);
		}

		private void CommonSetCurrentSize(Size size, float dpiX, float dpiY)
		{
            ((IConvertible)this).SetSizeInPixels(size, dpiX, dpiY);
		}
        #endregion

        #region ILabelElement implementation

        /// <summary>
        /// When ever the property for position of the contained label element changes the <see cref="_actualLocationInTenthOfMillimeters"/>
        /// member of this class needs also to be updated. <see cref="UpdateActualPositionFromBase"/> performs this operation.
        /// </summary>
        private void UpdateActualPositionFromBase()
        {
            _actualLocationInTenthOfMillimeters = _labelElement.Position;
        }

        /// <summary>
        /// When ever the property for size of the contained label element changes the <see cref="_actualSizeInTenthOfMillimeter"/>
        /// member of this class needs also to be updated. <see cref="UpdateActualSizeFromBase"/> performs this operation.
        /// </summary>
        private void UpdateActualSizeFromBase()
        {
            _actualSizeInTenthOfMillimeter = _labelElement.Size;
        }

        /// <summary>
        /// Contained label element object, this interface object is derived from
        /// </summary>
        internal ILabelElement LabelElement
        {
            get
            {
                return _labelElement;
            }
        }

        /// <summary>
        /// Position of the label element
        /// </summary>
        public Point Position
        {
            get 
            {
                // Between SetCurrentPosition and ApplyPosition, this differs from the wrapped
                // element's position.
                return _actualLocationInTenthOfMillimeters;
            }
            set
            {
                _actualLocationInTenthOfMillimeters = value;
                // Unlike the drag path, setting the property applies the value at once.
                ApplyPosition();
            }
        }

        /// <summary>
        /// Size of a label element
        /// </summary>
        public Size Size
        {
            get 
            {
                return _actualSizeInTenthOfMillimeter;
            }
            set
            {
                _actualSizeInTenthOfMillimeter = value;
                ApplySize();
            }
        }

        /// <summary>
        /// Description of the contained label element
        /// </summary>
        public string Description
        {
            get
            {
                return _labelElement.Description;
            }
            set
            {
                _labelElement.Description = value;
            }
        }

        #region Label element event handling

		/// <summary>
		/// Event raised when a property of the contained label element has changed
		/// </summary>
		public event PropertyChangedEventHandler Changed;

		private void TriggerChangedEvent(PropertyChangedEventArgs args)
		{
			// if somebody has registered for pass on the event to him
			if (Changed != null)
			{
				Changed(this, args);
			}
		}

        #endregion

        #endregion

        #region standard overloads

        public override bool Equals(object obj)
        {
            bool isEqual = false;

            // Only the wrapped elements are compared. obj must be a DisplayElement; any other type
            // throws InvalidCastException.
            if (obj != null && _labelElement != null)
            {
                isEqual = _labelElement.Equals(((DisplayElement)obj)._labelElement);
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            return _labelElement.GetHashCode();
        }
        #endregion
    }
}
