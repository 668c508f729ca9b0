using System;
using System.Windows.Forms;

namespace Publisher.Wizards.Base
{
	/// <summary>
	/// Base of the wizard pages. Each page has the number it was created with; a page that needs
	/// input before the user may go on overrides EnableNextButton.
	/// </summary>
	public class WizardPageBase : UserControl
	{
		private readonly uint m_id;

		public WizardPageBase(uint id)
		{
			m_id = id;
		}

		public uint Id
		{
			get { return m_id; }
		}

		/// <summary>
		/// A page asks for nothing by default, so Next is enabled.
		/// </summary>
		public virtual bool EnableNextButton()
		{
			return true;
		}
	}
}
