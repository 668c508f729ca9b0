/*
 * Label that draws itself with a transparent background, so its parent's painting shows through
 * behind the text.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Publisher.Controls
{
  public class TransparentLabel : Label
  {
    public TransparentLabel()
    {
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      this.SetStyle(ControlStyles.Opaque, false);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.BackColor = Color.Transparent;
    }
  }
}
