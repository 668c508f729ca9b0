using System.Windows.Forms;

namespace PoINT.Tools
{
    /// <summary>
    /// The list's own scroll bar: its range is the file's bytes (scaled), its value the offset of
    /// the first line shown, its page the bytes the shown lines span.
    /// </summary>
    internal class ScrollBar : VScrollBar
    {
        /// <summary>
        /// The width of the bar in pixels.
        /// </summary>
        public int TrackerWidth
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        /// <summary>
        /// Moves the tracker to the view's first line and sizes it to the page. Mono moves the
        /// value back into the range whenever the range or the page changes, and a moved value
        /// scrolls the view again; so the range first grows to hold the page (the owner sets the
        /// file's range after the first fill), then the value is set before the page.
        /// </summary>
        public void SetScrollBar(int value, int pageSize)
        {
            if (value + pageSize - 1 > this.Maximum)
            {
                this.Maximum = value + pageSize - 1;
            }
            this.Value = value;
            this.LargeChange = pageSize;
        }
    }
}
