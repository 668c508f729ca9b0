using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// The surface the renderers draw on (screen or printer), in tenth of millimeters with the
	/// label's center as origin.
	/// </summary>
	public interface IGraphicContext
	{
		/// <summary>
		/// Gets the horizontal resolution.
		/// </summary>
		float DpiX { get; }

		/// <summary>
		/// Gets the vertical resolution.
		/// </summary>
		float DpiY { get; }

		/// <summary>
		/// Gets or sets the clip region.
		/// </summary>
		Region Clip { get; set; }

		/// <summary>
		/// Gets or sets the smoothing mode.
		/// </summary>
		SmoothingMode SmoothingMode { get; set; }

		/// <summary>
		/// Gets or sets the compositing quality.
		/// </summary>
		CompositingQuality CompositingQuality { get; set; }

		/// <summary>
		/// Gets or sets the text rendering hint.
		/// </summary>
		TextRenderingHint TextRenderingHint { get; set; }

		/// <summary>
		/// Measures the string drawn with the font.
		/// </summary>
		SizeF MeasureString(string text, Font font);

		/// <summary>
		/// Gets the regions of the character ranges set in the format.
		/// </summary>
		IRegion[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, StringFormat stringFormat);

		/// <summary>
		/// Fills the path with the color.
		/// </summary>
		void FillPath(Color color, GraphicsPath path);

		/// <summary>
		/// Draws the image into the rectangle.
		/// </summary>
		void DrawImage(Image image, float x, float y, float width, float height);
	}
}
