/*
 * Paints a panel background from three resource bitmaps: a left cap, a right cap and a slice tiled
 * between them, all scaled to the panel height, with a black frame drawn on top.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Publisher.Controls
{
  public class TexturePanel : Panel
  {
    private Bitmap m_bitmapLeft;
    private Bitmap m_bitmapSlice;
    private Bitmap m_bitmapRight;

    public TexturePanel()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.DoubleBuffer, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      this.SetStyle(ControlStyles.UserPaint, true);
      // ResizeRedraw repaints on every resize, which is needed because the bitmaps are rescaled to
      // the current height.
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.Opaque, false);
      this.LoadBitmaps();
    }

    private void LoadBitmaps()
    {
      m_bitmapLeft = Properties.Resources.TexturePanelLeft;
      m_bitmapRight = Properties.Resources.TexturePanelRight;
      m_bitmapSlice = Properties.Resources.TexturePanelSlice;
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // If any bitmap failed to load, the normal panel painting is used instead.
      if (m_bitmapLeft == null || m_bitmapRight == null || m_bitmapSlice == null)
      {
        base.OnPaint(e);
        return;
      }

      Graphics g = e.Graphics;

      Rectangle window = this.ClientRectangle;

      // fit bitmaps to the panel size
      Tools.StaticTools.AdaptBitmapSize(ref m_bitmapLeft, m_bitmapLeft.Width, window.Height);
      // The fields are passed by ref, so the helper can replace each stored bitmap with one of the
      // new height.
      Tools.StaticTools.AdaptBitmapSize(ref m_bitmapRight, m_bitmapRight.Width, window.Height);
      Tools.StaticTools.AdaptBitmapSize(ref m_bitmapSlice, m_bitmapSlice.Width, window.Height);

      // draw bitmaps
      g.DrawImage(m_bitmapLeft, 0, 0, m_bitmapLeft.Width, m_bitmapLeft.Height);
      g.DrawImage(m_bitmapRight, window.Right - m_bitmapRight.Width, 0, m_bitmapRight.Width, m_bitmapRight.Height);
      
      using (TextureBrush brush = new TextureBrush(m_bitmapSlice, new Rectangle(0, 0, m_bitmapSlice.Width, m_bitmapSlice.Height)))
      {
        // The slice fills the gap between the caps. With a width of 200, a left cap of 20 and a
        // right cap of 30, it fills X = 20 with width 150.
        g.FillRectangle(brush, m_bitmapLeft.Width, 0, this.Width - (m_bitmapLeft.Width + m_bitmapRight.Width), m_bitmapSlice.Height);
      }

      using (Pen pen = new Pen(Color.Black))
      {
        // The frame is inset 4 pixels on the right and 6 at the bottom.
        g.DrawRectangle(pen, 0, 0, window.Width - 4, window.Height - 6);
      }
    }
  }
} // Namespace
