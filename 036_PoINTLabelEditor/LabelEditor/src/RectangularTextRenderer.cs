namespace PoINT.LabelEditor.Renderer
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Draws a text element into its rectangle: the background colour, then the text as a path,
    /// aligned and wrapped as the element says. The sources hold no renderer for it.
    /// </summary>
    internal class RectangularTextRenderer : IElementRenderer
    {
        public event VariableFieldEventHandler VariableTextRequired;

        public void DrawElement(ILabelElement labelElement, IGraphicContext graphicContext, bool isPrinting)
        {
            ILabelTextElement textElement = labelElement as ILabelTextElement;

            if ((textElement != null) && (graphicContext != null))
            {
                // Y is negated to the device direction, as for pictures.
                RectangleF bounds = new RectangleF(labelElement.Position.X, -labelElement.Position.Y, labelElement.Size.Width, labelElement.Size.Height);
                string text = textElement.Text;

                if ((textElement.Type != LabelTextType.StaticText) && (VariableTextRequired != null))
                {
                    VariableFieldEventArgs eventArgs = new VariableFieldEventArgs(textElement, isPrinting);
                    VariableTextRequired(this, eventArgs);
                    text = eventArgs.VariableText;
                }

                using (GraphicsPath path = new GraphicsPath())
                using (Font font = Converter.GetFontFromLogFont(textElement.LogFont, null))
                using (StringFormat format = new StringFormat())
                {
                    if (!Common.IsTransparentColor(textElement.BackgroundColor))
                    {
                        path.AddRectangle(bounds);
                        graphicContext.FillPath(textElement.BackgroundColor, path);
                        path.Reset();
                    }

                    format.Alignment = Converter.MapHorizontalAlignment(textElement.Alignment);
                    format.LineAlignment = Converter.MapVerticalAlignment(textElement.Alignment);
                    if (!textElement.WrapText)
                    {
                        format.FormatFlags = StringFormatFlags.NoWrap;
                    }

                    // Points to tenths of a millimetre, as for circular text.
                    path.AddString(text ?? string.Empty, font.FontFamily, (int)font.Style, font.SizeInPoints * 254f / 72f, bounds, format);
                    graphicContext.FillPath(textElement.TextColor, path);
                }
            }
        }

        public Rectangle GetBounds(ILabelElement labelElement, IGraphicContext graphicContext)
        {
            return new Rectangle(labelElement.Position, labelElement.Size);
        }
    }
}
