using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// The ImageRenderer class is the base class for different kind of Image renderers.
	/// </summary>
	internal class ImageRenderer : IElementRenderer
	{
		#region events

		/// <summary>
		/// Will be raised when the <see cref="ImageRenderer"/> needs more information.
		/// </summary>
		public event VariableFieldEventHandler VariableTextRequired;

		#endregion

		#region methods

		/// <summary>
		/// This method draws a picture from an image element.
		/// </summary>
		/// <param name="labelElement">An instance of <see cref="ILabelElement"/>.</param>
		/// <param name="graphicContext">An instance of <see cref="IGraphicContext"/>.</param>
		/// <param name="isPrinting">A value that indicates if the image form the image element should be printed.</param>
		public void DrawElement(ILabelElement labelElement, IGraphicContext graphicContext, bool isPrinting)
		{
			// Position and size are in tenths of a millimetre. Static pictures come from stored
			// data; variable ones come through VariableTextRequired.
			if (labelElement != null)
			{
				ILabelPictureElement pictureElement = labelElement as ILabelPictureElement;
				if ((pictureElement != null) && (graphicContext != null))
				{
					Point elementPosition = labelElement.Position;

					// Y is negated to the device direction, as for text.
					PointF picturePositionInTenthOfMillimeters = new PointF(elementPosition.X,
																 (float)-labelElement.Position.Y);

					// get the labelElement size in 1/10 mm and convert it to points
					Size elementSize = labelElement.Size;
					SizeF pictureSizeInTenthOfMillimeters = new SizeF(elementSize.Width, labelElement.Size.Height);

					// convert the picture to a bitmap
					if (pictureElement.Type == LabelPictureType.Embedded)
					{
						MemoryStream s = new MemoryStream(pictureElement.Picture.PictureData, false);

						try
						{
							Image image = null;
							try
							{
								// On screen the element's Preview is drawn. Only printing decodes
								// the full picture data.
								if (!isPrinting)
								{
									image = pictureElement.Picture.Preview;
								}
								else
								{
									using (Bitmap originalImage = new Bitmap(s, false))
									{
										using (Bitmap newImage = CreateBitmap(originalImage))
										{
											PictureObject.CopyBitmapViaGraphicContext(originalImage, newImage);

											// GDI+ needs the source stream of a stream-loaded
											// Bitmap for that bitmap's lifetime. This copy is
											// independent, so the decoded bitmap and the stream
											// can be disposed.
											image = new Bitmap(newImage);
										}
									}
								}

								RenderBitmap(graphicContext, pictureElement.SizeMode, picturePositionInTenthOfMillimeters, pictureSizeInTenthOfMillimeters, image);
							}
							finally
							{
								if (image != null)
								{
									image.Dispose();
								}
							}
						}
						finally
						{
							if (s != null)
							{
								s.Dispose();
							}
						}
					}
					else
					{
						Image image = GetImageFromImageElement(pictureElement, isPrinting);
						try
						{
							if (image != null)
							{
								RenderBitmap(graphicContext, pictureElement.SizeMode, picturePositionInTenthOfMillimeters, pictureSizeInTenthOfMillimeters, image);
							}
						}
						finally
						{
							if (image != null)
							{
								image.Dispose();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Indexed formats cannot be drawn into with GDI+ Graphics. They, and values not named in
		/// PixelFormat, fall back to the default 32bpp ARGB.
		/// </summary>
		private Bitmap CreateBitmap(Bitmap original)
		{
			if (IsKnownPixelFormat(original.PixelFormat) && !IsIndexedPixelFormat(original.PixelFormat))
			{
				return new Bitmap(original.Width, original.Height, original.PixelFormat);
			}
			else
			{
				// if pixel format is unknown or indexed, use default
				return new Bitmap(original.Width, original.Height);
			}
		}

		/// <summary>
		/// Determines whether [is known pixel format] [the specified pixel format].
		/// </summary>
		/// <param name="pixelFormat">The pixel format.</param>
		/// <returns>
		/// 	<c>true</c> if [is known pixel format] [the specified pixel format]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsKnownPixelFormat(PixelFormat pixelFormat)
		{
			bool returnValue = false;
			// A format counts as known only if it equals a named PixelFormat member exactly.
			foreach (PixelFormat knownPixelFormat in Enum.GetValues(typeof(PixelFormat)))
			{
				if (knownPixelFormat == pixelFormat)
				{
					returnValue = true;
					break;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Determines whether [is indexed pixel format] [the specified pixel format].
		/// </summary>
		/// <param name="pixelFormat">The pixel format.</param>
		/// <returns>
		/// 	<c>true</c> if [is indexed pixel format] [the specified pixel format]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsIndexedPixelFormat(PixelFormat pixelFormat)
		{
			bool returnValue = false;

			switch (pixelFormat)
			{
				case PixelFormat.Indexed:
				case PixelFormat.Format1bppIndexed:
				case PixelFormat.Format4bppIndexed:
				case PixelFormat.Format8bppIndexed:
					returnValue = true;
					break;
			}

			return returnValue;
		}

		#endregion

		#region local helper functions

		/// <summary>
		/// Returns null for static elements or when there is no subscriber. The caller then draws
		/// nothing.
		/// </summary>
		private Image GetImageFromImageElement(ILabelPictureElement pictureElement, bool isPrinting)
		{
			Image returnValue = null;

			if ((pictureElement != null) && (pictureElement.Type == LabelPictureType.Variable) && (VariableTextRequired != null))
			{
				VariableFieldEventArgs eventArgs = new VariableFieldEventArgs(pictureElement, isPrinting);
				VariableTextRequired(this, eventArgs);
				returnValue = eventArgs.VariableImage;
			}

			return returnValue;
		}

		/// <summary>
		/// Size modes other than the three handled here draw nothing.
		/// </summary>
		private static void RenderBitmap(IGraphicContext graphicContext, LabelPictureSizeMode mode, PointF picturePositionInTenthOfMillimeters, SizeF pictureSizeInTenthOfMillimeters, Image image)
		{
			if (mode == LabelPictureSizeMode.StretchImage)
			{
				// Fills the whole box and ignores the aspect ratio.
				graphicContext.DrawImage(image,
					picturePositionInTenthOfMillimeters.X,
					picturePositionInTenthOfMillimeters.Y,
					pictureSizeInTenthOfMillimeters.Width,
					pictureSizeInTenthOfMillimeters.Height);
			}
			else if (mode == LabelPictureSizeMode.Zoom)
			{
				// scale the image
				GetZoomedImageRectangle(ref picturePositionInTenthOfMillimeters, ref pictureSizeInTenthOfMillimeters, image);

				// draw a scaled image
				graphicContext.DrawImage(image,
					picturePositionInTenthOfMillimeters.X,
					picturePositionInTenthOfMillimeters.Y,
					pictureSizeInTenthOfMillimeters.Width,
					pictureSizeInTenthOfMillimeters.Height);
			}
			else if (mode == LabelPictureSizeMode.CenterImage)
			{
				// image width, height in tenth of millimeters
				SizeF imageSize = new SizeF(Converter.ConvertToTenthOfMillimeters(image.Width, image.HorizontalResolution),
											Converter.ConvertToTenthOfMillimeters(image.Height, image.VerticalResolution));

				// save old clip region and set a new one
				Region oldClipRegion = graphicContext.Clip;
				Region newClipRegion = new Region(new RectangleF(picturePositionInTenthOfMillimeters, pictureSizeInTenthOfMillimeters));
				// Intersecting with the old clip keeps drawing inside both the element box and any
				// clip already set.
				newClipRegion.Intersect(oldClipRegion);

				// calculate the new image position
				picturePositionInTenthOfMillimeters.X = picturePositionInTenthOfMillimeters.X + (pictureSizeInTenthOfMillimeters.Width - imageSize.Width) / 2;
				picturePositionInTenthOfMillimeters.Y = picturePositionInTenthOfMillimeters.Y + (pictureSizeInTenthOfMillimeters.Height - imageSize.Height) / 2;
				pictureSizeInTenthOfMillimeters.Width = image.Width;
				pictureSizeInTenthOfMillimeters.Height = image.Height;

				// draw the bitmap in original size
				graphicContext.Clip = newClipRegion;

				graphicContext.DrawImage(image,
					picturePositionInTenthOfMillimeters.X,
					picturePositionInTenthOfMillimeters.Y,
					imageSize.Width,
					imageSize.Height);

				// restore the clip region
				graphicContext.Clip = oldClipRegion;
			}
		}

		#endregion


		#region IElementRenderer Members

		/// <summary>
		/// Always an empty rectangle.
		/// </summary>
		Rectangle IElementRenderer.GetBounds(ILabelElement labelElement, IGraphicContext graphicContext)
		{
			return new Rectangle();
		}

		#endregion

		/// <summary>
		/// Fits the image inside the box keeping its aspect ratio, then centres it. Box 400x200 and
		/// image 300x100: the width would be 600, so it becomes 400 by about 133.3, and Y shifts by
		/// about 33.3.
		/// </summary>
		internal static void GetZoomedImageRectangle(ref PointF picturePositionInTenthOfMillimeters, ref SizeF pictureSizeInTenthOfMillimeters, Image image)
		{
			if (image != null)
			{
				// back up old boundings for later use ...

				SizeF oldPictureSizeInTenthOfMillimeters = pictureSizeInTenthOfMillimeters;

				// The longer side of the box is tried first. If the result overflows the other
				// side, that side becomes the limit instead.
				if (pictureSizeInTenthOfMillimeters.Width > pictureSizeInTenthOfMillimeters.Height)
				{
					// calculate the new width

					float widthMultiplier = (float)image.Width / (float)image.Height;
					pictureSizeInTenthOfMillimeters.Width = pictureSizeInTenthOfMillimeters.Height * widthMultiplier;

					if (pictureSizeInTenthOfMillimeters.Width > oldPictureSizeInTenthOfMillimeters.Width)
					{
						// to prevent drawing outside the given picture rectangle we take 
						// the width boundings

						widthMultiplier = (float)image.Height / (float)image.Width;

						pictureSizeInTenthOfMillimeters.Width = oldPictureSizeInTenthOfMillimeters.Width;
						pictureSizeInTenthOfMillimeters.Height = pictureSizeInTenthOfMillimeters.Width * widthMultiplier;
					}
				}
				else
				{
					// calculate the new height

					float heightMultiplier = (float)image.Height / (float)image.Width;
					pictureSizeInTenthOfMillimeters.Height = pictureSizeInTenthOfMillimeters.Width * heightMultiplier;

					if (pictureSizeInTenthOfMillimeters.Height > oldPictureSizeInTenthOfMillimeters.Height)
					{
						// to prevent drawing outside the given picture rectangle we take 
						// the height boundings

						heightMultiplier = (float)image.Width / (float)image.Height;

						pictureSizeInTenthOfMillimeters.Height = oldPictureSizeInTenthOfMillimeters.Height;
						pictureSizeInTenthOfMillimeters.Width = pictureSizeInTenthOfMillimeters.Height * heightMultiplier;
					}
				}

				picturePositionInTenthOfMillimeters.X = picturePositionInTenthOfMillimeters.X + (oldPictureSizeInTenthOfMillimeters.Width - pictureSizeInTenthOfMillimeters.Width) / 2;

				picturePositionInTenthOfMillimeters.Y = picturePositionInTenthOfMillimeters.Y + (oldPictureSizeInTenthOfMillimeters.Height - pictureSizeInTenthOfMillimeters.Height) / 2;
			}
		}
	}
}
