/*
 * Shows a wait cursor on a control until Dispose sets it back to the default cursor.
 */
using System;
using System.Windows.Forms;


namespace Publisher.Tools
{
  class HourGlass : IDisposable
	{
		Control m_control;
		
    public HourGlass( Control control )
		{
			m_control = control;
			m_control.Cursor = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			m_control.Cursor = Cursors.Default;
		}
	}
}
