namespace PoINT.LabelEditor.Core
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Globalization;

    using PoINT.LabelEditor.Renderer;

    /// <summary>
    /// A label with its elements wrapped for rendering. The variable fields the renderers ask for
    /// are filled from the field values and the serial number of the command line.
    /// </summary>
    internal class LabelView
    {
        private ILabel              _label;
        private string[]            _fieldContents;
        private long                _serialNumber;
        private List<DisplayElement> _elements = new List<DisplayElement>();

        public LabelView(ILabel label, string[] fieldContents, long serialNumber)
        {
            _label = label;
            _fieldContents = fieldContents;
            _serialNumber = serialNumber;

            // From the bottom layer to the top one, the order they are drawn in.
            foreach (ILabelElement element in label.LabelElements)
            {
                LabelTextElement textElement = element as LabelTextElement;
                LabelPictureElement pictureElement = element as LabelPictureElement;

                if ((textElement != null) && textElement.Circular)
                {
                    DisplayCircularTextElement circularText = new DisplayCircularTextElement(textElement, new CircularTextRenderer());
                    circularText.VariableTextRequired += new VariableFieldEventHandler(Element_VariableTextRequired);
                    _elements.Add(circularText);
                }
                else if (textElement != null)
                {
                    DisplayTextElement text = new DisplayTextElement(textElement, new RectangularTextRenderer());
                    text.VariableTextRequired += new VariableFieldEventHandler(Element_VariableTextRequired);
                    _elements.Add(text);
                }
                else if (pictureElement != null)
                {
                    DisplayImageElement picture = new DisplayImageElement(pictureElement, new ImageRenderer());
                    picture.VariableTextRequired += new VariableFieldEventHandler(Element_VariableTextRequired);
                    _elements.Add(picture);
                }
            }
        }

        public ILabel Label
        {
            get
            {
                return _label;
            }
        }

        internal List<DisplayElement> Elements
        {
            get
            {
                return _elements;
            }
        }

        /// <summary>
        /// A field the command line leaves empty shows the element's own text. A variable picture
        /// is the image file its field value names.
        /// </summary>
        private void Element_VariableTextRequired(object sender, VariableFieldEventArgs args)
        {
            ILabelTextElement textElement = args.TextElement;

            if (textElement != null)
            {
                args.VariableText = textElement.Text;

                if ((textElement.Type == LabelTextType.VariableText) && (GetFieldContent(textElement.FieldNumber) != null))
                {
                    args.VariableText = GetFieldContent(textElement.FieldNumber);
                }
                else if ((textElement.Type == LabelTextType.SerialNumber) && (_serialNumber != long.MinValue))
                {
                    args.VariableText = _serialNumber.ToString().PadLeft((int)textElement.MinSerialNumberDigits, '0');
                }
                else if (textElement.Type == LabelTextType.DateTime)
                {
                    // The format string is a composite one, such as "{0:dd.MM.yyyy}".
                    CultureInfo culture = (textElement.FormatCulture != 0) ? CultureInfo.GetCultureInfo(textElement.FormatCulture) : CultureInfo.CurrentCulture;
                    args.VariableText = string.Format(culture, textElement.FormatString, DateTime.Now);
                }
            }
            else if (GetFieldContent(args.PictureElement.FieldNumber) != null)
            {
                args.VariableImage = Image.FromFile(GetFieldContent(args.PictureElement.FieldNumber));
            }
        }

        private string GetFieldContent(uint fieldNumber)
        {
            return (fieldNumber < _fieldContents.Length) ? _fieldContents[fieldNumber] : null;
        }

        /// <summary>
        /// Draws the disc and its elements in tenths of a millimetre around the centre given in
        /// tenths of a millimetre from the top left corner of the graphics.
        /// </summary>
        public void Draw(Graphics graphics, float centerX, float centerY, RenderFlags renderFlags)
        {
            // A world transform, not the page unit: Mono draws nothing with the page unit
            // millimetre on a bitmap, whose resolution it reports as 0.
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.ScaleTransform(graphics.DpiX / 254f, graphics.DpiY / 254f);
            graphics.TranslateTransform(centerX, centerY);

            GraphicContext graphicContext = new GraphicContext(graphics);
            float outer = _label.OuterDiameterInTenthOfMillimeter;
            float inner = _label.InnerDiameterInTenthOfMillimeter;

            using (GraphicsPath disc = new GraphicsPath())
            using (GraphicsPath hole = new GraphicsPath())
            {
                disc.AddEllipse(-outer / 2, -outer / 2, outer, outer);
                hole.AddEllipse(-inner / 2, -inner / 2, inner, inner);

                // The elements are drawn on the disc only, not into its hole.
                Region region = new Region(disc);
                region.Exclude(hole);
                graphicContext.Clip = region;
                graphicContext.FillPath(Common.IsTransparentColor(_label.BackgroundColor) ? Color.White : _label.BackgroundColor, disc);

                foreach (DisplayElement element in _elements)
                {
                    ((IRenderable)element).DrawElement(graphicContext, renderFlags);
                }
            }
        }

        /// <summary>
        /// Prints the label on one page, centred on it, on the given printer or the default one.
        /// </summary>
        public void Print(string printerName)
        {
            using (PrintDocument document = new PrintDocument())
            {
                document.DocumentName = _label.Description;
                if (!string.IsNullOrEmpty(printerName))
                {
                    document.PrinterSettings.PrinterName = printerName;
                }

                // Page bounds are in hundredths of an inch.
                document.PrintPage += delegate(object sender, PrintPageEventArgs e)
                {
                    Draw(e.Graphics, e.PageBounds.Width * 2.54f / 2, e.PageBounds.Height * 2.54f / 2, RenderFlags.Default);
                };
                document.Print();
            }
        }
    }
}
