namespace PoINT.LabelEditor.Core
{
    using System;
    using System.Drawing;

    using PoINT.LabelEditor.Renderer;

    /// <summary>
    /// This class is based on the LabelTextElement class for the circular text label element and
    /// DisplayElement for displaying a text label, i.e. implementing several interfaces
    /// for renderable, selectable and resizable elements.
    /// </summary>
    public class DisplayCircularTextElement : DisplayElement, ILabelTextElement, IRenderable, ISelectable, IDragable, IConvertible
    {
        /// <summary>
        /// Draws this element, supplies its bounds and raises VariableTextRequired.
        /// </summary>
        IElementRenderer    _renderer;

        #region Label element events

        /// <summary>
        /// A new variable string is requested when a variable string label element should be rendered. This
        /// is necessary that the own items class can provide a string during runtime while
        /// rendering. This is necessary because
        /// there are a lot of different string types, like actual datetime or a serial number
        /// that must be made runtime because they are changed externaly or internally every time.
        /// </summary>
		public event VariableFieldEventHandler VariableTextRequired;

        #endregion

        /// <summary>
        /// The base keeps exactly the LabelTextElement passed here, so the casts to
        /// LabelTextElement in the properties below always succeed.
        /// </summary>
        public DisplayCircularTextElement(LabelTextElement labelTextElement, IElementRenderer renderer) : base(labelTextElement)
        {
            _renderer = renderer;
            // The renderer holds a reference to this element through the handler.
            _renderer.VariableTextRequired += new VariableFieldEventHandler(Renderer_VariableTextRequired);
        }

        /// <summary>
        /// The renderer's own arguments are passed on, so text set by a handler ends up in them.
        /// With no subscriber, nothing is set.
        /// </summary>
        private void Renderer_VariableTextRequired(object sender, VariableFieldEventArgs args)
        {
            if (VariableTextRequired != null)
            {
                VariableTextRequired(this, args);
            }
        }

        #region IRenderable implementation

        void IRenderable.DrawElement(IGraphicContext graphicContext, RenderFlags renderFlags)
        {
            // Only RenderFlags.Default draws for printing; every other flag draws for the screen.
            Draw(graphicContext, renderFlags == RenderFlags.Default);
        }

        #endregion

        private void Draw(IGraphicContext graphicContext, bool isPrinting)
        {
            _renderer.DrawElement(this, graphicContext, isPrinting);
        }

        #region IDragable implementation

        /// <summary>
        /// Only moving is implemented here. The class does not implement ISizable, so size changes
        /// go through the Size property.
        /// </summary>
        void IDragable.SetCurrentPosition(Point position, float dpiX, float dpiY)
        {
            SetCurrentPosition(position, dpiX, dpiY);
        }

        void IDragable.ApplyPosition()
        {
            ApplyPosition();
        }
        #endregion
        #region IConvertable implementation

        Point IConvertible.GetPositionInPixels(float dpiX, float dpiY)
        {
            return GetPositionInPixels(dpiX, dpiY);
        }

        Size IConvertible.GetSizeInPixels(float dpiX, float dpiY)
        {
            // The size still converts to pixels, although the client rectangle below does not use
            // it.
            return base.GetSizeInPixels(dpiX, dpiY);
        }

        void IConvertible.SetPositionInPixels(Point positionInPixels, float dpiX, float dpiY)
        {
            SetPositionInPixels(positionInPixels, dpiX, dpiY);
        }

        void IConvertible.SetSizeInPixels(Size sizeInPixels, float dpiX, float dpiY)
        {
            SetSizeInPixels(sizeInPixels, dpiX, dpiY);
        }

        Rectangle IConvertible.GetClientRectangleInPixels(IGraphicContext graphicContext)
        {
            // The bounds come from the renderer rather than the stored position and size. They are
            // not shifted up by the height as the base rectangle is.
            Rectangle   tmpRectangle    = _renderer.GetBounds(this, graphicContext);
            // Each component is converted on its own: X and Width with DpiX, Y and Height with
            // DpiY.
            return new Rectangle(Converter.ConvertToPixels(tmpRectangle.X, graphicContext.DpiX),
                                Converter.ConvertToPixels(tmpRectangle.Y, graphicContext.DpiY),
                                Converter.ConvertToPixels(tmpRectangle.Width, graphicContext.DpiX),
                                Converter.ConvertToPixels(tmpRectangle.Height, graphicContext.DpiY));
        }
        #endregion

        #region ILabelTextElement implementation

        /// <summary>
        /// Text color of the circular text label element
        /// </summary>
        public System.Drawing.Color TextColor
        {
            get
            {
                return ((LabelTextElement)LabelElement).TextColor;
            }
            set
            {
                ((LabelTextElement)LabelElement).TextColor = value;
            }
        }

        /// <summary>
        /// Background color of the circular text label element
        /// </summary>
        System.Drawing.Color ILabelTextElement.BackgroundColor
        {
            get
            {
                // BackgroundColor, AutomaticSizeAdaption and WrapText are explicit
                // implementations. They are kept off the class's public members but still read and
                // write the wrapped element.
                return ((LabelTextElement)LabelElement).BackgroundColor;
            }
            set
            {
                ((LabelTextElement)LabelElement).BackgroundColor = value;
            }
        }

        /// <summary>
        /// Font of the circular text label element
        /// </summary>
        public LOGFONT LogFont
        {
            get
            {
                return ((LabelTextElement)LabelElement).LogFont;
            }
            set
            {
                ((LabelTextElement)LabelElement).LogFont = value;
            }
        }

        /// <summary>
        /// Alignment of the circular text label element
        /// </summary>
        public System.Drawing.ContentAlignment Alignment
        {
            get
            {
                return ((LabelTextElement)LabelElement).Alignment;
            }
            set
            {
                ((LabelTextElement)LabelElement).Alignment = value;
            }
        }

        /// <summary>
        /// Automatic size adaption of the contained text label element
        /// </summary>
        bool ILabelTextElement.AutomaticSizeAdaption 
        {
            get
            {
                return ((LabelTextElement)LabelElement).AutomaticSizeAdaption;
            }
            set
            {
                ((LabelTextElement)LabelElement).AutomaticSizeAdaption = value;
            }
        }

        /// <summary>
        /// The text of the circular text label element that should be displayed
        /// </summary>
        public string Text
        {
            get
            {
                return ((LabelTextElement)LabelElement).Text;
            }
            set
            {
                ((LabelTextElement)LabelElement).Text = value;
            }
        }

        /// <summary>
        /// The type of the circular text label element
        /// </summary>
        public LabelTextType Type
        {
            get
            {
                return ((LabelTextElement)LabelElement).Type;
            }
            set
            {
                ((LabelTextElement)LabelElement).Type = value;
            }
        }

        /// <summary>
        /// The format string for structured text elements
        /// </summary>
        public string FormatString 
        {
            get
            {
                return ((LabelTextElement)LabelElement).FormatString;
            }
            set
            {
                ((LabelTextElement)LabelElement).FormatString = value;
            }
        }

        /// <summary>
        /// The culture enumerator for the format string used to calculate the text value
        /// </summary>
        public int FormatCulture
        {
            get
            {
                return ((LabelTextElement)LabelElement).FormatCulture;
            }
            set
            {
                ((LabelTextElement)LabelElement).FormatCulture = value;
            }
        }

        /// <summary>
        /// If the text should not fit into the text labels rectangle the text 
        /// is wrapped downwards if this property is set.
        /// </summary>
        bool ILabelTextElement.WrapText
        {
            get
            {
                return ((LabelTextElement)LabelElement).WrapText;
            }
            set
            {
                ((LabelTextElement)LabelElement).WrapText = value;
            }
        }

        /// <summary>
        /// Mirrored property for a circular text element
        /// </summary>
        public bool Mirrored 
        {
            get
            {
                // Unlike the plain text element, mirroring is stored in and read from the wrapped
                // element.
                return ((LabelTextElement)LabelElement).Mirrored;
            }
            set
            {
                ((LabelTextElement)LabelElement).Mirrored = value;
            }
        }

        /// <summary>
        /// Circular property for a circular text element
        /// </summary>
        bool ILabelTextElement.Circular 
        {
            get
            {
                // Reads the wrapped element's flag, while the plain text element always reports
                // false. Setting it throws NotSupportedException.
                return ((LabelTextElement)LabelElement).Circular;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Field number if this text element contains a variable text field
        /// </summary>
        public uint FieldNumber 
        {
            get
            {
                return ((LabelTextElement)LabelElement).FieldNumber;
            }
            set
            {
                ((LabelTextElement)LabelElement).FieldNumber = value;
            }
        }

        /// <summary>
        /// If a variable text field contains serial numbers these properties indicates the
        /// desired minimum digit count of the serial number
        /// </summary>
        public uint MinSerialNumberDigits
        {
            get
            {
                return ((LabelTextElement)LabelElement).MinSerialNumberDigits;
            }
            set
            {
                ((LabelTextElement)LabelElement).MinSerialNumberDigits = value;
            }
        }

        #endregion

        /// <summary>
        /// Circular text elements contain a circular region, so draing, selecting, and 
        /// resizing can be done only by that, in contrary to rectangular text label elements
        /// that have a rectangle region.
        /// </summary>
        public bool HasRectangularRegion
        {
            get
            {
                // Always false here, where text elements always report true.
                return false;
            }
        }
    }
}
