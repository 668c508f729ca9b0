using System;
using System.Drawing;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// This class provides methods fpr coordinate converting, font creatioernd 
	/// angle calculations.
	/// </summary>
	public class Converter
	{
		#region constructors

		/// <summary>
		/// Static helpers only; there are no instances.
		/// </summary>
		private Converter()
		{
		}

		#endregion

		/// <summary>
		/// Converts degrees to radians.
		/// </summary>
		/// <param name="angleInDegrees">The angle in degrees.</param>
		/// <returns>The angle in radians.</returns>
		public static double ConvertDegreesToRadians(double angleInDegrees)
		{
			return angleInDegrees * Math.PI / 180;
		}

		/// <summary>
		/// Converts the radians to degrees.
		/// </summary>
		/// <param name="angleInRadians">The angle in radians.</param>
		/// <returns>The angle in degrees.</returns>
		public static double ConvertRadiansToDegrees(double angleInRadians)
		{
			return angleInRadians * 180 / Math.PI;
		}

		/// <summary>
		/// Converts a coordinate given in Tenth of Millimeters into Pixels. 
		/// </summary>
		/// <param name="coordinateInTenthOfMillimeter">The coordinate in Tenth of Millimeters.</param>
		/// <param name="dpi">The dpi.</param>
		/// <returns>The coordinate in pixels.</returns>
		public static int ConvertToPixels(int coordinateInTenthOfMillimeter, float dpi)
		{
			// Tenths of a millimetre / 100 gives centimetres, / 2.54 gives inches, then * dpi. 254
			// at 96 dpi gives 96 pixels.
			float value = dpi * (coordinateInTenthOfMillimeter / 100.0f) / 2.54f;
			return (int)Math.Round(value, 0, MidpointRounding.ToEven);
		}

		/// <summary>
		/// Converts a coordinate given in Tenth of Millimeters into Pixels. 
		/// </summary>
		/// <param name="coordinateInTenthOfMillimeter">The coordinate in Tenth of Millimeters.</param>
		/// <param name="dpi">The dpi.</param>
		/// <returns>The coordinate in pixels.</returns>
		public static float ConvertToPixels(float coordinateInTenthOfMillimeter, float dpi)
		{
			return (dpi * (coordinateInTenthOfMillimeter / 100.0f) / 2.54f);
		}

		/// <summary>
		/// Converts a coordinate given in Pixels into Tenth of Millimeters. 
		/// </summary>
		/// <param name="coordinateInPixels">The coordinate in Pixels.</param>
		/// <param name="dpi">The dpi.</param>
		/// <returns>The coordinate in Tenth of Millimeters.</returns>
		public static int ConvertToTenthOfMillimeters(int coordinateInPixels, float dpi)
		{
			// Inverse conversion: 96 pixels at 96 dpi gives 254. dpi must be non-zero.
			float value = coordinateInPixels * 100 * 2.54f / dpi;
			return (int)Math.Round(value, 0, MidpointRounding.ToEven);
		}

		/// <summary>
		/// Converts a coordinate given in Pixel into Tenth of Millimeters. 
		/// </summary>
		/// <param name="coordinateInPixels">The coordinate in Pixels.</param>
		/// <param name="dpi">The dpi.</param>
		/// <returns>The coordinate in Tenth of Millimeters.</returns>
		public static float ConvertToTenthOfMillimeters(float coordinateInPixels, float dpi)
		{
			return (coordinateInPixels * 100 * 2.54f / dpi);
		}

		/// <summary>
		/// Converts pixel coordinates into coordinates given in 
		/// Tenth of Millimeters. 
		/// </summary>
		/// <param name="pointInPixels">The point in pixels.</param>
		/// <param name="dpiX">The resolution in horizontal direction.</param>
		/// <param name="dpiY">The resolution in vertical direction.</param>
		/// <returns>The point in Tenth of Millimeters.</returns>
		public static Point ConvertPixelToTenthOfMillimeter(Point pointInPixels, float dpiX, float dpiY)
		{
			// Each axis uses its own resolution and is rounded separately.
			return new Point(ConvertToTenthOfMillimeters(pointInPixels.X, dpiX), ConvertToTenthOfMillimeters(pointInPixels.Y, dpiY));
		}

		/// <summary>
		/// Converts a size given in pixels into Tenth of Millimeters. 
		/// </summary>
		/// <param name="sizeInPixels">The size in pixels.</param>
		/// <param name="dpiX">The resolution in horizontal direction.</param>
		/// <param name="dpiY">The resolution in vertical direction.</param>
		/// <returns>The size in Tenth of Millimeters.</returns>
		public static Size ConvertPixelToTenthOfMillimeter(Size sizeInPixels, float dpiX, float dpiY)
		{
			return new Size(ConvertToTenthOfMillimeters(sizeInPixels.Width, dpiX), ConvertToTenthOfMillimeters(sizeInPixels.Height, dpiY));
		}

		/// <summary>
		/// Converts a coordinate given in Tenth of Millimeters into pixel 
		/// coordinates. 
		/// </summary>
		/// <param name="pointInTenthOfMillimeters">The point in Tenth of Millimeters.</param>
		/// <param name="dpiX">The resolution in horizontal direction.</param>
		/// <param name="dpiY">The resolution in vertical direction.</param>
		/// <returns>The point in pixel coordinates.</returns>
		public static Point ConvertTenthOfMillimeterToPixel(Point pointInTenthOfMillimeters, float dpiX, float dpiY)
		{
			return new Point(ConvertToPixels(pointInTenthOfMillimeters.X, dpiX), ConvertToPixels(pointInTenthOfMillimeters.Y, dpiY));
		}

		/// <summary>
		/// Converts a coordinate given in Tenth of Millimeters into pixel 
		/// coordinates. 
		/// </summary>
		/// <param name="sizeInTenthOfMillimeters">The size in Tenth of Millimeters.</param>
		/// <param name="dpiX">The resolution in horizontal direction.</param>
		/// <param name="dpiY">The resolution in vertical direction.</param>
		/// <returns>The size in pixels.</returns>
		public static Size ConvertTenthOfMillimeterToPixel(Size sizeInTenthOfMillimeters, float dpiX, float dpiY)
		{
			return new Size(ConvertToPixels(sizeInTenthOfMillimeters.Width, dpiX), ConvertToPixels(sizeInTenthOfMillimeters.Height, dpiY));
		}

		/// <summary>
		/// Gets the label origin (center of the label).
		/// </summary>
		/// <param name="canvasRectangle">The canvas rectangle.</param>
		/// <returns>Returns the label label.</returns>
		public static PointF GetLabelOrigin(Rectangle canvasRectangle)
		{
			// Only width and height are used, so the origin is relative to the rectangle's own
			// top-left, not its Location.
			return new PointF(canvasRectangle.Width / 2f, canvasRectangle.Height / 2f);
		}

		#region helper methods

		/// <summary>
		/// Calculates the angle to the end of an arc using its length.
		/// </summary>
		/// <param name="lengthOfArc">The length of the arc.</param>
		/// <param name="radius">The radius of the arc.</param>
		/// <returns>The angle.</returns>
		internal static double GetAngleByLengthOfArc(float lengthOfArc, float radius)
		{
			// Arc length to degrees: L * 360 / (2 * pi * r). L = 100 at r = 500 gives about 11.46.
			// A zero radius yields infinity or NaN, which fails the 360 test in the text renderer.
			return (lengthOfArc * 360) / (2 * Math.PI * radius);
		}

		/// <summary>
		/// Calculates the FontSize value in points using the LABEL.TEXT.FONT.Height value.
		/// </summary>
		/// <param name="height">The height.</param>
		/// <returns>The font size in points.</returns>
		/// <remarks>
		/// To convert font heights into point sizes, multiply by 72 and divide by the dpi of your screen resolution.
		/// </remarks>
		public static int FontHeightToSizeInPoints(int height, float dpiY)
		{
			// Pixels to points: 24 at 96 dpi gives 18, rounded to whole points.
			double value = (height * 72) / dpiY;
			return (int)Math.Round(value, MidpointRounding.ToEven);
		}

		/// <summary>
		/// Calculates the LABEL.TEXT.FONT.Height value using the FontSize value in points.
		/// </summary>
		/// <param name="size">The size.</param>
		/// <returns>The font height.</returns>
		public static int FontSizeInPointsToHeight(int size, float dpiY)
		{
			// Points to pixels: 12 pt at 96 dpi gives 16.
			double value = (size * dpiY) / 72f;
			return (int)Math.Round(value, MidpointRounding.ToEven);
		}

		/// <summary>
		/// Gets the font from LOGFONT.
		/// </summary>
		/// <param name="logFont">The log font.</param>
		/// <param name="defaultFont">The default font.</param>
		/// <returns>The font.</returns>
		public static Font GetFontFromLogFont(LOGFONT logFont, Font defaultFont)
		{
			Font returnValue = null;

			if (logFont != null)
			{
				LOGFONT font = logFont;

				FontStyle fontStyle = FontStyle.Regular;

				// 12 pt applies when lfHeight is zero or negative. Positive heights are read as
				// pixels at a fixed 96 dpi.
				float fontHeight = 12f;

				if (font.lfHeight > 0)
				{
					fontHeight = Converter.FontHeightToSizeInPoints((int)font.lfHeight, 96f);
				}

				if (font.lfItalic > 0)
				{
					fontStyle = fontStyle | FontStyle.Italic;
				}

				if (font.lfUnderline > 0)
				{
					fontStyle = fontStyle | FontStyle.Underline;
				}

				if (font.lfStrikeOut > 0)
				{
					fontStyle = fontStyle | FontStyle.Strikeout;
				}

				// Weights above 400, the normal LOGFONT weight, all map to plain bold.
				if (font.lfWeight > 400)
				{
					fontStyle = fontStyle | FontStyle.Bold;
				}

				// A new Font the caller must dispose. defaultFont is returned as is only when
				// logFont is null.
				returnValue = new Font(font.lfFaceName, fontHeight, fontStyle, GraphicsUnit.Point);
			}

			if (returnValue == null)
			{
				returnValue = defaultFont;
			}

			return returnValue;
		}

		/// <summary>
		/// Counter-clockwise from +X in Y-up coordinates. Callers pass 90 minus a compass angle.
		/// </summary>
		internal static PointF GetPointOnArc(double angleInDegrees, float radius)
		{
			return new PointF(
				(float)((Math.Cos(Converter.ConvertDegreesToRadians(angleInDegrees))) * radius),
				(float)((Math.Sin(Converter.ConvertDegreesToRadians(angleInDegrees))) * radius));
		}

		/// <summary>
		/// Maps the content alignment to vertial string alignment.
		/// </summary>
		/// <param name="contentAlignment">The content alignment.</param>
		/// <returns>The vertial string alignment.</returns>
		public static StringAlignment MapVerticalAlignment(ContentAlignment contentAlignment)
		{
			// Top maps to Near, Middle to Center, Bottom to Far. Any other value stays Near.
			StringAlignment stringAlignment = StringAlignment.Near;
			switch (contentAlignment)
			{
				case ContentAlignment.BottomCenter:
					stringAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.BottomLeft:
					stringAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.BottomRight:
					stringAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.MiddleCenter:
					stringAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					stringAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleRight:
					stringAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.TopCenter:
					stringAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopLeft:
					stringAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopRight:
					stringAlignment = StringAlignment.Near;
					break;
			}

			return stringAlignment;
		}

		/// <summary>
		/// Maps the content alignment to horizontal string alignment.
		/// </summary>
		/// <param name="contentAlignment">The content alignment.</param>
		/// <returns>The horizontal string alignment.</returns>
		public static StringAlignment MapHorizontalAlignment(ContentAlignment contentAlignment)
		{
			// Left maps to Near, Center to Center, Right to Far. Any other value stays Near.
			StringAlignment stringAlignment = StringAlignment.Near;

			switch (contentAlignment)
			{
				case ContentAlignment.BottomCenter:
					stringAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.BottomLeft:
					stringAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.BottomRight:
					stringAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.MiddleCenter:
					stringAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					stringAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.MiddleRight:
					stringAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.TopCenter:
					stringAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.TopLeft:
					stringAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopRight:
					stringAlignment = StringAlignment.Far;
					break;
			}

			return stringAlignment;
		}

		#endregion
	}
}
