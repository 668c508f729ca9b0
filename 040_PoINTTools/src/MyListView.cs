/*
 * A ListView that paints through a double buffer, all in WM_PAINT, to reduce flicker.
 */
using System.Windows.Forms;

namespace PoINT.Tools
{
    internal class MyListView : ListView
    {
        public MyListView()
            : base()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
