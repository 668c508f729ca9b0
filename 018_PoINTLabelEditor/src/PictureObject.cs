using System;
using System.Drawing;
using System.IO;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// A picture as stored in a label: the picture file's bytes, and a preview image decoded
	/// from them when it is first asked for.
	/// </summary>
	[Serializable]
	public class PictureObject : IPictureObject
	{
		#region I. Attributes

		private byte[] pictureData;

		[NonSerialized]
		private Image preview;

		#endregion I. Attributes

		#region II. Properties

		/// <summary>
		/// Gets the picture data.
		/// </summary>
		public byte[] PictureData
		{
			get { return pictureData; }
			internal set { pictureData = value; }
		}

		/// <summary>
		/// Gets the preview, or null when the data is no picture.
		/// </summary>
		public Image Preview
		{
			get
			{
				if ((preview == null) && (pictureData != null))
				{
					try
					{
						using (MemoryStream stream = new MemoryStream(pictureData, false))
						{
							using (Bitmap original = new Bitmap(stream))
							{
								// A copy, because a bitmap read from a stream needs that stream
								// as long as it lives.
								Bitmap copy = new Bitmap(original.Width, original.Height);
								CopyBitmapViaGraphicContext(original, copy);
								preview = copy;
							}
						}
					}
					catch (ArgumentException)
					{
						// the data can't be decoded: there is no preview
					}
				}
				// A copy the caller owns: the renderer disposes the image it has drawn.
				return (preview != null) ? new Bitmap(preview) : null;
			}
		}

		#endregion II. Properties

		#region III. Methods

		/// <summary>
		/// Draws the source bitmap into the target bitmap, fitted to the target's size and with
		/// the source's resolution.
		/// </summary>
		/// <param name="source">The bitmap to copy.</param>
		/// <param name="target">The bitmap to draw into.</param>
		public static void CopyBitmapViaGraphicContext(Bitmap source, Bitmap target)
		{
			target.SetResolution(source.HorizontalResolution, source.VerticalResolution);
			using (Graphics graphics = Graphics.FromImage(target))
			{
				graphics.DrawImage(source, 0, 0, target.Width, target.Height);
			}
		}

		/// <summary>
		/// Disposes the preview; it is decoded again when asked for.
		/// </summary>
		public void Dispose()
		{
			if (preview != null)
			{
				preview.Dispose();
				preview = null;
			}
		}

		#endregion III. Methods
	}
}
