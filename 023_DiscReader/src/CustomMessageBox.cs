using System.Windows.Forms;

namespace DiscReader
{
	/// <summary>
	/// The wizard's warnings: a modal box with an OK button over the owner window.
	/// </summary>
	internal static class CustomMessageBox
	{
		public static void DisplayModal(IWin32Window owner, string title, string message)
		{
			MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}
}
