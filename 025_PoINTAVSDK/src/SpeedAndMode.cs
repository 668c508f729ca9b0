using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK
{
	/// <summary>
	/// Encapsulates the speed and write mode set on a device.
	/// </summary>
	public class SpeedAndMode
	{
		/// <summary>
		/// Value-type struct, so GetStructure hands out a copy.
		/// </summary>
		private Base.avSpeedAndMode m_speedAndMode;

		public SpeedAndMode()
		{
			m_speedAndMode = new Base.avSpeedAndMode();
			m_speedAndMode.StructLength = (uint)Marshal.SizeOf(m_speedAndMode.GetType());
		}

		/// <summary>
		/// Returns the manipulated (native) structure.
		/// </summary>
		internal Base.avSpeedAndMode GetStructure()
		{
			return m_speedAndMode;
		}
	}
}
