/*
 * Plays a sound file through SoundPlayer on platforms other than Unix. Play opens and loads the
 * file set by File and starts playback. Stop halts playback and closes the stream. IsPlaying
 * reflects these calls rather than whether the sound is still audible.
 */
namespace Publisher.Tools
{
    using System;
    using System.IO;
    using System.Media;
    using Publisher.Properties;

    public class MediaPlayer
    {
        private string m_fileName;
        private bool m_bPlaying;
        private SoundPlayer soundPlayer;
        /// <summary>
        /// Opened by Play and kept open during playback, since SoundPlayer reads from it; only Stop
        /// or a failed Play closes it.
        /// </summary>
        private FileStream fileStream;

        /// <summary>
        /// ctor
        /// </summary>
        public MediaPlayer()
        {
            m_fileName = string.Empty;
            soundPlayer = new System.Media.SoundPlayer();
        }		

		#region Public properties/methods
        
        public static bool IsSupported
        {
            get
            {
                return !StaticTools.IsUnix();
            }
        }

        /// <summary>
		/// Filename for media
		/// </summary>
		public string File
		{
			set
			{
				m_fileName = value;
			}

			get
			{
				return m_fileName;
			}
		}

		/// <summary>
		/// Whether currently playing
		/// </summary>
		public bool IsPlaying
		{
			get
			{
				return m_bPlaying;
			}
		}

		/// <summary>
		/// Start media playback
		/// </summary>
		public bool Play()
		{
		    if (!MediaPlayer.IsSupported) 
            {
                throw new NotSupportedException(Resources.IDS_EXCEPTION_MEDIAPLAYER_NOTSUPPORTED);
            }

			if(m_fileName.Length == 0)
				throw new ArgumentException(Resources.IDS_ERROR_PATH_INVALID);

            bool success = false;
            try 
            {
                fileStream = System.IO.File.Open(m_fileName, FileMode.Open, FileAccess.Read);
                soundPlayer.Stream = fileStream;
                // Load reads the stream before playback, so an unreadable file fails inside the
                // try and Play returns false.
                soundPlayer.Load();
                
                soundPlayer.Play();                
                m_bPlaying = true;

                success = true;
            }
            catch (Exception) 
            {
                // A failure closes the stream and returns false, leaving IsPlaying as it was.
                if (fileStream != null) 
                {
                    fileStream.Close();
                }
                success = false;
            }

			return success;
		}

		/// <summary>
		/// Stop playback
		/// </summary>
		public bool Stop()
		{
			if(m_bPlaying)
			{
                soundPlayer.Stop();
			}
            // Closes the stream even when nothing was playing, so Stop returns true in every case.
            if (fileStream != null) 
            {
                fileStream.Close();
            }
            m_bPlaying = false;
            return true;
		}

		#endregion
	}
}
