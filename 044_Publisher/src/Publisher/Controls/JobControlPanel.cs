/*
 * Bottom button strip that turns clicks on its five bitmap buttons into public events for the
 * hosting form. The background is made of a left cap, a right cap and a middle slice. On each
 * resize their heights are adapted to the control's height, and OnPaint then draws them across the
 * full width.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PoINT.DORRODOR.Net;

namespace Publisher.Controls
{
    public partial class JobControlPanel : UserControl
    {
        public event EventHandler StartClicked;
        public event EventHandler StopClicked;
        public event EventHandler DeleteClicked;
        public event EventHandler SetupClicked;
        public event EventHandler ShowLogClicked;

        Bitmap m_bitmapLeft = Publisher.Properties.Resources.BottomPanelLeft;
        Bitmap m_bitmapRight = Publisher.Properties.Resources.BottomPanelRight;
        Bitmap m_bitmapSlice = Publisher.Properties.Resources.BottomPanelSlice;

        public JobControlPanel()
        {
            InitializeComponent();

            // enable double buffering
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// The Start, Stop, Delete and Setup handlers each pass the clicked button through as
        /// sender; nothing happens if no handler is subscribed.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (StartClicked != null)
            {
                StartClicked(sender, e);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            if (StopClicked != null)
            {
                StopClicked(sender, e);
            }
        }

        private void bitmapButtonDelete_Click(object sender, EventArgs e)
        {
            if (DeleteClicked != null)
            {
                DeleteClicked(sender, e);
            }
        }

        private void buttonSetup_Click(object sender, EventArgs e)
        {
            if (SetupClicked != null)
            {
                SetupClicked(sender, e);
            }
        }

        private void bitmapShowLog_Click(object sender, EventArgs e)
        {
            if (ShowLogClicked != null)
            {
                // Unlike the other events, this one reports the panel itself as sender and uses
                // empty event args.
                ShowLogClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each bitmap is adapted only when its height differs from the control's height, keeping
        /// its width. Passing the field by ref lets the helper replace it, so later paints use the
        /// adapted bitmap.
        /// </summary>
        private void JobControlPanel_SizeChanged(object sender, EventArgs e)
        {
            if (m_bitmapLeft.Height != Height)
            {
                Publisher.Tools.StaticTools.AdaptBitmapSize(ref m_bitmapLeft, m_bitmapLeft.Width, this.Height);
            }

            if (m_bitmapRight.Height != Height)
            {
                Publisher.Tools.StaticTools.AdaptBitmapSize(ref m_bitmapRight, m_bitmapRight.Width, this.Height);
            }

            if (m_bitmapSlice.Height != Height)
            {
                Publisher.Tools.StaticTools.AdaptBitmapSize(ref m_bitmapSlice, m_bitmapSlice.Width, this.Height);
            }

            Invalidate();
        }

        /// <summary>
        /// The caps sit flush at both ends, and the slice is tiled between them with TileFlipY. For
        /// example, at width 300 with a 10 px left cap and a 12 px right cap, the slice fills x 10
        /// to 288, which is 278 px.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.DrawImage(m_bitmapLeft, 0, 0, m_bitmapLeft.Width, m_bitmapLeft.Height);
            g.DrawImage(m_bitmapRight, Width - m_bitmapRight.Width, 0, m_bitmapRight.Width, m_bitmapRight.Height);

            using (TextureBrush brush = new TextureBrush(
                m_bitmapSlice,
                new Rectangle(0, 0, m_bitmapSlice.Width,m_bitmapSlice.Height)))
            {
                brush.TranslateTransform(0, 0);
                brush.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipY;
                int width1 = m_bitmapLeft.Width;
                int width2 = m_bitmapRight.Width;
                g.FillRectangle(brush, ClientRectangle.X + width1, ClientRectangle.Y, ClientRectangle.Width - (width1 + width2), ClientRectangle.Height);
            }
        }
    }
}
