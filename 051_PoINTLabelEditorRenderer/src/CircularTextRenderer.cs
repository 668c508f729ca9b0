using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// Draws a text element one character at a time along a circle around the origin. The element
	/// position gives the radius, and its direction gives the start angle. GetBounds repeats the
	/// same layout to collect glyph points.
	/// </summary>
	class CircularTextRenderer : IElementRenderer
	{
		/// <summary>
		/// Raised for non-static text. With no subscriber, variable text becomes an empty string.
		/// </summary>
		public event VariableFieldEventHandler VariableTextRequired;

		#region IElementRenderer Members

		/// <summary>
		/// Draws the element.
		/// </summary>
		/// <param name="labelElement">The label element.</param>
		/// <param name="graphicContext">The graphic context.</param>
		/// <param name="isPrinting">Returns true if the label element is printed, otherwise returns false.</param>
		void IElementRenderer.DrawElement(ILabelElement labelElement, IGraphicContext graphicContext, bool isPrinting)
		{
			if (labelElement != null)
			{
				ILabelTextElement textElement = labelElement as ILabelTextElement;
				if ((textElement != null) && (graphicContext != null))
				{
					GraphicsPath textPath = null;
					Font font = null;

					// transform point to our (0,0) axis
					Point elementPosition = labelElement.Position;
					// Negating Y leaves the radius unchanged, because the radius only depends on
					// the distance from the origin.
					Point centerPoint = new Point (elementPosition.X, -labelElement.Position.Y);

					float textRadius = (float)Common.GetRadiusFromPoint(centerPoint);
					// Compass-style angle: clockwise from the positive Y axis, in whole degrees. A
					// position of (100, 0) gives 90.
					float textAngle = (float)Common.GetAngleFromPoint(labelElement.Position);

					// This writes 24 back into the element's LOGFONT. At the fixed 96 dpi used by
					// GetFontFromLogFont, 24 becomes an 18 pt font.
					if (textElement.LogFont.lfHeight == -1)
					{
						textElement.LogFont.lfHeight = 24;
					}

					font = Converter.GetFontFromLogFont(textElement.LogFont, null);

					try
					{
						// we now begin with the text drawing
						float currentTextLength = 0;
						float textLength = 0;

						// each character is drawn separately, because each is 
						// located somewhere on the arc.
						string text = GetTextFromTextElement(textElement, isPrinting) ?? string.Empty;

						// Alignment
						double textAlignmentAngle = GetAlignmentAngle(graphicContext, text, textElement.Alignment, font, textRadius);

						string textToRender = null;

						// if we have a mirrrored text string, we have to
						// render from last char to first char.
						if (textElement.Mirrored)
						{
							StringBuilder reverseText = new StringBuilder();
							for (int i = (text.Length - 1); i >= 0; --i)
							{
								reverseText.Append(text[i]);
							}

							textToRender = reverseText.ToString();
						}
						else
						{
							textToRender = text;
						}

						// draw the string
						for (int i = 0; i < textToRender.Length; ++i)
						{
							// Width of character i alone, measured as the first character of the
							// substring that starts at i.
							textLength = CalculateStringRegion(graphicContext, textToRender, font, i);

							// calculate the characters center - this is our new text position, because
							// we always have to correct a character to it's center!
							currentTextLength += textLength / 2;

							// get the angle for the new text position
							double charCenterAngle = Converter.GetAngleByLengthOfArc(currentTextLength, textRadius);

							// we don't draw the text outside the 360 degrees
							if (charCenterAngle < 360)
							{
								// add rotation
								charCenterAngle = charCenterAngle + textAngle;

								// and alignment
								charCenterAngle = charCenterAngle - textAlignmentAngle;

								// calc translated point, including rotation angle
								PointF point = Converter.GetPointOnArc(90 - charCenterAngle, textRadius);

								// Back to Y-down device coordinates, so compass 0 lands above the
								// origin.
								point.Y = -point.Y;

								// The glyph is turned by the same clockwise angle it sits at, so
								// at 0 degrees it stands upright on top of the circle.
								textPath = GetPathForRotatedText(graphicContext, font, textToRender[i], charCenterAngle, point, textElement.Mirrored);

								if (textPath != null)
								{
									// One path per character, disposed right after filling.
									graphicContext.FillPath(textElement.TextColor, textPath);
									textPath.Dispose();
									textPath = null;
								}

								// and move the position to the end of the just drawn character
								currentTextLength += textLength / 2;
							}
						}
					}
					finally
					{
						// The font comes from a non-null LOGFONT, so it is always a new instance
						// owned and disposed here.
						if (font != null)
						{
							font.Dispose();
							font = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the bounds of the label element.
		/// </summary>
		/// <param name="labelElement">The label element.</param>
		/// <param name="graphicContext">The graphic context.</param>
		/// <returns>The bounds of the element.</returns>
		public Rectangle GetBounds(ILabelElement labelElement, IGraphicContext graphicContext)
		{
			// Sentinels, so that the first path point sets both corners.
			Point topLeft = new Point(int.MaxValue, int.MaxValue);
			Point bottomRight = new Point(int.MinValue, int.MinValue);

			if (labelElement != null)
			{
				ILabelTextElement textElement = labelElement as ILabelTextElement;
				if ((textElement != null) && (graphicContext != null))
				{
					GraphicsPath textPath = null;
					Font font = null;

					// transform point to our (0,0) axis
					Point elementPosition = labelElement.Position;
					Point centerPoint = new Point(elementPosition.X, -labelElement.Position.Y);

					float textRadius = (float)Common.GetRadiusFromPoint(centerPoint);
					float textAngle = (float)Common.GetAngleFromPoint(labelElement.Position);

					if (textElement.LogFont.lfHeight == -1)
					{
						textElement.LogFont.lfHeight = 24;
					}

					font = Converter.GetFontFromLogFont(textElement.LogFont, null);

					try
					{
						// we now begin with the text drawing
						float currentTextLength = 0;
						float textLength = 0;

						// each character is drawn separately, because each is 
						// located somewhere on the arc.
						string text = GetTextFromTextElement(textElement, false);

						// Empty text still gets a fixed 100 by 40 box centred on the position, so
						// the element keeps a non-zero area.
						if (string.IsNullOrEmpty(text))
						{
							// empty text - create an empty bounding box
							topLeft.X = centerPoint.X - 50;
							topLeft.Y = centerPoint.Y - 20;

							bottomRight.X = centerPoint.X + 50;
							bottomRight.Y = centerPoint.Y + 20;
						}
						else
						{
							// create a bounding box
							double textAlignmentAngle = GetAlignmentAngle(graphicContext, text, textElement.Alignment, font, textRadius);

							string textToRender = null;

							if (textElement.Mirrored)
							{
								StringBuilder reverseText = new StringBuilder();
								for (int i = (text.Length - 1); i >= 0; --i)
								{
									reverseText.Append(text[i]);
								}
								textToRender = reverseText.ToString();
							}
							else
							{
								textToRender = text;
							}

							// draw the string
							for (int i = 0; i < textToRender.Length; ++i)
							{
								textLength = CalculateStringRegion(graphicContext, textToRender, font, i);

								// calculate the characters center - this is our new text position, because
								// we always have to correct a character to it's center!
								currentTextLength += textLength / 2;

								// get the angle for the new text position
								double charCenterAngle = Converter.GetAngleByLengthOfArc(currentTextLength, textRadius);

								// we don't draw the text outside the 360 degrees
								if (charCenterAngle < 360)
								{
									// add rotation
									charCenterAngle = charCenterAngle + textAngle;

									// and alignment
									charCenterAngle = charCenterAngle - textAlignmentAngle;

									// calc translated point, including rotation angle
									PointF point = Converter.GetPointOnArc(90 - charCenterAngle, textRadius);

									point.Y = -point.Y;

									textPath = GetPathForRotatedText(graphicContext, font, textToRender[i], charCenterAngle, point, textElement.Mirrored);

									if (textPath != null)
									{
										if (textPath.PointCount > 0)
										{
											foreach (PointF p in textPath.PathPoints)
											{
												// Path points are truncated to whole units and are
												// still in Y-down coordinates here.
												topLeft.X = Math.Min(topLeft.X, (int)p.X);
												topLeft.Y = Math.Min(topLeft.Y, (int)p.Y);
												bottomRight.X = Math.Max(bottomRight.X, (int)p.X);
												bottomRight.Y = Math.Max(bottomRight.Y, (int)p.Y);
											}
										}

										textPath.Dispose();
										textPath = null;
									}

									// and move the position to the end of the just drawn character
									currentTextLength += textLength / 2;
								}
							}

							// no glyph points (e.g. only spaces) - use the empty bounding box
							if (topLeft.X > bottomRight.X)
							{
								topLeft.X = centerPoint.X - 50;
								topLeft.Y = centerPoint.Y - 20;

								bottomRight.X = centerPoint.X + 50;
								bottomRight.Y = centerPoint.Y + 20;
							}
						}
					}
					finally
					{
						if (font != null)
						{
							font.Dispose();
							font = null;
						}
					}
				}
			}

			int recHeight = Math.Abs(bottomRight.Y - topLeft.Y);
			// Flips the box back to Y-up. For topLeft (10, -50) and bottomRight (40, -20), the
			// height is 30 and the top is 50 - 30 = 20, giving a span of 20..50.
			Rectangle boundingBox = new Rectangle(new Point(topLeft.X, -topLeft.Y - recHeight),
				new Size(Math.Abs(bottomRight.X - topLeft.X), recHeight));
			return boundingBox;
		}

		#endregion

		#region local helper functions

		/// <summary>
		/// Static elements return Text. Otherwise subscribers fill VariableText, which is returned
		/// as given and may be null.
		/// </summary>
		private string GetTextFromTextElement(ILabelTextElement textElement, bool isPrinting)
		{
			string returnValue = string.Empty;

			if (textElement != null)
			{
				if (textElement.Type == LabelTextType.StaticText)
				{
					returnValue = textElement.Text;
				}
				else
				{
					if (VariableTextRequired != null)
					{
						VariableFieldEventArgs eventArgs = new VariableFieldEventArgs(textElement, isPrinting);
						VariableTextRequired(this, eventArgs);
						returnValue = eventArgs.VariableText;
					}
				}
			}

			return returnValue;
		}

		#endregion

		/// <summary>
		/// Angle the whole string is shifted back by: Near gives 0, Far the full text arc, Center
		/// half of it. For text 100 wide at radius 500, Far is about 11.46 degrees and Center about
		/// 5.73.
		/// </summary>
		private static double GetAlignmentAngle(
			IGraphicContext graphicContext,
			string text,
			ContentAlignment contentAlignment,
			Font textFont,
			float radius)
		{
			double alignmentAngle = 0;

			if ((graphicContext != null) && (text != null) && (textFont != null))
			{
				StringAlignment horizontalAlignment = Converter.MapHorizontalAlignment(contentAlignment);

				switch (horizontalAlignment)
				{
					case StringAlignment.Far:
						SizeF textSize = graphicContext.MeasureString(text, textFont);
						alignmentAngle = Converter.GetAngleByLengthOfArc(textSize.Width, radius);
						break;
					case StringAlignment.Center:
						SizeF halfTextSize = graphicContext.MeasureString(text, textFont);
						alignmentAngle = Converter.GetAngleByLengthOfArc(halfTextSize.Width / 2, radius);
						break;
				}
			}

			return alignmentAngle;
		}

		/// <summary>
		/// Returns 0 for a null context or font, or for empty text. The layout rectangle is sized
		/// from the whole string, so one character always fits.
		/// </summary>
		private static float CalculateStringRegion(IGraphicContext graphicContext, string text, Font font, int textPos)
		{
			float returnValue = 0;

			if ((graphicContext != null) && (!string.IsNullOrEmpty(text)) && (font != null))
			{
				CharacterRange[] ranges = new CharacterRange[1];
				StringFormat format = new StringFormat();
				format.Trimming = StringTrimming.None;
				format.FormatFlags = (StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip);

				SizeF textSize = graphicContext.MeasureString(text, font);

				// get the position width
				ranges[0] = new CharacterRange(0, 1);
				format.FormatFlags = StringFormatFlags.NoClip;

				format.SetMeasurableCharacterRanges(ranges);
				format.Alignment = StringAlignment.Near;

				RectangleF stringRect = new RectangleF(0.0F, 0.0F, textSize.Width, textSize.Height);

				// Range (0, 1) of the substring starting at textPos covers exactly the character
				// at textPos.
				IRegion[] stringRegions = graphicContext.MeasureCharacterRanges(text.Substring(textPos), font, stringRect, format);
				returnValue = stringRegions[0].GetBounds(graphicContext).Width;
			}

			return returnValue;
		}

		/// <summary>
		/// Builds the path of one character, centred horizontally on the arc point and rotated
		/// about it. flipText turns the glyph half way round before the rotation.
		/// </summary>
		private GraphicsPath GetPathForRotatedText(IGraphicContext graphicContext, Font font, char characterToDraw, double angle, PointF point, bool flipText)
		{
			GraphicsPath returnValue = null;

			if ((graphicContext != null) && (font != null))
			{
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;

				// Points to tenths of a millimetre: 18 pt gives 18 * 25.4 / 72 * 10 = 63.5.
				float fontEmSize =(float)font.SizeInPoints;

				fontEmSize *= 25.4f; // millimeters per inch
				fontEmSize /= 72; // 72 point = 1 inch font
				fontEmSize *= 10; // tenth of millimeters

				// These quality settings stay on the shared context after this call.
				graphicContext.SmoothingMode = SmoothingMode.HighQuality;
				graphicContext.CompositingQuality = CompositingQuality.HighQuality;
				graphicContext.TextRenderingHint = TextRenderingHint.AntiAlias;

				returnValue = new GraphicsPath(FillMode.Winding);

				// The layout origin sits one em above the arc point, so the glyph box ends on the
				// arc and the letter stands outward from the centre.
				returnValue.AddString(
					characterToDraw.ToString(),
					font.FontFamily,
					(int)font.Style,
					fontEmSize,
					new PointF(point.X, point.Y - fontEmSize ), 
					format);

				Matrix translateMatrix = new Matrix();
				translateMatrix.RotateAt((float)angle, point);

				// flip the text
				if (flipText)
				{
					// Both scales combine to (-1, -1), a half turn about the glyph middle half an
					// em above the arc point. Matrix calls prepend by default, so the half turn
					// applies before the rotation. Together with the reversed string, this makes
					// mirrored text read along the other direction.
					translateMatrix.Translate(point.X, point.Y - fontEmSize / 2);
					// flip the text so that is is on the same rotation angle 
					// as the non-flipped text.						
					translateMatrix.Scale(1f, -1.0f);
					translateMatrix.Scale(-1f, 1f);
					translateMatrix.Translate(-point.X, -point.Y + fontEmSize / 2);
				}

				returnValue.Transform(translateMatrix);
			}

			return returnValue;
		}
	}
}
