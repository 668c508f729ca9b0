/*
 * A WinForms panel that draws one node of a two-level collapsible tree, either as a top-level
 * group header or as a child row under it, and keeps that node's children, sibling links,
 * selection, enabled and expanded state. The constructor builds derived fonts, loads the skin
 * bitmaps and creates the toggle button, in that order. OnPaint picks header or row drawing by
 * whether a parent is set. It tries bitmap-textured drawing first and falls back to flat GDI+
 * shapes if that throws. Clicks and the toggle button change Expanded, which shows or hides the
 * child panels. AddChild and RemoveChild keep the sibling chain and heights consistent, so only
 * the last child carries the extra rounded foot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using PoINT.Common;
using PoINT.DORRODOR.Net;
using Publisher.Properties;

namespace Publisher.Controls.TreeClasses
{
    /// <summary>
    /// Panel subclass that represents a node in the tree view.
    /// 
    /// Preview
    /// 
    /// +--------------------------+
    /// |   v  Parent Node       + | 16 Pixel
    /// +--------------------------+
    /// +--------------------------+
    /// |   Child Node             + |
    /// |                          + |
    /// +--------------------------+
    /// </summary>
    public class TreeNode : Panel
    {
        #region members

        /// <summary>
        /// Header fill and outline colours; only the flat fallback DrawParent uses them.
        /// </summary>
        private Color m_parentBackground = Color.FromArgb(121, 162, 113);
        private Color m_parentBorder = Color.Black;

        /// <summary>
        /// The plain child fill is used by every child drawing path and by the expanded header
        /// strip. The selected fill replaces it only in the body of a flat-drawn row.
        /// </summary>
        private Color m_childBackground = Color.FromArgb(195, 217, 185);
        private Color m_childBackgroundSelected = Color.FromArgb(144, 143, 141);
        private Color m_childBorder = Color.FromArgb(0, 102, 0);

        /// <summary>
        /// Extra height given to the last child so it has room for its rounded foot. AddChild and
        /// RemoveChild add or remove it as the last position changes.
        /// </summary>
        private const int NodeBottomHeight = 8;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Skin pieces for the textured header: the selected state has left and right caps plus a
        /// slice, the unselected state only a slice.
        /// </summary>
        private Bitmap m_unselectedParentSlice;
        private Bitmap m_selectedParentLeft;
        private Bitmap m_selectedParentRight;
        private Bitmap m_selectedParentSlice;

        /// <summary>
        /// Frame pieces shared by header and rows. DrawShadowTextured draws the top ones under an
        /// expanded header, and DrawChildTextured uses the others around each child row.
        /// </summary>
        private Bitmap m_childTopLeft;
        private Bitmap m_childTopSlice;
        private Bitmap m_childTopRight;
        private Bitmap m_childBottomLeft;
        private Bitmap m_childBottomSlice;
        private Bitmap m_childBottomRight;
        private Bitmap m_childLeftSlice;
        private Bitmap m_childRightSlice;

        /// <summary>
        /// Drop-shadow pieces drawn to the right of the header, and below it while collapsed.
        /// </summary>
        private Bitmap m_shadowRightTop;
        private Bitmap m_shadowRightSlice;
        private Bitmap m_shadowBottomLeft;
        private Bitmap m_shadowBottomSlice;
        private Bitmap m_shadowBottomRight;

        /// <summary>
        /// Arrow images for the toggle button; UpdateToggleButton swaps the up and down sets, while
        /// the inactive image always stays the down arrow.
        /// </summary>
        private Bitmap m_treeUpActive;
        private Bitmap m_treeUpPressed;
        private Bitmap m_treeDownActive;
        private Bitmap m_treeDownInactive;
        private Bitmap m_treeDownPressed;

        private Bitmap m_bulletPoint;

        /// <summary>
        /// These fonts are built from the base Font and owned by this node. DisposeFonts releases
        /// them, and the Font setter rebuilds them.
        /// </summary>
        private Font m_childFont;
        private Font m_childFontUnderlined;
        private Font m_parentFont;
        private Font m_parentFontUnderlined;

        /// <summary>
        /// The hover flag is set by MouseEnter only while enabled and cleared by MouseLeave. It
        /// picks the underlined header font and the child text colour.
        /// </summary>
        private bool m_bMouseOver;
        /// <summary>
        /// Blocked, enabled and expanded flags: a blocked node reports Enabled false and refuses to
        /// be selected, and the expanded flag is forced false while there are no children.
        /// </summary>
        private bool m_bBlocked;
        private bool m_bSelected;
        private bool m_bEnabled = true;
        private bool m_bExpanded;

        /// <summary>
        /// X position of the text; 20 for top-level nodes, switched to 30 by the ParentNode setter.
        /// It also limits whether the bullet fits to the left of the text.
        /// </summary>
        private int m_textIndention;
        private Size m_textMargin = new Size(2, 0);
        /// <summary>
        /// Cached text measurement written by DrawParentText and CalculateTextWidth; a zero width
        /// tells MinWidth that nothing has been measured yet.
        /// </summary>
        private SizeF m_textSize;

        /// <summary>
        /// The sibling links are kept by AddChild and RemoveChild. Both drawing paths treat a null
        /// nextSibling as the last child and draw the rounded bottom.
        /// </summary>
        private TreeNode parentNode;
        private TreeNode nextSibling;
        private TreeNode previousSibling;

        private NodeList m_nodeList;

        private ToolTip m_toolTip;

        /// <summary>
        /// The toggle button is created once by InitToggleButton and stays disabled until a child
        /// is added.
        /// </summary>
        private BitmapButton m_toggleButton;

        /// <summary>
        /// Height of a child row; DrawChild also uses it as the diameter of the rounded bottom
        /// corners.
        /// </summary>
        public const int NodeHeight = 16;

        #endregion

        #region events

        /// <summary>
        /// TreeNodeClicked fires on every click, even while disabled, with the original sender.
        /// TreeNodeExpanded fires only after the toggle button flips Expanded, with this node as
        /// sender.
        /// </summary>
        public event EventHandler TreeNodeClicked;
        public event EventHandler TreeNodeExpanded;

        #endregion

        #region constructors

        /// <summary>
        /// Default constructor. Initializes the node with the given text.
        /// Parameter bShowToggleButton is used to determine whether the
        /// toggle button should be shown.
        /// </summary>
        /// <param name="text">Caption of the node</param>
        /// <param name="bShowToggleButton">True if the toggle button should be shown</param>
        public TreeNode(string text, bool bShowToggleButton)
            : base()
        {
            // Runs first so the handlers exist. It sets the initial size before it subscribes
            // SizeChanged, so TreeNode_SizeChanged, which dereferences m_toggleButton, cannot run
            // before InitToggleButton creates the button below.
            InitializeComponent();

            m_nodeList = new NodeList();
            m_toolTip = new ToolTip();
            // ShowAlways lets the tooltip appear even when the form is not active; it waits 800 ms
            // before showing.
            m_toolTip.ShowAlways = true;
            m_toolTip.InitialDelay = 800;

            // The tooltip gets the full caption but starts inactive. DrawChildText turns it on
            // only when it has to shorten the caption. With null text nothing is set and the
            // tooltip stays unused.
            if (text != null)
            {
                this.Text = text;
                m_toolTip.SetToolTip(this, this.Text);
                m_toolTip.Active = false;
            }

            m_textIndention = 20;
            // LoadFonts reads this.Font. LoadBitmaps must run before InitToggleButton, because the
            // button takes its arrow images from the bitmap fields.
            LoadFonts();
            LoadBitmaps();
            
            InitToggleButton();
            // The button is always created and positioned; this only hides it. MinWidth counts its
            // width only while it is visible.
            m_toggleButton.Visible = bShowToggleButton;

            // UserPaint with double buffering makes OnPaint do all the drawing without flicker.
            // ResizeRedraw repaints on every resize, because every layout is computed from the
            // current client size.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
        }

        #endregion

        #region dispose

        protected override void Dispose(bool disposing)
        {
            // SafeDisposeFont nulls each field, so a repeated Dispose or a later Font change skips
            // fonts already released.
            DisposeFonts();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TreeNode
            // 
            this.Name = "TreeNode";
            this.Size = new System.Drawing.Size(150, 133);
            this.SizeChanged += new System.EventHandler(TreeNode_SizeChanged);
            this.MouseEnter += new System.EventHandler(TreeNode_MouseEnter);
            this.MouseLeave += new System.EventHandler(TreeNode_MouseLeave);
            this.Click += new EventHandler(TreeNode_Click);
            this.ResumeLayout(false);

        }

        #endregion

        #region font and bitmap loading

        private void LoadFonts()
        {
            // Child text is one point smaller and header text four points larger than the base
            // font; for example, 8.25 pt gives 7.25 pt for children and 12.25 pt for headers.
            m_childFont = new Font(this.Font.FontFamily, this.Font.Size - 1);
            m_childFontUnderlined = new Font(m_childFont, FontStyle.Underline);

            m_parentFont = new Font(this.Font.FontFamily, this.Font.Size + 4);
            m_parentFontUnderlined = new Font(m_parentFont, FontStyle.Underline);

            if (m_childFont == null)
            {
                m_childFont = this.Font;
            }

            if (m_childFontUnderlined == null)
            {
                m_childFontUnderlined = this.Font;
            }

            if (m_parentFont == null)
            {
                m_parentFont = this.Font;
            }

            if (m_parentFontUnderlined == null)
            {
                m_parentFontUnderlined = this.Font;
            }
        }

        private void DisposeFonts()
        {
            SafeDisposeFont(ref m_parentFont);
            SafeDisposeFont(ref m_parentFontUnderlined);
            SafeDisposeFont(ref m_childFont);
            SafeDisposeFont(ref m_childFontUnderlined);
        }

        /// <summary>
        /// The ref parameter lets the caller's field be set to null, so the same font is never
        /// disposed twice.
        /// </summary>
        private static void SafeDisposeFont(ref Font font)
        {
            if (font != null)
            {
                font.Dispose();
                font = null;
            }
        }

        private void LoadBitmaps()
        {
            this.m_selectedParentLeft = Resources.MenuParentActiveLeft;
            this.m_selectedParentRight = Resources.MenuParentActiveRight;
            this.m_selectedParentSlice = Resources.MenuParentActiveSlice;

            this.m_unselectedParentSlice = Resources.MenuParentInactiveSlice;

            this.m_shadowRightTop = Resources.MenuShadowRightTop;
            this.m_shadowRightSlice = Resources.MenuShadowRightSlice;
            this.m_shadowBottomLeft = Resources.MenuShadowBottomLeft;
            this.m_shadowBottomRight = Resources.MenuShadowBottomRight;
            this.m_shadowBottomSlice = Resources.MenuShadowBottomSlice;

            this.m_childBottomLeft = Resources.MenuChildBottomLeft;
            this.m_childBottomRight = Resources.MenuChildBottomRight;
            this.m_childBottomSlice = Resources.MenuChildBottomSlice;
            this.m_childLeftSlice = Resources.MenuChildLeft;
            this.m_childRightSlice = Resources.MenuChildRight;
            this.m_childTopLeft = Resources.MenuChildTopLeft;
            this.m_childTopRight = Resources.MenuChildTopRight;
            this.m_childTopSlice = Resources.MenuChildTopSlice;

            this.m_bulletPoint = Resources.Bulletpoint;

            this.m_treeUpActive = Resources.TreeUpActive;
            this.m_treeUpPressed = Resources.TreeUpPressed;
            this.m_treeDownActive = Resources.TreeDownActive;
            this.m_treeDownInactive = Resources.TreeDownInactive;
            this.m_treeDownPressed = Resources.TreeDownPressed;
        }
        #endregion

        #region overloaded methods

        /// <summary>
        /// Handles the OnPaint event from the base class.
        /// If this node has no parent, it will paint itself
        /// as a parent node. Otherwise it will be painted
        /// as a child node.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Hidden nodes skip painting, which is the case for children of a collapsed header.
            if (!this.Visible)
            {
                return;
            }

            //Paint different depending on whether this node
            //has a parent
            if (this.parentNode == null)
            {
                // The textured path dereferences bitmap fields without checking them, so a missing
                // resource throws here. The catch then redraws the node with plain shapes and
                // colours.
                try
                {
                    DrawParentTextured(e.Graphics);
                }
                catch (Exception)
                {
                    DrawParent(e.Graphics);
                }
            }
            else
            {
                try
                {
                    DrawChildTextured(e.Graphics);
                }
                catch (Exception)
                {
                    DrawChild(e.Graphics);
                }
            }
        }

        #endregion

        #region collapsed drawing methods

        /// <summary>
        /// Draws a parent node.
        /// Parent nodes are boxes which act
        /// like group wrappers for child nodes.
        /// </summary>
        /// <param name="g">Graphics object to be used to render the control</param>
        private void DrawParent(Graphics g)
        {
            // Example: a 150x40 client area gives bounds X 5, Y 5, width 140, height 30, then
            // height 29, so the box bottom is at y 34.
            Rectangle bounds = this.ClientRectangle;
            bounds.Inflate(-5, -5);         //Leave some room around the box
            bounds.Height -= 1;             //Leave some room for a single black line on the bottom


            // While expanded, the area from the box bottom to the panel bottom is filled with the
            // child colour and given green side lines, so the header visually opens into the first
            // child row below it.
            if (this.Expanded)
            {
                using (Brush brush = new SolidBrush(m_childBackground))
                {
                    g.FillRectangle(brush, bounds.Left + 1, bounds.Bottom,
                        bounds.Right - bounds.Left - 2, this.ClientRectangle.Bottom - bounds.Bottom);
                }

                // The pairs p[0]-p[1] and p[2]-p[3] are the left line at Left+1 and the right line
                // at Right-2, both running from the box bottom to the panel bottom.
                Point[] p = new[]
                {
                    new Point(bounds.Left + 1, bounds.Bottom),
                    new Point(bounds.Left + 1, this.ClientRectangle.Bottom),
                    new Point(bounds.Right - 2, bounds.Bottom),
                    new Point(bounds.Right - 2, this.ClientRectangle.Bottom),
                };

                using (Brush brush = new SolidBrush(m_childBorder))
                {
                    using (Pen pen = new Pen(brush, 1F))
                    {
                        g.DrawLine(pen, p[0], p[1]);
                        g.DrawLine(pen, p[2], p[3]);
                    }
                }
            }

            // The box is drawn after the strip so its outline stays on top at the seam.
            using (Brush brush = new SolidBrush(m_parentBackground))
            {
                g.FillRectangle(brush, bounds);
            }

            using (Pen pen = new Pen(m_parentBorder))
            {
                g.DrawRectangle(pen, bounds);
            }

            DrawParentText(g);
        }

        /// <summary>
        /// Draws a child node
        /// Child nodes have a green border and sit
        /// in their parent node.
        /// </summary>
        /// <param name="g">Graphics object to render the control with</param>
        private void DrawChild(Graphics g)
        {
            // Rows are inset 6 pixels left and right and use the full height.
            Rectangle frame = this.ClientRectangle;
            frame.Inflate(-6, 0);

            // The selected colour applies only to the row body; the rounded foot of the last child
            // always uses the plain child colour.
            Color background = this.Selected ? m_childBackgroundSelected : m_childBackground;

            // Last-child example with height 24 (16 + 8): two quarter pies of diameter 16 fill the
            // bottom-left (90 to 180 degrees) and bottom-right (0 to 90 degrees) corners. A band 8
            // high between x+8 and right-8 joins them, and the body covers the top 16 pixels.
            if (this.nextSibling == null)
            {
                using (Brush brush = new SolidBrush(m_childBackground))
                {
                    g.FillPie(brush, frame.Left, frame.Bottom - NodeHeight,
                        NodeHeight, NodeHeight, 90, 90);

                    g.FillPie(brush, frame.Right - NodeHeight, frame.Bottom - NodeHeight,
                        NodeHeight, NodeHeight, 0, 90);

                    g.FillRectangle(brush, frame.X + 8, frame.Bottom - NodeBottomHeight,
                        frame.Width - 16, 8);
                }

                using (Brush brush = new SolidBrush(background))
                {
                    g.FillRectangle(brush, frame.X, frame.Y, frame.Width,
                        frame.Height - NodeBottomHeight);
                }
            }
            else
            {
                using (Brush brush = new SolidBrush(background))
                {
                    g.FillRectangle(brush, frame);
                }
            }

            using (Brush brush = new SolidBrush(m_childBorder))
            {
                using (Pen pen = new Pen(brush, 1F))
                {
                    // Inner rows get straight side lines over the full height. The last row's side
                    // lines stop NodeBottomHeight short, a bottom line joins the two corner radii,
                    // and arcs close the corners.
                    if (this.nextSibling != null)
                    {
                        g.DrawLine(pen, frame.Left, frame.Top, frame.Left, frame.Bottom - 1);
                        g.DrawLine(pen, frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom - 1);
                    }
                    else
                    {
                        g.DrawLine(pen, frame.Left, frame.Top, frame.Left, frame.Bottom - 1 - NodeBottomHeight);
                        g.DrawLine(pen, frame.Right - 1, frame.Top, frame.Right - 1, frame.Bottom - 1 - NodeBottomHeight);
                        g.DrawLine(pen, frame.Left + 8, frame.Bottom - 1, frame.Right - 8, frame.Bottom - 1);

                        g.DrawArc(pen, frame.Left, frame.Bottom - 1 - NodeHeight,
                            NodeHeight, NodeHeight, 90, 90);

                        g.DrawArc(pen, frame.Right - NodeHeight, frame.Bottom - 1 - NodeHeight,
                            NodeHeight - 1, NodeHeight, 0, 90);
                    }
                }
            }

            DrawChildText(g, frame);
        }
        #endregion

        #region textured drawing methods

        /// <summary>
        /// Draws the shadow and frame pieces over the whole node first, then the box inside them.
        /// Example with a 150x40 client area, a 4-pixel-high top-left corner and a 3-pixel-wide
        /// shadow corner: rect becomes (3,0,144,40), then (3,4,144,32), and finally 141 wide.
        /// </summary>
        private void DrawParentTextured(Graphics g)
        {
            if (g != null)
            {
                Rectangle rect = this.ClientRectangle;

                rect.Inflate(-3, 0);
                DrawShadowTextured(g, rect);

                // Inflate with a negative height shrinks both the top and the bottom by the corner
                // height, leaving room for the shadow or frame pieces underneath.
                rect.Inflate(0, -this.m_childTopLeft.Height);
                rect.Width -= this.m_shadowRightTop.Width;
                DrawBackgroundTextured(g, rect);

                DrawParentText(g);
            }
        }

        /// <summary>
        /// Fills the header box from the skin slices stretched to the box height and outlines it in
        /// black. With no middle slice it falls back to a flat draw of the whole node.
        /// </summary>
        private void DrawBackgroundTextured(Graphics g, Rectangle rect)
        {
            if (g != null)
            {
                Bitmap left = null;
                Bitmap middle = null;
                Bitmap right = null;

                bool selected = this.Selected;

                left = selected ? this.m_selectedParentLeft : null;
                middle = selected ? this.m_selectedParentSlice : this.m_unselectedParentSlice;
                right = selected ? this.m_selectedParentRight : null;

                if (middle == null)
                {
                    DrawParent(g);
                    return;
                }

                // AdaptBitmapHeight replaces only these local variables with stretched copies; the
                // fields keep the original resources. A null cap stays null.
                AdaptBitmapHeight(ref left, rect.Height);
                AdaptBitmapHeight(ref middle, rect.Height);
                AdaptBitmapHeight(ref right, rect.Height);

                bool drawCornerBitmap = false;

                // Caps are drawn only when both exist, which only happens while selected. The
                // middle tiling is then narrowed by their widths so it fills just the gap between
                // them.
                if (left != null && right != null)
                {
                    g.DrawImage(left, rect.X + 1, rect.Y, left.Width, left.Height);
                    g.DrawImage(right, rect.Right - right.Width - 1, rect.Y, right.Width, right.Height);

                    drawCornerBitmap = true;
                }

                using (TextureBrush brush = new TextureBrush(middle,
                    new Rectangle(0, 0, middle.Width, middle.Height)))
                {
                    // Moving the texture origin to the box top makes the first tile start at the
                    // box edge instead of the panel origin. TileFlipY mirrors alternate tiles so
                    // the vertical seams match.
                    brush.TranslateTransform(0, rect.Y);
                    brush.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipY;
                    int CornerLeftWidth = drawCornerBitmap && selected ? left.Width : 0;
                    int CornerRightWidth = drawCornerBitmap && selected ? right.Width : 0;

                    g.FillRectangle(brush, rect.X + CornerLeftWidth, rect.Y,
                        rect.Width - (CornerLeftWidth + CornerRightWidth), rect.Height);
                }

                using (Pen pen = new Pen(Color.Black, 1.0F))
                {
                    // The pen draws one pixel beyond the given size, so width and height are
                    // reduced by one to keep the outline inside rect.
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
        }


        /// <summary>
        /// Draws the right-hand shadow, and below the header either the top of the child frame
        /// (when expanded) or the bottom shadow (when collapsed). If any needed piece is null it
        /// draws nothing at all.
        /// </summary>
        private void DrawShadowTextured(Graphics g, Rectangle rect)
        {
            if (g != null)
            {
                if (this.m_shadowBottomLeft == null
                    || this.m_shadowBottomRight == null
                    || this.m_shadowBottomSlice == null
                    || this.m_shadowRightSlice == null
                    || this.m_shadowRightTop == null
                    || this.m_childTopLeft == null
                    || this.m_childTopRight == null
                    || this.m_childTopSlice == null)
                {
                    return;
                }
                // Moves the area down by the top-corner height so the shadow starts below the box
                // top, offset like a drop shadow.
                rect.Height -= this.m_childTopLeft.Height;
                rect.Offset(0, this.m_childTopLeft.Height);
                g.DrawImage(this.m_shadowRightTop, rect.Right - this.m_shadowRightTop.Width, rect.Y,
                    this.m_shadowRightTop.Width, this.m_shadowRightTop.Height);

                using (TextureBrush brush = new TextureBrush(this.m_shadowRightSlice,
                    new Rectangle(0, 0, this.m_shadowRightSlice.Width, this.m_shadowRightSlice.Height)))
                {
                    brush.TranslateTransform(rect.Right - this.m_shadowRightSlice.Width, 0);
                    // The right slice runs from under the shadow corner and stops short of the
                    // bottom pieces by the corner height.
                    g.FillRectangle(brush, rect.Right - this.m_shadowRightSlice.Width,
                        rect.Top + this.m_shadowRightTop.Height, this.m_shadowRightSlice.Width,
                        rect.Height - (this.m_shadowRightTop.Height + this.m_childTopLeft.Height));
                }

                // Expanded headers end in the opening of the child frame, so the first child row
                // continues it directly.
                if (this.Expanded)
                {
                    g.DrawImage(this.m_childTopLeft, rect.X, rect.Bottom - this.m_childTopLeft.Height,
                        this.m_childTopLeft.Width, this.m_childTopLeft.Height);

                    g.DrawImage(this.m_childTopRight, rect.Right - this.m_childTopRight.Width, rect.Bottom - this.m_childTopRight.Height,
                        this.m_childTopRight.Width, this.m_childTopRight.Height);

                    using (TextureBrush brush = new TextureBrush(this.m_childTopSlice,
                        new Rectangle(0, 0, this.m_childTopSlice.Width, this.m_childTopSlice.Height)))
                    {
                        brush.TranslateTransform(0, rect.Bottom - this.m_childTopSlice.Height);
                        brush.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipY;
                        int left = this.m_childTopLeft.Width;
                        int right = this.m_childTopRight.Width;

                        g.FillRectangle(brush, rect.X + left, rect.Bottom - this.m_childTopSlice.Height,
                            rect.Width - (left + right), this.m_childTopSlice.Height);
                    }
                }
                else
                {
                    g.DrawImage(this.m_shadowBottomLeft, rect.X, rect.Bottom - this.m_shadowBottomLeft.Height,
                        this.m_shadowBottomLeft.Width, this.m_shadowBottomLeft.Height);

                    g.DrawImage(this.m_shadowBottomRight, rect.Right - this.m_shadowBottomRight.Width,
                        rect.Bottom - this.m_shadowBottomRight.Height,
                        this.m_shadowBottomRight.Width, this.m_shadowBottomRight.Width);

                    using (TextureBrush brush = new TextureBrush(this.m_shadowBottomSlice,
                        new Rectangle(0, 0, this.m_shadowBottomSlice.Width, this.m_shadowBottomSlice.Height)))
                    {
                        brush.TranslateTransform(0, rect.Bottom - this.m_shadowBottomSlice.Height);
                        int left = this.m_shadowBottomLeft.Width;
                        int right = this.m_shadowBottomRight.Width;

                        g.FillRectangle(brush, rect.X + left, rect.Bottom - this.m_shadowBottomSlice.Height,
                            rect.Width - (left + right), this.m_shadowBottomSlice.Height);
                    }
                }
            }
        }


        /// <summary>
        /// Draws a row from tiled side slices and a solid fill, and adds the bottom corners and
        /// slice for the last child. The textured header is not selection-dependent here; the
        /// bullet in DrawChildText marks the selection.
        /// </summary>
        private void DrawChildTextured(Graphics g)
        {
            if (g != null)
            {
                Bitmap left = m_childLeftSlice;
                Bitmap right = m_childRightSlice;

                // The row is narrowed by how much wider each top corner is than its side slice, so
                // the slices line up under the frame opening drawn by the header. Example: a
                // 10-wide corner over a 4-wide slice gives 6, so X moves from 3 to 9.
                int cornerWidthLeft = this.m_childTopLeft.Width - m_childLeftSlice.Width;
                int cornerWidthRight = this.m_childTopRight.Width - m_childRightSlice.Width;
                Rectangle rect = this.ClientRectangle;
                rect.Inflate(-3, 0);

                rect.X += cornerWidthLeft;
                rect.Width -= (cornerWidthLeft + cornerWidthRight);

                AdaptBitmapHeight(ref left, rect.Height);
                AdaptBitmapHeight(ref right, rect.Height);

                int slicesHeight = rect.Height;

                // Y positions use rect.Height as the bottom edge, which matches rect.Bottom
                // because the client rectangle starts at y 0 and the inset is horizontal only. The
                // side slices and fill are then shortened by the corner height to sit above the
                // bottom pieces.
                if (nextSibling == null)
                {
                    g.DrawImage(this.m_childBottomLeft, rect.X, rect.Height - this.m_childBottomLeft.Height,
                        this.m_childBottomLeft.Width, this.m_childBottomLeft.Height);

                    g.DrawImage(this.m_childBottomRight, rect.Right - this.m_childBottomRight.Width,
                        rect.Height - this.m_childBottomRight.Height,
                        this.m_childBottomRight.Width, this.m_childBottomRight.Height);

                    slicesHeight -= this.m_childBottomLeft.Height;

                    using (TextureBrush brush = new TextureBrush(this.m_childBottomSlice,
                        new Rectangle(0, 0, this.m_childBottomSlice.Width, this.m_childBottomSlice.Height)))
                    {
                        brush.TranslateTransform(0, (rect.Height - this.m_childBottomSlice.Height));
                        // The corner width variables are reused here for the bottom corners, which
                        // can differ from the top ones.
                        cornerWidthLeft = this.m_childBottomLeft.Width;
                        cornerWidthRight = this.m_childBottomRight.Width;

                        g.FillRectangle(brush, rect.X + cornerWidthLeft,
                            rect.Height - this.m_childBottomSlice.Height,
                            rect.Width - (cornerWidthLeft + cornerWidthRight),
                            this.m_childBottomSlice.Height);
                    }
                }

                // Each texture is translated to its column so tiling starts at that column's left
                // edge rather than at x 0.
                using (TextureBrush brush = new TextureBrush(this.m_childLeftSlice,
                    new Rectangle(0, 0, this.m_childLeftSlice.Width, this.m_childLeftSlice.Height)))
                {
                    brush.TranslateTransform(rect.X, 0);
                    g.FillRectangle(brush, rect.X, rect.Y,
                        this.m_childLeftSlice.Width, slicesHeight);
                }

                using (TextureBrush brush = new TextureBrush(this.m_childRightSlice,
                    new Rectangle(0, 0, this.m_childRightSlice.Width, this.m_childRightSlice.Height)))
                {
                    brush.TranslateTransform(rect.Right - this.m_childRightSlice.Width, 0);
                    g.FillRectangle(brush, rect.Right - this.m_childRightSlice.Width, rect.Y,
                        this.m_childRightSlice.Width, slicesHeight);
                }

                using (SolidBrush brush = new SolidBrush(this.m_childBackground))
                {
                    g.FillRectangle(brush, rect.X + this.m_childLeftSlice.Width, rect.Y,
                        rect.Width - (this.m_childLeftSlice.Width + this.m_childRightSlice.Width), slicesHeight);
                }

                // The text layout gets the narrowed rect, so shortening is measured against the
                // visible row width.
                DrawChildText(g, rect);
            }
        }
        #endregion

        #region text drawer methods

        /// <summary>
        /// Draws parent text
        /// </summary>
        /// <param name="g">Graphics object to be used for drawing</param>
        private void DrawParentText(Graphics g)
        {
            // Hover switches to the underlined font. The measurement is cached for MinWidth.
            // Example: a height of 40 and a text height of 19 give top = 10.
            Font font = this.m_bMouseOver ? this.m_parentFontUnderlined : this.m_parentFont;
            this.m_textSize = g.MeasureString(Text, font);
            int left = this.m_textIndention;
            int top = (this.Height - (int)this.m_textSize.Height) / 2;

            // A selected header first draws a copy in ForeColor, offset by 2 pixels, as a shadow;
            // the white text on top comes next.
            if (this.Selected)
            {
                using (SolidBrush brush = new SolidBrush(this.ForeColor))
                {
                    g.DrawString(Text, font, brush, left + 2, top + 2);
                }
            }

            Color textForeColor = SystemColors.GrayText;
            if (this.Enabled)
            {
                textForeColor = this.Selected ? Color.White : this.ForeColor;
            }
            using (SolidBrush brush = new SolidBrush(textForeColor))
            {
                g.DrawString(Text, font, brush, left, top);
            }
        }

        /// <summary>
        /// Draws child text
        /// </summary>
        private void DrawChildText(Graphics g, Rectangle clientRect)
        {
            // Child text sits at y 0 from the indentation. When selected, the bullet is drawn
            // right-aligned just before the text and 3 pixels down, and only if it fits inside the
            // indentation. For example, an indentation of 30 and a bullet 8 wide put it at x 22.
            if (g != null)
            {
                int left = this.m_textIndention;
                int height = 0;
                Size bulletTextMargin = new Size(0, 3);

                if (this.Selected && this.m_bulletPoint != null && this.m_textIndention > this.m_bulletPoint.Width + bulletTextMargin.Width)
                {
                    g.DrawImage(m_bulletPoint, left - m_bulletPoint.Width - bulletTextMargin.Width,
                        height + bulletTextMargin.Height, m_bulletPoint.Width, m_bulletPoint.Height);
                }

                Color textForeColor = SystemColors.GrayText;
                if (this.Enabled)
                {
                    // Enabled rows show ForeColor on hover or when selected and gray otherwise;
                    // disabled rows use the system gray-text colour.
                    textForeColor = (this.m_bMouseOver || this.Selected) ? this.ForeColor : Color.Gray;
                }
                using (SolidBrush brush = new SolidBrush(textForeColor))
                {

                    // Room for text is the row width minus 8 on the right and the indentation; for
                    // example, 138 - 8 - 30 leaves 100 pixels.
                    int minTextWidth = clientRect.Width - 8 - left;

                    SizeF size = g.MeasureString(this.Text, this.m_childFont);

                    // The measured size keeps its single-line height, so textFit counts the
                    // characters that fit on one line of the reduced width. Example: if 20 fit,
                    // the first 17 are shown followed by "...". With 3 or fewer, the caption is
                    // just cut, and the tooltip is switched on to show the full caption.
                    if (size.Width > minTextWidth)
                    {
                        size.Width = minTextWidth;

                        int textFit;
                        int textLinesFilled;

                        g.MeasureString(this.Text, this.m_childFont, size, StringFormat.GenericDefault,
                            out textFit, out textLinesFilled);

                        string trimmedText = this.Text;
                        if (textFit > 3)
                        {
                            trimmedText = string.Format("{0}...", this.Text.Substring(0, textFit - 3));
                        }
                        else
                        {
                            trimmedText = this.Text.Substring(0, textFit);
                        }

                        this.m_toolTip.Active = true;

                        g.DrawString(trimmedText, this.m_childFont, brush, left, height);
                    }
                    else
                    {
                        this.m_toolTip.Active = false;
                        g.DrawString(this.Text, this.m_childFont, brush, left, height);
                    }
                }
            }
        }
        #endregion

        #region misc. drawing methods

        /// <summary>
        /// Calculates the width of the text contained in this node
        /// </summary>
        private void CalculateTextWidth()
        {
            // Used by MinWidth before the first paint. Getting the Handle creates the window
            // handle if needed; the font is chosen the same way the painting paths choose it.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                if (this.parentNode == null)
                {
                    this.m_textSize = g.MeasureString(Text, this.m_parentFont);
                }
                else
                {
                    this.m_textSize = g.MeasureString(Text, this.m_childFont);
                }
            }
        }

        /// <summary>
        /// Returns a copy stretched to the given height at the same width through
        /// GetThumbnailImage, replacing only the caller's variable. A null bitmap or a matching
        /// height leaves it untouched. Each stretched call creates a new bitmap.
        /// </summary>
        private static void AdaptBitmapHeight(ref Bitmap bitmap, int height)
        {
            if (bitmap == null)
            {
                return;
            }

            if (bitmap.Height != height)
            {
                bitmap = (Bitmap)bitmap.GetThumbnailImage(bitmap.Width, height, null, IntPtr.Zero);
            }
        }
        #endregion

        #region event handlers

        private void ButtonToggle_Click(object sender, System.EventArgs e)
        {
            // The Expanded setter forces false when there are no children, so the event can fire
            // without the node changing state.
            Expanded = !Expanded;
            if (TreeNodeExpanded != null)
            {
                TreeNodeExpanded(this, e);
            }
        }

        /// <summary>
        /// Handles the Click event of this control. Notifies the
        /// tree node expander and notifies external listeners.
        /// </summary>
        private void TreeNode_Click(Object sender, System.EventArgs e)
        {
            // This Enabled is the node's own property, not Control.Enabled, so clicks keep
            // arriving while it is false. Disabled nodes still notify listeners but don't expand.
            // Expand runs before the listeners, so it sees the selection as it was before they
            // react.
            if (Enabled)
            {
                Expand();
            }
            //Call external listeners
            if (TreeNodeClicked != null)
            {
                TreeNodeClicked(sender, e);
            }
        }

        /// <summary>
        /// Handles the MouseEnter event of this control
        /// </summary>
        private void TreeNode_MouseEnter(System.Object sender, System.EventArgs e)
        {
            // No hover state for disabled nodes; leaving always clears it so a node disabled while
            // hovered doesn't stay underlined.
            if (this.Enabled)
            {
                m_bMouseOver = true;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Handles the MouseLeave event of this control
        /// </summary>
        private void TreeNode_MouseLeave(System.Object sender, System.EventArgs e)
        {
            m_bMouseOver = false;
            this.Invalidate();
        }

        /// <summary>
        /// Handles the SizeChanged event of this control
        /// </summary>
        private void TreeNode_SizeChanged(System.Object sender, System.EventArgs e)
        {
            // Only Y is recomputed; the button keeps its X, and the right anchor moves it with the
            // right edge.
            Point pos = this.m_toggleButton.Location;
            //We want the toggle button centered vertically.

            pos.Y = (this.Height - this.m_toggleButton.Height) / 2;
            this.m_toggleButton.Location = pos;

            //Mimic the width for all child nodes
            Size childSize = this.Size;
            // Children take this node's width and keep their own heights, so the last child's
            // extra foot height survives.
            foreach (TreeNode child in this.m_nodeList)
            {
                childSize.Height = child.Height;
                child.Size = childSize;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Determines whether the node is expanded. I.e. lists its children nodes.
        /// Note that if there are no children, this property is always false.
        /// </summary>
        public bool Expanded
        {
            // Setting Expanded shows or hides every child, swaps the arrow images and repaints,
            // even when the value doesn't change.
            get
            {
                return this.m_bExpanded;
            }
            set
            {
                //Overrides this if there are no nodes to expand
                if (value && this.m_nodeList.Count == 0)
                {
                    value = false;
                }

                m_bExpanded = value;
                ShowChildNodes(value);
                UpdateToggleButton();

                this.Invalidate();
            }
        }

        /// <summary>
        /// Determines whether the node is enabled
        /// </summary>
        public bool Enabled
        {
            // The effective state is the stored flag and not blocked. This property hides
            // Control.Enabled, so the panel itself stays enabled in Windows Forms.
            get
            {
                return this.m_bEnabled && !this.m_bBlocked;
            }
            set
            {
                // A blocked node stores false, so enabling it has no effect until Blocked is
                // cleared and Enabled is set again.
                m_bEnabled = value && !this.m_bBlocked;

                // Disabling collapses this node and deselects all children. The children receive
                // the raw value, so their own Blocked flags decide their state.
                if (!value)
                {
                    this.Expanded = false;
                }

                foreach (TreeNode child in m_nodeList)
                {
                    if (!value)
                    {
                        child.Selected = false;
                    }
                    child.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Determines whether this node is blocked.
        /// </summary>
        public bool Blocked
        {
            get
            {
                return this.m_bBlocked;
            }
            set
            {
                // Only stores the flag; Enabled reads it at once, but an existing selection or
                // m_bEnabled is not changed.
                this.m_bBlocked = value;
            }
        }

        /// <summary>
        /// Determines whether this node or any of its child nodes are selected.
        /// </summary>
        public bool Selected
        {
            // A node counts as selected if its own flag is set or any child is selected, through
            // the children's getters. A header therefore draws as selected while one of its rows
            // is.
            get
            {
                bool selectedChild = false;

                foreach (TreeNode child in m_nodeList)
                {
                    if (child.Selected)
                    {
                        selectedChild = true;
                        break;
                    }
                }

                return this.m_bSelected || selectedChild;
            }
            set
            {
                //Nodes are not allowed to select themselves, if they are blocked.

                if (value && this.m_bBlocked)
                {
                    return;
                }

                m_bSelected = value;

                this.Invalidate();
            }
        }

        /// <summary>
        /// Example: 60-pixel text gives 4 + 60 = 64. A visible 16-wide toggle adds 4 + 16, giving
        /// 84. A 5-wide left slice with an indentation of 20 adds 20, giving 104. A 5-wide right
        /// slice brings it to 109.
        /// </summary>
        public int MinWidth
        {
            get
            {
                if (this.m_textSize.Width == 0.0f)
                {
                    CalculateTextWidth();
                }
                int width = (2 * m_textMargin.Width + (int)m_textSize.Width);

                if (this.m_toggleButton.Visible)
                {
                    width += (2 * this.m_textMargin.Width + this.m_toggleButton.Width);
                }

                if (this.m_childLeftSlice != null)
                {
                    width += Math.Max(this.m_textIndention, this.m_childLeftSlice.Width);
                }
                else
                {
                    width += this.m_textIndention;
                }

                if (this.m_childRightSlice != null)
                {
                    width += this.m_childRightSlice.Width;
                }

                return width;
            }
        }

        /// <summary>
        /// Hides Control.Font so the derived fonts are rebuilt. Assigning through a base Control
        /// reference uses the base property and skips that rebuild.
        /// </summary>
        public new Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                DisposeFonts();
                base.Font = value;
                LoadFonts();
            }
        }

        /// <summary>
        /// Hides Control.Tag with a typed cast; a tag of any other type set through the base
        /// property makes this getter throw.
        /// </summary>
        public TreeTag<Device> Tag
        {
            get
            {
                return (TreeTag<Device>)base.Tag;
            }
            set
            {
                base.Tag = value;
            }
        }

        public NodeList Nodes
        {
            get
            {
                return this.m_nodeList;
            }
        }

        /// <summary>
        /// Setting a parent turns the node into a child row: indentation 30 and height NodeHeight.
        /// It doesn't add the node to the parent's list; AddChild does that and calls this.
        /// </summary>
        public TreeNode ParentNode
        {
            get
            {
                return this.parentNode;
            }
            set
            {
                parentNode = value;
                m_textIndention = 30;

                this.Size = new Size(this.Width, NodeHeight);
            }
        }

        /// <summary>
        /// Plain setters used by RemoveChild; AddChild writes the fields directly.
        /// </summary>
        public TreeNode NextSibling
        {
            get
            {
                return this.nextSibling;
            }
            set
            {
                this.nextSibling = value;
            }
        }

        public TreeNode PreviousSibling
        {
            get
            {
                return this.previousSibling;
            }
            set
            {
                this.previousSibling = value;
            }
        }

        #endregion
        #region public m_nodeList manipulation methods

        /// <summary>
        /// Adds a child node. this node will be the parent node of the added node.
        /// </summary>
        /// <param name="node">Node to be added</param>
        public void AddChild(TreeNode node)
        {
            // Null is ignored. The former last child shrinks to NodeHeight because it no longer
            // draws the foot. The new node ends up 24 high (16 from the ParentNode setter plus 8).
            // It copies Left and Width, is visible only if this node is expanded, and enables the
            // toggle. It is not added to any Controls collection and its Top is not set here.
            if (node != null)
            {
                node.ParentNode = this;
                TreeNode siblingNode = null;
                if (this.m_nodeList.Count > 0 && this.m_nodeList[this.m_nodeList.Count - 1] != null)
                {
                    siblingNode = this.m_nodeList[this.m_nodeList.Count - 1];
                    siblingNode.nextSibling = node;
                    siblingNode.Height = NodeHeight;
                }

                node.previousSibling = siblingNode;
                node.Left = this.Left;
                node.Height += NodeBottomHeight;
                node.Width = this.Width;
                node.Visible = Expanded;
                this.m_nodeList.Add(node);

                if (this.m_toggleButton != null)
                {
                    this.m_toggleButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Removes a child node from this node. If the node is not
        /// a child node of this node, no action is taken.
        /// </summary>
        /// <param name="node">Node to be removed from this node</param>
        public void RemoveChild(TreeNode node)
        {
            if (node != null)
            {
                if (this.m_nodeList.Contains(node))
                {
                    // Fix next nodes connections
                    int index = this.m_nodeList.IndexOf(node);
                    TreeNode prevNode = null;
                    TreeNode nextNode = null;
                    if (index > 0)
                    {
                        prevNode = this.m_nodeList[index - 1];
                    }
                    if (index < this.m_nodeList.Count - 1)
                    {
                        nextNode = this.m_nodeList[index + 1];
                    }
                    // When a previous node exists, it is linked to the following node, or to null
                    // if the removed node was last, and the following node links back to it.
                    if (prevNode != null)
                    {
                        prevNode.NextSibling = nextNode;
                        if (nextNode != null)
                        {
                            nextNode.PreviousSibling = prevNode;
                        }
                    }

                    // Remove child Node
                    this.m_nodeList.Remove(node);

                    // Fix last node, if m_nodeList Count is larger than 0
                    if (this.m_nodeList.Count > 0)
                    {
                        // The new last child gets the foot height, for example 16 + 8 = 24. If the
                        // removed node wasn't last, this rewrites the same value.
                        this.m_nodeList[this.m_nodeList.Count - 1].Height = NodeHeight + NodeBottomHeight;
                    }
                }

                // Runs whether or not the node was found, so the toggle is enabled exactly while
                // children remain.
                if (this.m_toggleButton != null)
                {
                    //Disable toggle button if there are no m_nodeList
                    this.m_toggleButton.Enabled = this.Nodes.Count > 0;
                }
            }
        }

        /// <summary>
        /// Helper method which shows child m_nodeList
        /// </summary>
        /// <param name="bShow">Determines whether to show or
        /// hide the child m_nodeList</param>
        private void ShowChildNodes(bool bShow)
        {
            // Visibility also controls painting, because OnPaint returns early for hidden nodes.
            foreach (TreeNode child in this.Nodes)
            {
                child.Visible = bShow;
            }
        }
        #endregion

        #region node block handling

        /// <summary>
        /// Expands this node if it is a top-level node, or its parent node otherwise.
        /// </summary>
        private void Expand()
        {
            // Top-level: a selected, collapsed header expands, and a selected, expanded header
            // collapses unless one of its children is selected. An unselected header expands if
            // needed. A child only makes sure its parent is expanded. Selection itself is never
            // changed here.
            if (this.ParentNode == null)
            {
                if (this.Selected)
                {
                    if (!this.Expanded)
                    {
                        this.Expanded = true;
                    }
                    else
                    {
                        //Collapse this node unless one of its child nodes
                        //is selected.
                        bool bSelectedChild = false;
                        foreach (TreeNode child in this.Nodes)
                        {
                            if (child.Selected)
                            {
                                bSelectedChild = true;
                                break;
                            }
                        }
                        if (!bSelectedChild)
                        {
                            this.Expanded = false;
                        }
                    }
                }
                else if (!this.Expanded)
                {
                    this.Expanded = true;
                }
            }
            else
            {
                //this happens when a child node is clicked.
                //just make sure the parent node is expanded as well.

                if (!ParentNode.Expanded)
                {
                    ParentNode.Expanded = true;
                }
            }
        }
        #endregion

        #region -	UI

        /// <summary>
        /// Created only once. It shows the down arrow, starts disabled until AddChild runs, and is
        /// anchored right so resizing keeps it near the right edge. Example: with the designer
        /// width of 150 and a 16-wide button, X is 150 - 10 - 16 = 124, vertically centred in the
        /// 133 height.
        /// </summary>
        private void InitToggleButton()
        {
            if (this.m_toggleButton == null)
            {
                this.m_toggleButton = new BitmapButton();
                this.m_toggleButton.ActiveBitmap = m_treeDownActive;
                this.m_toggleButton.InactiveBitmap = m_treeDownInactive;
                this.m_toggleButton.PressedBitmap = m_treeDownPressed;
                this.m_toggleButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.m_toggleButton.Click += new System.EventHandler(this.ButtonToggle_Click);
                this.m_toggleButton.Cursor = Cursors.Hand;
                this.m_toggleButton.Enabled = false;

                Point toggleButtonPos = new Point(this.Right - 10 - m_toggleButton.Width,
                    (this.Height - m_toggleButton.Height) / 2);
                this.m_toggleButton.Location = toggleButtonPos;
                this.Controls.Add(m_toggleButton);
            }
        }

        /// <summary>
        /// Up arrows while expanded, down arrows while collapsed. The inactive image is never
        /// swapped, so a disabled button always shows the down arrow.
        /// </summary>
        private void UpdateToggleButton()
        {
            if (m_toggleButton == null)
            {
                return;
            }

            if (this.Expanded)
            {
                m_toggleButton.ActiveBitmap = this.m_treeUpActive;
                m_toggleButton.PressedBitmap = this.m_treeUpPressed;
            }
            else
            {
                m_toggleButton.ActiveBitmap = this.m_treeDownActive;
                m_toggleButton.PressedBitmap = this.m_treeDownPressed;
            }
        }
        #endregion
    }
}
