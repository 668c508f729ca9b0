using System.Windows.Forms;
using System.Drawing;
using PoINT.Common.Properties;

namespace PoINT.Common
{
    /// <summary>
    /// Progress bar that keeps the system look for ProgressBarColor.Default and otherwise fills
    /// the done part with the library's yellow or red slice image.
    /// </summary>
    public class ProgressBar : System.Windows.Forms.ProgressBar
    {
        private ProgressBarColor progressBarColor;

        public ProgressBarColor ProgressBarColor
        {
            get { return progressBarColor; }
            set
            {
                progressBarColor = value;
                // Only the coloured bars paint themselves; Default leaves the drawing to the base class.
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, value != ProgressBarColor.Default);
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Mono calls OnPaint whatever the style, after it has drawn the bar itself.
            if (progressBarColor == ProgressBarColor.Default)
            {
                base.OnPaint(e);
                return;
            }

            Rectangle clientRect = ClientRectangle;
            Bitmap slice = progressBarColor == ProgressBarColor.Red ? Resources.RedSlice : Resources.YellowSlice;

            e.Graphics.Clear(BackColor);
            ControlPaint.DrawBorder3D(e.Graphics, clientRect, Border3DStyle.SunkenOuter);

            // Inside the 1 px border; with Minimum 0, Maximum 100 and Value 50 a 202 px bar fills 100 px.
            int range = Maximum - Minimum;
            int width = range > 0 ? (clientRect.Width - 2) * (Value - Minimum) / range : 0;

            if (width > 0 && clientRect.Height > 2)
            {
                // Slice auf Balkenhöhe bringen
                using (Bitmap bmSlice = new Bitmap(slice, slice.Width, clientRect.Height - 2))
                using (TextureBrush brush = new TextureBrush(bmSlice))
                {
                    brush.TranslateTransform(1, 1);
                    e.Graphics.FillRectangle(brush, 1, 1, width, clientRect.Height - 2);
                }
            }
            base.OnPaint(e);
        }
    }
}
