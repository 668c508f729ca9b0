/*
 * Event arguments carrying a Volume, which must be non-null at construction, though the public
 * setter makes no such check.
 */
using System;
using Publisher.Tools;

namespace Publisher.Common
{
	public class VolumeEventArgs : EventArgs
	{
		private Volume m_volume;

		public VolumeEventArgs(Volume volume)
		{
         if(volume == null)
         {
            throw new ArgumentNullException("volume");
         }

         m_volume = volume;
		}

		public Volume Volume
		{
			get
			{
				return m_volume;
			}

			set
			{
				m_volume = value;
			}
		}
	}
}
