using System;

namespace Publisher.Wizards.Base
{
	/// <summary>
	/// Determines which wizard buttons are visible or hidden.
	/// </summary>
	[Flags]
	public enum WizardButtons
	{
		/// <summary>
		/// Enables the cancel button.
		/// </summary>
		Cancel = 1 << 0,
		/// <summary>
		/// Enables the finish button.
		/// </summary>
		Finish = 1 << 1,
		/// <summary>
		/// Enables the next button.
		/// </summary>
		Next   = 1 << 2,
		/// <summary>
		/// Enables the back button.
		/// </summary>
		Back   = 1 << 3,
	}
}
