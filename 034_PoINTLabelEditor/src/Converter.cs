/*
 * Turns values read from the older binary label layout into the forms the current label model
 * uses. All members are static and keep no state. FileHandler and OldLabelFileHeader call them
 * while reading each old header or element, passing colors, positions, sizes, format-string
 * characters and alignment codes through one at a time.
 */
namespace PoINT.LabelEditor
{
  using System;
  using System.Drawing;
  using System.Text;


  /// <summary>
  /// Summary description for Converter.
  /// </summary>
  public sealed class Converter
  {
    // converts RGB color values from Windows Format (high-order byte is not used) 
    // to new color format (high-order byte contains alpha value)
    public static int ToNewRGB(int oldRGB)
    {
      // An input of -1 stays 0, which is fully transparent black. Every other input gets alpha
      // 0xFF.
      int retVal = 0;
      if (oldRGB != -1)
      {
        // The cast is unchecked because 0xFF000000 is a uint literal above int.MaxValue.
        retVal = unchecked((int)0xFF000000);             // alpha value
        retVal |= ((oldRGB & 0x000000FF) << 16);      // red value
        retVal |= (oldRGB & 0x0000FF00);            // green value
        // Red and blue swap byte positions while green stays in place. For example, 0x00332211
        // (red 0x11, blue 0x33) becomes 0xFF112233, which Color.FromArgb reads as A=FF, R=11,
        // G=22, B=33.
        retVal |= ((oldRGB & 0x00FF0000) >> 16);      // blue value
      }
      return retVal;
    }

    public static Point ToNewPosition(Point position, double labelDiameter)
    {
      Point retVal;
      retVal = new Point(0, 0);

      // Half the diameter is rounded to even. X is then shifted down by it, while Y is negated and
      // shifted up by it. For example, position (1000, 2000) with diameter 11900 gives (-4950,
      // 3950).
      retVal.X = position.X - (int)Math.Round(labelDiameter / 2.0, 0, MidpointRounding.ToEven); // x offset
      retVal.Y = position.Y * -1 + (int)Math.Round(labelDiameter / 2.0, 0, MidpointRounding.ToEven); // y offset

      return retVal;
    }

    public static Size ToTenthsOfMillimeters(Size size)
    {
      Size retVal;
      retVal = new Size();

      double height = size.Height;
      double width = size.Width;

      // Division by ten uses banker's rounding, so 25 becomes 2, 35 becomes 4 and -15 becomes -2.
      height = height / 10.0;
      width = width / 10.0;

      retVal.Height = (int)Math.Round(height, 0, MidpointRounding.ToEven);
      retVal.Width = (int)Math.Round(width, 0, MidpointRounding.ToEven);
      return retVal;
    }

    public static Point ToTenthsOfMillimeters(Point point)
    {
      Point retVal;
      retVal = new Point();

      double x = point.X;
      double y = point.Y;

      // Uses the same rounding as the Size overload, so (-4950, 3950) becomes (-495, 395).
      x = x / 10.0;
      y = y / 10.0;

      retVal.X = (int)Math.Round(x, 0, MidpointRounding.ToEven);
      retVal.Y = (int)Math.Round(y, 0, MidpointRounding.ToEven);
      return retVal;
    }

    public static string ToFormatString(char[] p)
    {
      // Builds a composite-format item for argument 0 around the given characters, then removes
      // every single quote. For example, HH':'mm becomes {0:HH:mm}.
      StringBuilder str = new StringBuilder();

      str.Append('{');
      str.Append(0);
      str.Append(':');
      str.Append(p);
      str.Append('}');

      // quotation marks are depricated in new format strings
      str.Replace("'", "");

      return str.ToString();
    }

    // converts old alignment flags to .NET
    public static ContentAlignment ToNewAlignment(uint hAlign, uint vAlign)
    {
      // The vertical code picks the row and the horizontal code picks the column. Any code other
      // than 0, 1 or 2 in either one throws IllegalFileFormat. For example, hAlign 2 with vAlign 1
      // yields MiddleRight.
      ContentAlignment va = ContentAlignment.TopLeft;
      switch (vAlign)
      {
        case FileConstants.V_TOP:
          switch (hAlign)
          {
            case FileConstants.H_LEFT:
              va = ContentAlignment.TopLeft;
              break;
            case FileConstants.H_CENTER:
              va = ContentAlignment.TopCenter;
              break;
            case FileConstants.H_RIGHT:
              va = ContentAlignment.TopRight;
              break;
            default:
              throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
          }
          break;
        case FileConstants.V_CENTER:
          switch (hAlign)
          {
            case FileConstants.H_LEFT:
              va = ContentAlignment.MiddleLeft;
              break;
            case FileConstants.H_CENTER:
              va = ContentAlignment.MiddleCenter;
              break;
            case FileConstants.H_RIGHT:
              va = ContentAlignment.MiddleRight;
              break;
            default:
              throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
          }
          break;
        case FileConstants.V_BOTTOM:
          switch (hAlign)
          {
            case FileConstants.H_LEFT:
              va = ContentAlignment.BottomLeft;
              break;
            case FileConstants.H_CENTER:
              va = ContentAlignment.BottomCenter;
              break;
            case FileConstants.H_RIGHT:
              va = ContentAlignment.BottomRight;
              break;
            default:
              throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
          }
          break;
        default:
          throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      return va;
    }
  }
}
