using System.Drawing;
using System.Windows.Forms;

namespace PoINT.Controls
{
    /// <summary>
    /// Dark grey backdrop that the dialogs lay behind their content panels, in the grey of those
    /// panels.
    /// </summary>
    public class BackgroundPanel : Panel
    {
        public BackgroundPanel()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(84, 84, 84);
        }
    }
}
