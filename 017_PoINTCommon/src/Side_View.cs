using System.Windows.Forms;

namespace PoINT.Common
{
    /// <summary>
    /// Represents the method that handles events concerning the
    /// selection of an item in a SideView.
    /// </summary>
    /// <param name="sender">SideView object sending the event.</param>
    /// <param name="e"><see cref="SideViewEventArgs"/> object containing additional
    /// information concerning this event.</param>
    public delegate void SideViewEventHandler(object sender, SideViewEventArgs e);
}
