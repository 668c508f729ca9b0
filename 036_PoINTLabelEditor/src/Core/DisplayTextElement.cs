namespace PoINT.LabelEditor.Core
{
    using System;
    using System.Drawing;

    using PoINT.LabelEditor.Renderer;

    /// <summary>
    /// This class is based on the LabelTextElement class for a label text element and
    /// DisplayElement for displaying a text label, i.e. implementing several interfaces
    /// for renderable, selectable and resizable elements.
    /// </summary>
    public class DisplayTextElement : DisplayElement, ILabelTextElement, IRenderable, ISelectable, IDragable, ISizable, IConvertible
    {
        /// <summary>
        /// Draws this element and raises VariableTextRequired when a variable text is needed.
        /// </summary>
        private IElementRenderer    _renderer;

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
        public DisplayTextElement(LabelTextElement labelTextElement, IElementRenderer renderer) : base(labelTextElement)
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

        /// <summary>
        /// Only RenderFlags.Default draws for printing; every other flag draws for the screen.
        /// </summary>
        void IRenderable.DrawElement(IGraphicContext graphicContext, RenderFlags renderFlags)
        {
            Draw(graphicContext, renderFlags == RenderFlags.Default);
        }

        #endregion

        private void Draw(IGraphicContext graphicContext, bool isPrinting)
        {
            _renderer.DrawElement(this, graphicContext, isPrinting);
        }

        #region IConvertable implementation

        /// <summary>
        /// These explicit implementations forward to the protected base methods. The base itself
        /// reaches them through a cast to IConvertible.
        /// </summary>
        Point IConvertible.GetPositionInPixels(float dpiX, float dpiY)
        {
            return GetPositionInPixels(dpiX, dpiY);
        }

        Size IConvertible.GetSizeInPixels(float dpiX, float dpiY)
        {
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

        /// <summary>
        /// Built from the stored position and size, unlike the circular element, which asks the
        /// renderer for its bounds.
        /// </summary>
        Rectangle IConvertible.GetClientRectangleInPixels(IGraphicContext graphicContext)
        {
            return GetClientRectangleInPixels(graphicContext);
        }

        #endregion

        #region IDragable implementation

        /// <summary>
        /// Changes only the working position; ApplyPosition writes it to the wrapped element.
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

        #region ISizable implementation

        /// <summary>
        /// Resizing is offered here but not for circular text, which does not implement ISizable.
        /// </summary>
        void ISizable.SetCurrentSize(Size size, float dpiX, float dpiY)
        {
            SetCurrentSize(size, dpiX, dpiY);
        }

        void ISizable.ApplySize()
        {
            ApplySize();
        }

        #endregion

        #region ILabelTextElement implementation

        /// <summary>
        /// Text color of the text label element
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
        /// Background color of the text label element
        /// </summary>
        public System.Drawing.Color BackgroundColor
        {
            get
            {
                return ((LabelTextElement)LabelElement).BackgroundColor;
            }
            set
            {
                ((LabelTextElement)LabelElement).BackgroundColor = value;
            }
        }

        /// <summary>
        /// Font of the text label element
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
        /// Alignment of the text label element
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
        /// If the text label element should adapt its size automaticaly to the text
        /// </summary>
        public bool AutomaticSizeAdaption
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
        /// The text of the text label element that should be displayed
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
        /// The type of the text label element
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
        public bool WrapText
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

        /// <summary>
        /// A plain text element is never reported as mirrored. The getter ignores the wrapped
        /// element's value, and the setter throws NotSupportedException.
        /// </summary>
        bool ILabelTextElement.Mirrored 
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Reports false whatever the wrapped element holds, and cannot be set.
        /// </summary>
        bool ILabelTextElement.Circular 
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        /// <summary>
        /// Text elements contain a rectangular region, so draing, selecting, and 
        /// resizing can be done by that, in contrary to circular text label elements that only
        /// have a circular region for drawing and selecting.
        /// </summary>
        public bool HasRectangularRegion
        {
            get
            {
                return true;
            }
        }
    }
}
