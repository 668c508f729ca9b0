using System.Drawing;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// This class represents a pen.
	/// </summary>
	public class Pen
	{
		/// <summary>
		/// An immutable colour and width pair. Inside this namespace the name Pen resolves to this
		/// class rather than System.Drawing.Pen.
		/// </summary>
		private Color _color;
		private float _width;

		/// <summary>
		/// Creates a new instances of <see cref="Pen"/>.
		/// </summary>
		/// <param name="color">The color of the pen.</param>
		/// <param name="width">The width of the pen.</param>
		public Pen(Color color, float width)
		{
			_color = color;
			_width = width;
		}

		/// <summary>
		/// Gets the color of the pen.
		/// </summary>
		/// <value>The color of the pen.</value>
		public Color Color
		{
			get { return _color; }
		}

		/// <summary>
		/// Gets the width of the pen.
		/// </summary>
		/// <value>The width of the pen.</value>
		public float Width
		{
			get { return _width; }
		}
	}
}
