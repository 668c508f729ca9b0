using System;
using System.Drawing;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// This class provides general helper methods that are common for all different kind 
	/// of renderings.
	/// </summary>
	public class Common
	{
		#region constructors

		/// <summary>
		/// Static helpers only; there are no instances.
		/// </summary>
		private Common()
		{
		}

		#endregion

		/// <summary>
		/// Scales the font to fit the layout size.
		/// </summary>
		/// <returns>The scaled font.</returns>
		internal static Font ScaleFont(IGraphicContext graphicContext, SizeF layoutSize, string text, Font font)
		{
			if ((graphicContext != null) && (!string.IsNullOrEmpty(text)))
			{
				// A null context or empty text returns the font unchanged. Otherwise the smaller
				// ratio keeps the text inside both dimensions: layout 200x50 and text 100x20 give
				// a factor of min(2.5, 2) = 2. The new font belongs to the caller, and the passed
				// font is not disposed.
				SizeF textSize = graphicContext.MeasureString(text, font);

				// calculate the scale factor
				float scaleFactor = Math.Min(layoutSize.Height / textSize.Height,
					layoutSize.Width / textSize.Width);

				// scale the font
				font = new Font(font.FontFamily, font.Size * scaleFactor, font.Style, font.Unit);

				// show the new height and width values
				textSize = graphicContext.MeasureString(text, font);
			}

			return font;
		}

		/// <summary>
		/// Calculates the angle using the x and y value of the point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>Returns the angle.</returns>
		public static double GetAngleFromPoint(Point point)
		{
			// Clockwise from +Y: (0,10) gives 0, (10,0) gives 90, (0,-10) gives 180, (-10,0) gives
			// 270. A radius at or below 0.0001 gives 0.
			double r = GetRadiusFromPoint(point);
			double angle = 0;

			// avoid division by zero
			if (r > 0.0001)
			{
				if (point.X >= 0)
				{
					angle = 90 - Math.Round(Converter.ConvertRadiansToDegrees(Math.Asin(point.Y / r)), 0 , MidpointRounding.ToEven);
				}
				else
				{
					angle = 270 + Math.Round(Converter.ConvertRadiansToDegrees(Math.Asin(point.Y / r)), 0 , MidpointRounding.ToEven);
				}
			}

			return angle;
		}

		/// <summary>
		/// Calculates the angle using the x and y value of the point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>Returns the angle.</returns>
		public static double GetAngleFromPoint(PointF point)
		{
			// Same convention as the Point overload but without rounding to whole degrees.
			double r = GetRadiusFromPoint(point);
			double angle = 0;

			// avoid division by zero
			if (r > 0.0001)
			{
				if (point.X >= 0)
				{
					angle = 90 - Converter.ConvertRadiansToDegrees(Math.Asin(point.Y / r));
				}
				else
				{
					angle = 270 + Converter.ConvertRadiansToDegrees(Math.Asin(point.Y / r));
				}
			}

			return angle;
		}

		/// <summary>
		/// Calculates the radius of the point using its x and y value.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>The radius.</returns>
		public static double GetRadiusFromPoint(Point point)
		{
			// The squares are computed in int, so their sum has to stay below 2^31.
			return Math.Sqrt((point.X * point.X) + (point.Y * point.Y));
		}

		/// <summary>
		/// Calculates the radius of the point using its x and y value.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>Returns the radius.</returns>
		public static double GetRadiusFromPoint(PointF point)
		{
			return Math.Sqrt((point.X * point.X) + (point.Y * point.Y));
		}

		/// <summary>
		/// Calculates a point for a given angle and radius.
		/// </summary>
		/// <param name="angle">The angle.</param>
		/// <param name="radius">The radius.</param>
		/// <returns>The calculated point.</returns>
		public static Point GetPointFromAngleAndRadius(double angle, double radius)
		{
			// Inverse of GetAngleFromPoint: 90 degrees at radius 10 gives (10, 0). The result is
			// rounded to whole units.
			angle = (90 - angle);

			double xPoint = (Math.Cos(Converter.ConvertDegreesToRadians(angle)) * radius);
			double yPoint = (Math.Sin(Converter.ConvertDegreesToRadians(angle)) * radius);

			return new Point(
				(int)Math.Round(xPoint, 0, MidpointRounding.ToEven),
				(int)Math.Round(yPoint, 0, MidpointRounding.ToEven));
		}

		/// <summary>
		/// Determines whether [is transparent color] [the specified color].
		/// </summary>
		/// <param name="color">The color.</param>
		/// <returns>
		/// 	<c>true</c> if [is transparent color] [the specified color]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsTransparentColor(Color color)
		{
			// Any alpha below 255 counts as transparent, partial transparency included.
			if (color.A < 255)
			{
				return true;
			}
			return false;
		}
	}
}
