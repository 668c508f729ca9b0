using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK
{
	/// <summary>
	/// The tracks of the disc in a device, read once when the collection is made.
	/// </summary>
	public class TrackCollection : IEnumerable
	{
		private Base.avTrackInfo[] m_tracks;

		internal TrackCollection(IntPtr hWnd, IntPtr avDevHandle)
		{
			// Throws ArgumentNullException for a device that is not open.
			DiscInfo discInfo = new DiscInfo(hWnd, avDevHandle);

			// An empty disc reports its last track below its first one.
			uint count = (discInfo.LastTrack >= discInfo.FirstTrack) ? discInfo.LastTrack - discInfo.FirstTrack + 1 : 0;
			m_tracks = new Base.avTrackInfo[count];

			for (uint i = 0; i < count; i++)
			{
				Base.avErr err = Base.avErr.AVE_NO_ERROR;
				m_tracks[i].StructLength = (uint)Marshal.SizeOf(typeof(Base.avTrackInfo));

				if (!Base.AvDevice.AvDevGetTrackInfo(hWnd, ref err, avDevHandle, discInfo.FirstTrack + i, ref m_tracks[i]))
				{
					Resources.ThrowAvException(MessageId.GetTrackInfoFailed, err);
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_tracks.GetEnumerator();
		}
	}
}
