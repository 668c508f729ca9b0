/*
 * Draws a button that paints its own tab-like look. The Paint event handler fills the client area
 * with a color picked from the hover state and the Active flag, then draws the button's Image and
 * Text at spots computed by GetStartPoint from their alignment. Mouse enter and leave only switch
 * the hover state, while setting Active forces a repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Publisher.Controls
{
  public class TabButton : Button
  {
    /// <summary>
    /// Only Default and Highlight are assigned by the shown handlers; any other value falls back to
    /// white when painting unless Active is set.
    /// </summary>
    private enum ButtonState
    {
      Default,
      Highlight,
      Pressed,
      Disabled,
      Active
    };

    private ButtonState m_buttonState;

    private Color m_activeColor;

    private Color m_highlightColor;

    private bool m_bActive;

    /// <summary>
    /// UserPaint and AllPaintingInWmPaint let the Paint handler do the drawing, and DoubleBuffer
    /// avoids flicker while it paints over the full area.
    /// </summary>
    public TabButton()
    {
      this.InitializeComponent();
      m_buttonState = ButtonState.Default;
      m_activeColor = Color.LightGray;
      m_highlightColor = Color.White;
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      this.SetStyle(ControlStyles.Opaque, false);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.DoubleBuffer, true);
    }

    [Description("Specifies the color of the button after it has been pressed.")]
    [Category("Appearance")]
    public Color ActiveColor
    {
      get { return m_activeColor; }
      set { m_activeColor = value; }
    }

    [Description("Specifies the color of the button when the mouse is hovering over it.")]
    [Category("Appearance")]
    public Color HighlightColor
    {
      get { return m_highlightColor; }
      set { m_highlightColor = value; }
    }

    /// <summary>
    /// The button handles its own Paint, MouseEnter and MouseLeave events instead of overriding the
    /// matching On methods.
    /// </summary>
    private void InitializeComponent() 
    {
      this.Paint += new System.Windows.Forms.PaintEventHandler(OnPaint);
      this.MouseEnter += new System.EventHandler(TabButton_MouseEnter);
      this.MouseLeave += new System.EventHandler(TabButton_MouseLeave);
    }
    
    /// <summary>
    /// Picks a background color from m_buttonState, then lets m_bActive override it, so an active
    /// tab stays in ActiveColor even while hovered.
    /// </summary>
    private void OnPaint(Object sender, PaintEventArgs e)
    {
      if ( sender == null )
        return;
      Graphics g = e.Graphics;
      Color color = Color.White;
      switch ( m_buttonState )
      {
        case ButtonState.Default:
          color = Color.White;
          break;
        case ButtonState.Highlight:
          color = m_highlightColor;
          break;
        case ButtonState.Active:
          color = m_activeColor;
          break;
      }

      if ( m_bActive)
        color = m_activeColor;

      // The handler is only attached to this button's own Paint event, so sender is this control
      // and the cast holds.
      Button but = (Button)sender;
      // paint background
      using ( Brush brushBack = new SolidBrush(color))
        g.FillRectangle(brushBack, but.ClientRectangle);
      
      // paint image
      if ( but.Image != null )
      {
        Rectangle rect = GetStartPoint(but.ClientRectangle, but.Image.Size, but.ImageAlign);
        g.DrawImage(but.Image, rect);
      }


      // paint text
      SizeF stringSize = g.MeasureString(but.Text, but.Font, but.ClientRectangle.Width);
      // Adds one pixel to the measured width so the truncated int size does not clip the last
      // glyph; the height is truncated as is.
      Rectangle rectText = GetStartPoint(but.ClientRectangle, new Size((int)(stringSize.Width + 1),(int)( stringSize.Height)), but.TextAlign);
      using ( Brush brush = new SolidBrush(this.ForeColor) )
        g.DrawString(but.Text, but.Font, brush, rectText);
    }

    /// <summary>
    /// Returns a rectangle of itemSize placed inside clientRect with a 5 pixel margin at edge
    /// alignments and centered otherwise. For example, with a width of 100 and an item of 30,
    /// Center gives X = 35 and Right gives X = 100 - 5 - 30 = 65. Integer division truncates odd
    /// remainders.
    /// </summary>
    private static Rectangle GetStartPoint ( Rectangle clientRect, Size itemSize, ContentAlignment align )
    {    
      Rectangle retRect = new Rectangle(0, 0, itemSize.Width, itemSize.Height);

      // absolute starting point with some space to the window
      Point start = new Point(5, 5);

      switch ( align )
      {
        case ContentAlignment.TopLeft:
          retRect.X = start.X;
          retRect.Y = start.Y;
          break;
        case ContentAlignment.TopCenter:
          retRect.X = (clientRect.Width - itemSize.Width) / 2;
          retRect.Y = start.Y;
          break;
        case ContentAlignment.TopRight:
          retRect.X = clientRect.Width - start.X - itemSize.Width;
          retRect.Y = start.Y;
          break;
        case ContentAlignment.MiddleLeft:
          retRect.X = start.X;
          retRect.Y = (clientRect.Height - itemSize.Height) / 2;
          break;
        case ContentAlignment.MiddleCenter:
          retRect.X = (clientRect.Width - itemSize.Width) / 2;
          retRect.Y = (clientRect.Height - itemSize.Height) / 2;
          break;
        case ContentAlignment.MiddleRight:
          retRect.X = clientRect.Width - start.X - itemSize.Width;
          retRect.Y = (clientRect.Height - itemSize.Height) / 2;
          break;
        case ContentAlignment.BottomLeft:
          retRect.X = start.X;
          retRect.Y = clientRect.Height - start.Y - itemSize.Height;
          break;
        case ContentAlignment.BottomCenter:
          retRect.X = (clientRect.Width - itemSize.Width) / 2;
          retRect.Y = clientRect.Height - start.Y - itemSize.Height;
          break;
        case ContentAlignment.BottomRight:
          retRect.X = clientRect.Width - start.X - itemSize.Width;
          retRect.Y = clientRect.Height - start.Y - itemSize.Height;
          break;
      }

      return retRect;
    }

    /// <summary>
    /// These handlers do not invalidate, so the new state color appears on the next repaint.
    /// </summary>
    private void TabButton_MouseEnter(Object sender, EventArgs e)
    {
      if ( m_buttonState != ButtonState.Active )
        m_buttonState = ButtonState.Highlight;
    }

    private void TabButton_MouseLeave(Object sender, EventArgs e)
    {
      if ( m_buttonState != ButtonState.Active)
        m_buttonState = ButtonState.Default;
    }

    /// <summary>
    /// Setting the flag invalidates right away so the active color shows at once.
    /// </summary>
    public bool Active
    {
      get { return this.m_bActive; }
      set { m_bActive = value; this.Invalidate(); }
    }
  }  
} // Namespace
