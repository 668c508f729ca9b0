using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK
{
	/// <summary>
	/// Represents information about a CD, DVD or HD-DVD disc.
	/// </summary>
	public class DiscInfo
	{
		/// <summary>
		/// Filled only in the constructor. All properties return this snapshot, so re-create the
		/// object after a disc change.
		/// </summary>
		private Base.avDiscInfo m_avDiscInfo;

        /// <summary>
        /// Initializes a new instance of the DiscInfo class.
        /// </summary>
        /// <param name="hWnd">A handle of the window.</param>
        /// <param name="avDevHandle">A handle of the disc device.</param>
        /// <exception cref="System.ArgumentNullException">avDevHandle</exception>
		internal DiscInfo(IntPtr hWnd, IntPtr avDevHandle)
		{
            if (avDevHandle == IntPtr.Zero)
            {
                throw new ArgumentNullException("avDevHandle");
            }

			Base.avErr avErr = Base.avErr.AVE_NO_ERROR;

			m_avDiscInfo = new PoINT.AVSDK.Base.avDiscInfo();

			// Must be set before the native call so the library knows which structure size the
			// caller expects.
			m_avDiscInfo.StructLength = (uint)Marshal.SizeOf(m_avDiscInfo.GetType());

			// The structure is filled in place by reference. If the call fails, the partially
			// filled values are discarded by the exception.
			if (!Base.AvDevice.AvDevGetDiscInfo(hWnd, ref	avErr, avDevHandle, ref m_avDiscInfo))
			{
				Resources.ThrowAvException(MessageId.GetDiscInfoFailed, avErr);
			}
		}

		/// <summary>
		/// Gets the media type of the disc.
		/// </summary>
		public Base.avMediaType Media
		{
			get { return m_avDiscInfo.Media; }
		}

		/// <summary>
		/// Gets the disc type.
		/// </summary>
		public Base.avDiscType Type
		{
			get { return m_avDiscInfo.Type; }
		}

		/// <summary>
		/// Gets the first track number.
		/// </summary>
		public uint FirstTrack
		{
			get { return m_avDiscInfo.FirstTrack; }
		}

		/// <summary>
		/// Gets the last track number.
		/// </summary>
		public uint LastTrack
		{
			get { return m_avDiscInfo.LastTrack; }
		}

		/// <summary>
		/// Gets the number of sessions.
		/// </summary>
		public uint Sessions
		{
			get { return m_avDiscInfo.Sessions; }
		}

		/// <summary>
		/// Gets a value indicating whether a session is currently being written.
		/// </summary>
		public bool IsSessionOpen
		{
			get { return m_avDiscInfo.SessionOpen; }
		}

		/// <summary>
		/// Gets the free space of the disc in MB.
		/// </summary>
		public uint FreeSpace
		{
			get { return m_avDiscInfo.FreeSpace; }
		}

		/// <summary>
		/// Gets the capacity of the disc in MB.
		/// </summary>
		public uint Capacity
		{
			get { return m_avDiscInfo.Capacity; }
		}

		/// <summary>
		/// Gets the possible recording speeds.
		/// </summary>
		public uint PossibleSpeeds
		{
			get { return m_avDiscInfo.PossibleSpeeds; }
		}

		/// <summary>
		/// Gets the current recording speed.
		/// </summary>
		public uint CurrentSpeed
		{
			get { return m_avDiscInfo.CurrentSpeed; }
		}

		/// <summary>
		/// Gets a value indicating whether the SimulationMode is currently set to true.
		/// </summary>
		public bool IsSimulationOn
		{
			get { return m_avDiscInfo.SimulationOn; }
		}

		/// <summary>
		/// Gets the file systems written on the disc.
		/// </summary>
		public Base.avFileSystems FileSystems
		{
			// The stored field is converted to the avFileSystems enum. Values without a named
			// member pass through unchanged.
			get { return (Base.avFileSystems)m_avDiscInfo.FileSystems; }
		}

		/// <summary>
		/// Gets a value indicating whether the disc is copy protected.
		/// </summary>
		public bool IsCopyProtected
		{
			get { return m_avDiscInfo.CopyProtected; }
		}

		/// <summary>
		/// Gets the extended disc type.
		/// </summary>
		public Base.avExtDiscType ExtType
		{
			get { return m_avDiscInfo.ExtType; }
		}

	}
}
