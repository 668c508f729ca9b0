using System;
using System.Drawing;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// Event handler for VariableTextRequiered event.
	/// </summary>
	public delegate void VariableFieldEventHandler(object sender, VariableFieldEventArgs eventArgs);

	/// <summary>
	/// Represents a variable field event.
	/// </summary>
	public class VariableFieldEventArgs : EventArgs
	{
		/// <summary>
		/// A request carries either a text element or a picture element, never both, so a handler
		/// can tell the kind of request by which is non-null.
		/// </summary>
		private string _text;
		private Image _image;
		private bool _isPrinting;
		private ILabelTextElement _textElement;
		private ILabelPictureElement _pictureElement;

		/// <summary>
		/// Used for text requests; PictureElement stays null.
		/// </summary>
		internal VariableFieldEventArgs(ILabelTextElement textElement, bool isPrinting)
		{
			_textElement = textElement;
			_isPrinting = isPrinting;
		}

		/// <summary>
		/// Used for picture requests; TextElement stays null.
		/// </summary>
		internal VariableFieldEventArgs(ILabelPictureElement pictureElement, bool isPrinting)
		{
			_pictureElement = pictureElement;
			_isPrinting = isPrinting;
		}

		/// <summary>
		/// Gets or sets the variable text for the variable text element.
		/// </summary>
		/// <value>The variable text.</value>
		public string VariableText
        {
			get
            {
				// Null until a handler sets it. The text renderer reads it back after the event
				// returns.
				return _text;
			}
			set
            {
				_text = value;
			}
		}

		/// <summary>
		/// Gets or sets the variable image for a variablle image element.
		/// </summary>
		/// <value>The variable image.</value>
		public Image VariableImage
        {
			get
            {
				// ImageRenderer disposes the image it reads from here after drawing, so ownership
				// passes to the renderer.
				return _image;
			}
			set
            {
				_image = value;
			}
		}

		/// <summary>
		/// Gets a reference to the affected <see cref="ILabelTextElement"/>.
		/// </summary>
		/// <value>The reference to the affected label text element.</value>
		public ILabelTextElement TextElement
        {
			get
            {
				return _textElement;
			}
		}

		/// <summary>
		/// Gets a reference to the affected <see cref="ILabelPictureElement"/>.
		/// </summary>
		/// <value>The reference to the affected label picture element.</value>
		public ILabelPictureElement PictureElement
        {
			get
            {
				return _pictureElement;
			}
		}

		/// <summary>
		/// Gets a flag determining if we're printing a label or not.
		/// </summary>
		/// <value>The flag determining if its printing.</value>
		public bool Printing
        {
			get
            {
				// Lets a handler supply different content for printing and for on-screen display.
				return _isPrinting;
			}
		}
	}
}
