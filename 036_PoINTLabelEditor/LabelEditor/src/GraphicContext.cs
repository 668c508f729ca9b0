/*
 * Adapts a Graphics to IGraphicContext for the renderers. Drawing, clipping and quality settings
 * pass straight to the wrapped graphics. Text measurement instead goes through one static 1×1
 * bitmap graphics, and its results come back in tenths of a millimetre. Layout rectangles handed
 * in are converted to pixels first, so callers work in a single unit throughout. Character-range
 * results are returned as fixed rectangles rather than live GDI+ regions.
 */
namespace PoINT.LabelEditor.Renderer
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;

    /// <summary>
    /// The renderers' surface on a <see cref="Graphics"/> whose world unit is a tenth of a
    /// millimetre. Text is measured on a bitmap and its pixels converted to tenths of a
    /// millimetre, because Mono measures at 96 dpi whatever the resolution and page unit of
    /// the graphics drawn on.
    /// </summary>
    internal class GraphicContext : IGraphicContext
    {
        /// <summary>
        /// Shared by every instance; its DpiX and DpiY drive every unit conversion in the measuring
        /// methods below.
        /// </summary>
        private static readonly Graphics _measuring = Graphics.FromImage(new Bitmap(1, 1));

        private Graphics _graphics;

        public GraphicContext(Graphics graphics)
        {
            _graphics = graphics;
        }

        public float DpiX
        {
            get { return _graphics.DpiX; }
        }

        public float DpiY
        {
            get { return _graphics.DpiY; }
        }

        public Region Clip
        {
            get { return _graphics.Clip; }
            set { _graphics.Clip = value; }
        }

        public SmoothingMode SmoothingMode
        {
            get { return _graphics.SmoothingMode; }
            set { _graphics.SmoothingMode = value; }
        }

        public CompositingQuality CompositingQuality
        {
            get { return _graphics.CompositingQuality; }
            set { _graphics.CompositingQuality = value; }
        }

        public TextRenderingHint TextRenderingHint
        {
            get { return _graphics.TextRenderingHint; }
            set { _graphics.TextRenderingHint = value; }
        }

        public SizeF MeasureString(string text, Font font)
        {
            SizeF size = _measuring.MeasureString(text, font);

            // Width and height are converted separately with their own axis resolution, so a
            // bitmap with unequal DpiX and DpiY still yields correct tenths of a millimetre.
            return new SizeF(Converter.ConvertToTenthOfMillimeters(size.Width, _measuring.DpiX),
                Converter.ConvertToTenthOfMillimeters(size.Height, _measuring.DpiY));
        }

        public IRegion[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, StringFormat stringFormat)
        {
            // The layout rectangle arrives in tenths of a millimetre, so it is turned into pixels
            // at the measuring resolution before GDI+ lays out the text. The results are converted
            // back with that same resolution, keeping the round trip consistent.
            RectangleF layoutInPixels = new RectangleF(
                Converter.ConvertToPixels(layoutRect.X, _measuring.DpiX), Converter.ConvertToPixels(layoutRect.Y, _measuring.DpiY),
                Converter.ConvertToPixels(layoutRect.Width, _measuring.DpiX), Converter.ConvertToPixels(layoutRect.Height, _measuring.DpiY));
            Region[] regions = _measuring.MeasureCharacterRanges(text, font, layoutInPixels, stringFormat);
            IRegion[] measured = new IRegion[regions.Length];

            for (int i = 0; i < regions.Length; i++)
            {
                // Bounds are taken against the measuring graphics, which nothing here transforms,
                // so they are plain pixels.
                RectangleF bounds = regions[i].GetBounds(_measuring);
                measured[i] = new MeasuredRegion(new RectangleF(
                    Converter.ConvertToTenthOfMillimeters(bounds.X, _measuring.DpiX), Converter.ConvertToTenthOfMillimeters(bounds.Y, _measuring.DpiY),
                    Converter.ConvertToTenthOfMillimeters(bounds.Width, _measuring.DpiX), Converter.ConvertToTenthOfMillimeters(bounds.Height, _measuring.DpiY)));
                // Each GDI+ region is disposed as soon as its bounds are copied, since
                // MeasuredRegion keeps only the rectangle.
                regions[i].Dispose();
            }

            return measured;
        }

        public void FillPath(Color color, GraphicsPath path)
        {
            // A brush is created and disposed for each fill, so no colour state carries over
            // between calls.
            using (SolidBrush brush = new SolidBrush(color))
            {
                _graphics.FillPath(brush, path);
            }
        }

        public void DrawImage(Image image, float x, float y, float width, float height)
        {
            _graphics.DrawImage(image, x, y, width, height);
        }

        /// <summary>
        /// A measured region, its bounds in tenths of a millimetre.
        /// </summary>
        private class MeasuredRegion : IRegion
        {
            private RectangleF _bounds;

            public MeasuredRegion(RectangleF bounds)
            {
                _bounds = bounds;
            }

            /// <summary>
            /// The context argument is ignored; the bounds were already fixed in tenths of a
            /// millimetre when measured.
            /// </summary>
            public RectangleF GetBounds(IGraphicContext graphicContext)
            {
                return _bounds;
            }
        }
    }
}
