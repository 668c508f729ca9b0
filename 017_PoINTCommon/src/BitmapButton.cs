using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PoINT.Common
{
  /// <summary>
  /// Summary description for BitmapButton.
  /// </summary>
  public class BitmapButton : System.Windows.Forms.Button
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    #region Variables

    /// <summary>
    /// the button image to show in active state
    /// </summary>
    private Bitmap m_activeBitmap;

    /// <summary>
    /// the button image to show in pressed state
    /// </summary>
    private Bitmap m_pressedBitmap;

    /// <summary>
    /// the button image to show in inactive state
    /// </summary>
    private Bitmap m_inactiveBitmap;

    /// <summary>
    /// the button image to show when mouse hovers over it
    /// </summary>
    private Bitmap m_hoverBitmap;

    /// <summary>
    /// set when the mouse is over the button
    /// </summary>
    private bool m_bMouseOver;

    /// <summary>
    /// state of the button (active or inactive)
    /// </summary>
    private ButtonState m_buttonState;

    /// <summary>
    /// normal flat style of this control
    /// </summary>
    private FlatStyle m_originalFlatStyle = FlatStyle.Standard;
    

    #endregion Variables

    public BitmapButton()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // UserPaint routes all drawing through OnPaint; DoubleBuffer avoids flicker when the bitmap
      // is redrawn on every mouse state change.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
         ControlStyles.DoubleBuffer, true);
      this.SetStyle(ControlStyles.Opaque, false);      
      // Transparent back colour lets the parent show through the bitmap's transparent pixels; this
      // only works because Opaque is switched off above.
      this.BackColor = System.Drawing.Color.Transparent;     
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
    
    #region Properties

    /// <summary>
    /// Property to get/set the active image
    /// </summary>
    public Bitmap ActiveBitmap
    {
      get
      {
        return m_activeBitmap;
      }
      set
      {
        this.m_activeBitmap = value;

        // A bitmap resizes the button to its own size, so set ActiveBitmap after any size set in
        // the designer or that size is lost.
        if ( value != null )
        {          
          this.Size = m_activeBitmap.Size;
          // Drawing bitmaps needs the Standard flat style; any other style is remembered so it can
          // be restored when the bitmap is cleared.
          if ( base.FlatStyle != FlatStyle.Standard )
          {
            m_originalFlatStyle = base.FlatStyle;
            base.FlatStyle = FlatStyle.Standard;
          }
          this.Invalidate();          
        }
        else
        {
          // Clearing the active bitmap returns to normal button painting with the style saved
          // earlier.
          base.FlatStyle = m_originalFlatStyle;
        }
      }
    }

    /// <summary>
    /// Property to get/set the pressed image
    /// </summary>
    public Bitmap PressedBitmap
    {
      get { return m_pressedBitmap; }
      set { m_pressedBitmap = value; }
    }

    /// <summary>
    /// Property to get/set the inactive image
    /// </summary>
    public Bitmap InactiveBitmap
    {
      get { return m_inactiveBitmap; }
      set { m_inactiveBitmap = value; }
    }

    /// <summary>
    /// Property to get/set the hover image
    /// </summary>
    public Bitmap HoverBitmap
    {
      get { return m_hoverBitmap; }
      set { m_hoverBitmap = value; }
    }
  
    /// <summary>
    /// Hides the base property: while an active bitmap is set, a new style is only stored and takes
    /// effect once the bitmap is cleared.
    /// </summary>
    public FlatStyle FlatStyle
    {
      get
      {
        return base.FlatStyle;
      }
      set
      {
        if ( m_activeBitmap == null )
        {
          base.FlatStyle = value;
        }
        else
        {
          m_originalFlatStyle = value;
        }
      }
    }

    #endregion Properties

    #region Eventhandlers

    /// <summary>
    /// Drawing routine for entire screen
    /// </summary>
    /// <param name="e"> provides access to control for drawing</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Without an active bitmap the control paints as a plain button, and the other bitmaps are
      // ignored.
      if ( this.m_activeBitmap == null )
      {
        base.OnPaint(e);
        return;
      }
      Graphics g = e.Graphics;

      // Any state whose bitmap is missing falls back to the active bitmap, so only ActiveBitmap is
      // required.
      bool bDefault = true;

      // determine status of the button and get appropiate bitmap
      if ( this.Enabled == false )
      {
        if ( this.m_inactiveBitmap != null )
        {
          bDefault = false;
          g.DrawImage( this.m_inactiveBitmap, this.ClientRectangle );
        }
      }
      else if ( m_buttonState == ButtonState.Pressed )
      {
        if ( this.m_pressedBitmap != null )
        {
          bDefault = false;
          g.DrawImage( this.m_pressedBitmap, this.ClientRectangle );
        }
      }
      else if (  this.m_bMouseOver  && this.m_hoverBitmap != null )
      {
        bDefault = false;
        g.DrawImage( this.m_hoverBitmap, this.ClientRectangle );
      }

      if ( bDefault )
      {
        g.DrawImage( this.m_activeBitmap, this.ClientRectangle );
      }
    }

    /// <summary>
    /// called when the mouse is pressed down, this means the button is pressed
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      // State is set before calling the base so a repaint triggered by handlers already sees the
      // pressed look.
      this.m_buttonState = ButtonState.Pressed;
      base.OnMouseDown(e);
      this.Invalidate();
    }

    /// <summary>
    /// called when the mouse is released, button is not pressed anymore
    /// </summary>
    /// <param name="e">EventArgs with Mouse-button, -coordinates, etc</param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      this.m_buttonState = ButtonState.Active;
      base.OnMouseUp(e);
      this.Invalidate();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      this.m_bMouseOver = true;
      base.OnMouseEnter(e);
      this.Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      this.m_bMouseOver = false;
      base.OnMouseLeave(e);
      this.Invalidate();
    }
  
    #endregion Eventhandlers

    #region Enums
    /// <summary>
    /// describes the status of the button
    /// </summary>
    private enum ButtonState
    {
      /// <summary>
      /// state for an active button
      /// </summary>
      Active,

      /// <summary>
      /// state for a pressed button
      /// </summary>
      Pressed
    }
    #endregion Enums
  }
}
