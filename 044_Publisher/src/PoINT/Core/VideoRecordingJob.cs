/*
 * Builds a disc image volume for VCD, SVCD, DVD-Video or BD-Video content and hands it, with a job
 * template, to the recording pipeline. The constructor sets the video type first, then builds the
 * volume and loads job defaults. Setting Path scans the source folder and adds the recognized
 * files to the volume. Record fills a new job from the template and registers a DataRecorder for
 * it. Media type and capacity are kept so ReinitVolume can rebuild the volume for another video
 * type, which also clears the path and reloads job defaults.
 */
using System;
using System.IO;
using Publisher.Tools;
using PoINT.DORRODOR.Net;
using PoINT.Tools.Logging;

namespace PoINT.Core
{
	class VideoRecordingJob : IVideoRecordingJob, IDisposable
	{
		#region Constants
		#region VCD constants
		private const string VCD_PATH				= "VCD";
		private const string VCD_FILTER			= "*.vcd";
		private const string VCD_INFO				= "INFO";
		private const string VCD_ENTRIES			= "ENTRIES";
		private const string VCD_LOT				= "LOT";
		private const string VCD_PSD				= "PSD";
		private const string VCD_SEARCH			= "SEARCH";
		private const string VCD_TRACKS			= "TRACKS";
		private const string VCD_SEGEMENT_PATH	= "SEGMENT";
		private const string VCD_SEGEMENT_FILTER= "ITEM*.DAT";
		private const string VCD_MPEGAV_PATH	= "MPEGAV";
		private const string VCD_AVSEQ_FILTER	= "AVSEQ*.DAT";
		private const string VCD_MUSIC_FILTER	= "MUSIC*.DAT";
		#endregion

		#region SVCD constants
		private const string SVCD_PATH				= "SVCD";
		private const string SVCD_SEGEMENT_FILTER	= "ITEM*.MPG";
		private const string SVCD_MPEG2_PATH		= "MPEG2";
		private const string SVCD_AVSEQ_FILTER		= "AVSEQ*.MPG";
		#endregion

		#region DVDVideo constants
		private const string DVD_IFO_FILTER			= "*.ifo";
		private const string DVD_VOB_FILTER			= "*.vob";
		#endregion

		#region BDVideo constants
		private const string BD_PATH				= "BDMV";
		#endregion
		#endregion

		#region member variables
		/// <summary>
		/// Image being assembled; Dispose sets it to null.
		/// </summary>
		private Volume m_volume;
		private string m_path;
		private VideoJobType m_type;
		/// <summary>
		/// Job template loaded from registry defaults; Record fills a separate Job from it instead
		/// of passing this one on.
		/// </summary>
		private Job m_job;

		/// <summary>
		/// Media type and capacity are stored so ReinitVolume can rebuild the volume with the same
		/// settings.
		/// </summary>
		private uint m_capacity;
		private uint m_usedSpace;
		private AVSDK.Base.avMediaType m_mediaType;
		#endregion
		public VideoRecordingJob(
			VideoJobType type,
			AVSDK.Base.avMediaType mediaType,
			uint capacity)
		{
			// m_type must be set before InitVolume, because InitVolume picks the volume format
			// from it.
			m_type = type;
			m_volume = InitVolume(mediaType, capacity);
			((IVideoRecordingJob)this).ReinitializeJobSettings();
			// These are stored after the volume is built; InitVolume takes the values as
			// arguments, not from these fields.
			m_mediaType = mediaType;
			m_capacity = capacity;
		}
		#region IDispose members
		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="VideoRecordingJob"/> is reclaimed by garbage collection.
		/// </summary>
		public void Dispose()
		{
			// The null check and reset make a second Dispose call do nothing.
			if( m_volume != null )
			{
				m_volume.Dispose();
				m_volume = null;
			}
		}
		#endregion
		#region IVideoRecordingJob Members

		uint IVideoRecordingJob.Capacity
		{
			get
			{
				return m_capacity;
			}
		}

		AVSDK.Base.avMediaType IVideoRecordingJob.MediaType
		{
			get
			{
				return m_mediaType;
			}
		}

		Job IVideoRecordingJob.Job
		{
			get
			{
				return m_job;
			}
		}

		string IVideoRecordingJob.Path
		{
			set
			{
				// Null or empty paths are rejected before any folder scan.
				if(string.IsNullOrEmpty(value))
					throw new System.ArgumentNullException("value");
				// Each setter scans the folder, adds the recognized files to the volume and stores
				// the path only on success; an unlisted type leaves both the volume and the path
				// unchanged.
				switch(m_type)
				{
					case VideoJobType.VCD:
						SetVCDPath(value);
						break;
					case VideoJobType.SVCD:
						SetSVCDPath(value);
						break;
					case VideoJobType.DVDVideo:
						SetDVDVideoPath(value);
						break;
					case VideoJobType.BDVideo:
						SetBDVideoPath(value);
						break;
					default:
						break;
				}
			}
			get
			{
				return m_path;
			}
		}

		uint IVideoRecordingJob.UsedSpace
		{
			get
			{
				// Read from the volume on every call, so it reflects files added since the last
				// read; the field only caches the latest reading.
				m_usedSpace = m_volume.UsedDataSpace;
				return m_usedSpace;
			}
		}

		VideoJobType IVideoRecordingJob.VideoType
		{
			get
			{
				return m_type;
			}
		}

		Volume IVideoRecordingJob.Volume
		{
			get
			{
				return m_volume;
			}
		}

		string IVideoRecordingJob.VolumeName
		{
			set
			{
				m_volume.VolumeName = value;
			}
			get
			{
				// A volume without a name reports an empty string rather than null.
				return m_volume.VolumeName == null ? string.Empty : m_volume.VolumeName;
			}
		}

		void IVideoRecordingJob.ChangeMediaType(AVSDK.Base.avMediaType mediaType, uint capacity)
		{
			// The volume is changed first, then the stored values, so a later ReinitVolume uses
			// the new media type and capacity.
			m_volume.ChangeImageOptions(mediaType, capacity);
			m_mediaType = mediaType;
			m_capacity = capacity;
		}

		void IVideoRecordingJob.CreateStanardCompliantBDVideoMedia(bool bStandardCompliant)
		{
			// Other video types are left untouched.
			if(m_type == VideoJobType.BDVideo)
			{
				if(m_volume.Attributes.UdfRules == null)
				{
					m_volume.Attributes.UdfRules = new AVSDK.Attributes.UdfRules();
				}

				// Compliant media get UDF 2.50 with a rewritable partition.
				if(bStandardCompliant)
				{
					m_volume.Attributes.UdfRules.Revision = AVSDK.Base.avUdfRevision.avUDF_R_2_50;
					m_volume.Attributes.UdfRules.PartitionFlags = AVSDK.Base.avUdfPartitionFlags.AV_UDF_PF_REWRITABLE;
				}
				else
				{
					// Only the revision changes here; the partition flags keep their current
					// value, which InitVolume sets to rewritable.
					m_volume.Attributes.UdfRules.Revision = AVSDK.Base.avUdfRevision.avUDF_R_1_02;
				}
			}
		}

		void IVideoRecordingJob.Record(PoINT.DORRODOR.Net.IProductionUnit productionUnit, string volumeDefinitionPath, string copyPath)
		{		
			if( string.IsNullOrEmpty(volumeDefinitionPath) )
				throw new System.ArgumentNullException("targetPath");

			// A fresh Job is filled from the template, so each recording works on its own job
			// object.
			Job job = new Job();
			job.Copy(m_job);

			// Without a production unit, copyPath is required and a transfer starts at once. With
			// a unit, the job is created on it and the recorder is only registered.
			if( productionUnit == null )
			{
				if( string.IsNullOrEmpty(copyPath) )
					throw new System.ArgumentNullException("copyPath");
				// Holding SyncRoot makes obtaining the id, registering the recorder and starting
				// its transfer one step with respect to other code that locks SyncRoot.
				lock( RecorderManager.SyncRoot )
				{
					DataRecorder recorder = new DataRecorder(volumeDefinitionPath, job);
					recorder.CopyPath = copyPath;
					recorder.FinalizeDisc= true;
					// A temporary Job is built only to get an id from the next job number; that id
					// keys the recorder in RecorderManager.
					JobId id = new PoINT.DORRODOR.Net.Job(JobIDGenerator.GetNextJobNumber()).Id;
					RecorderManager.AddObject (id, recorder);
					FileTransferManager.BeginTransfer(id, null, null);
				}
			}
			else
			{
				// Marked as a video job before the unit creates it.
				job.Type = JobType.Video;
				lock( RecorderManager.SyncRoot )
				{
					// The recorder is registered under job.Id as it stands after CreateJob has
					// run.
					Recorder.CreateJob(job, productionUnit);
					DataRecorder recorder = new DataRecorder(volumeDefinitionPath, job);
					recorder.FinalizeDisc = true;
					recorder.CopyPath = copyPath;
					RecorderManager.AddObject (job.Id, recorder);
				}
			}
		}
		
		void IVideoRecordingJob.ReinitializeJobSettings()
		{
			// Discards earlier job settings and reloads the defaults from the registry.
			m_job = new PoINT.DORRODOR.Net.Job();
			ApplicationSettings.GetJobDefaultsFromRegistry(m_job);
		}

		void IVideoRecordingJob.ReinitVolume(VideoJobType type)
		{
			m_type = type;
			// The new volume replaces the current reference; media type and capacity come from the
			// stored fields.
			m_volume = InitVolume(m_mediaType, m_capacity);
			// The old path described the previous volume's content, so it is cleared and Path has
			// to be set again.
			m_path = null;
			((IVideoRecordingJob)this).ReinitializeJobSettings();
		}
		#endregion

		/// <summary>
		/// Initializes a volume regarding the desired video type.
		/// </summary>
		/// <param name="mediaType">A AVSDK media type.</param>
		/// <param name="capacity">The desired capacity.</param>
		/// <returns>Instance of <see cref="Tools.Volume"/>.</returns>
		private Volume InitVolume(AVSDK.Base.avMediaType mediaType, uint capacity)
		{
			Reporting.WriteLogMessage(
				LogType.Info,
				LogLevel.Full,
				MessageID.MessageInitializeVideoVolume);
			Volume volume = null;
			// A type not listed here leaves volume null, and the caller stores that null.
			switch(m_type)
			{
				case VideoJobType.VCD:
				{
					AVSDK.VideoCDVolumeOptions opt = new AVSDK.VideoCDVolumeOptions(
						AVSDK.Base.avVolFormat.avVF_VCD20);
					volume = new Volume(opt, mediaType, capacity);
					break;
				}
				case VideoJobType.SVCD:
				{
					AVSDK.VideoCDVolumeOptions opt = new AVSDK.VideoCDVolumeOptions(
						AVSDK.Base.avVolFormat.avVF_SVCD10);
					volume = new Volume(opt, mediaType, capacity);
					break;
				}
				case VideoJobType.DVDVideo:
				{
					AVSDK.DVDVolumeOptions opt = new AVSDK.DVDVolumeOptions(
						AVSDK.Base.avVolFormat.avVF_DVDV11);
					volume = new Volume(opt, mediaType, capacity);
					AVSDK.IO.AvDirectory dir = new AVSDK.IO.AvDirectory();
					// DVD-Video volumes get an AUDIO_TS directory up front, though no files are
					// added to it here.
					dir.DestinationName = "AUDIO_TS";
					volume.CreateDirectory(dir);
					break;
				}
				case VideoJobType.BDVideo:
				{
					AVSDK.DataVolumeOptions opt = new AVSDK.DataVolumeOptions(
						AVSDK.Base.avVolFormat.avVF_GENDATA);
					// BD-Video uses a generic data volume limited to UDF, defaulting to UDF 2.50
					// with a rewritable partition; CreateStanardCompliantBDVideoMedia can lower
					// the revision later.
					opt.FileSystems = AVSDK.Base.avFileSystems.AV_VOFS_UDF;
					volume = new Volume(opt, mediaType, capacity);

					if(volume.Attributes.UdfRules == null)
					{
						volume.Attributes.UdfRules = new AVSDK.Attributes.UdfRules();
					}
					volume.Attributes.UdfRules.Revision = AVSDK.Base.avUdfRevision.avUDF_R_2_50;
					volume.Attributes.UdfRules.PartitionFlags = AVSDK.Base.avUdfPartitionFlags.AV_UDF_PF_REWRITABLE;
                  
					break;
				}
			}
			return volume;
		}

		/// <summary>
		/// Sets the content path for BD Video.
		/// </summary>
		/// <param name="path">A directory path.</param>
		private void SetBDVideoPath(string path)
		{
			bool fResult = false;
			DirectoryInfo diRoot = new DirectoryInfo(path);
			DirectoryInfo[] rgDirs = diRoot.GetDirectories(BD_PATH);

			// The BDMV folder only has to exist; what is added to the volume is the source folder
			// itself.
			if(0 < rgDirs.Length)
			{
				AVSDK.IO.AvDirectory avDirectory = new AVSDK.IO.AvDirectory(true);
				avDirectory.SourcePath = path;
				m_volume.Add(avDirectory);
				fResult = true;
			}
			// On failure the exception is thrown before m_path is assigned, so the previous path
			// stays.
			if(!fResult)
				throw new System.IO.IOException("IDS_EXCEPTION_NO_BDVIDEO_DATA_IN_PATH");
			m_path = path;
		}

		/// <summary>
		/// Sets the content path for DVD Video.
		/// </summary>
		/// <param name="path">A directory path.</param>
		private void SetDVDVideoPath(string path)
		{
			bool fResult = false;
			DirectoryInfo diRoot = new DirectoryInfo(path);
	
			FileInfo[] rgIFOs = diRoot.GetFiles(DVD_IFO_FILTER);
			foreach(FileInfo fi in rgIFOs)
			{
				string strName = fi.Name;
				// The character before the extension separates the file kinds. VTS_01_0.IFO has
				// '0' there, so it is a title set, and positions 4 and 5 give title 1.
				// VIDEO_TS.IFO has 'S' there, so it becomes the video manager info.
				if( strName.Length > 8 && strName[strName.Length - 5] <= '9' )
				{
					int numTitle = (strName[strName.Length - 8] - '0');
					numTitle *= 10;
					numTitle += (strName[strName.Length - 7] - '0');
					m_volume.Title.AddFileSet(
						new AVSDK.VTSInfo(fi.FullName, numTitle));
					fResult = true;
				}
				else
				{
					m_volume.Title.AddFileSet(
						new AVSDK.VMGInfo(fi.FullName));
					fResult = true;
				}
			}

			FileInfo[] rgVOBs = diRoot.GetFiles(DVD_VOB_FILTER);
			foreach(FileInfo fi in rgVOBs)
			{
				string strName = fi.Name;
				if( strName.Length > 8 && strName[strName.Length - 5] <= '9' )
				{
					int numTitle = (strName[strName.Length - 8] - '0');
					numTitle *= 10;
					numTitle += (strName[strName.Length - 7] - '0');

					// A '0' before the extension marks the title set menu (VTS_01_0.VOB);
					// VTS_01_1.VOB and higher become title video object sets.
					if(strName[strName.Length - 5] == '0')
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VTSMVideoObjectSet(fi.FullName, numTitle));
						fResult = true;
					}
					else
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VTSTTVideoObjectSet(fi.FullName, numTitle));
						fResult = true;
					}
				}
				else
				{
					// Names such as VIDEO_TS.VOB become the video manager menu set.
					m_volume.Title.AddFileSet(
						new AVSDK.VMGMVideoObjectSet(fi.FullName));
					fResult = true;
				}
			}
			if(!fResult)
				throw new System.IO.IOException("IDS_EXCEPTION_NO_DVDVIDEO_DATA_IN_PATH");
			m_path = path;
		}

		/// <summary>
		/// Sets the content path for VCD.
		/// </summary>
		/// <param name="path">A directory path.</param>
		private void SetVCDPath(string path)
		{
			bool fResult = false;
			DirectoryInfo diRoot = new DirectoryInfo(path);

			// Only the first VCD folder returned is scanned, because the break ends the loop after
			// one pass. Files are matched by base name without regard to case, and any other file
			// is skipped.
			DirectoryInfo[] rgDirs = diRoot.GetDirectories(VCD_PATH);
			foreach(DirectoryInfo di in rgDirs)
			{
				FileInfo[] rgFiles = di.GetFiles(VCD_FILTER);
				foreach(FileInfo fi in rgFiles)
				{
					string strName = Path.GetFileNameWithoutExtension(fi.Name);
					if(string.Compare(strName,VCD_INFO,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDInfo(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_ENTRIES,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDEntries(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_LOT,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDLot(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_PSD,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDPsd(fi.FullName));
						fResult = true;
					}
				}
				break;
			}

			rgDirs = diRoot.GetDirectories(VCD_SEGEMENT_PATH);
			foreach(DirectoryInfo di in rgDirs)
			{
				FileInfo[] rgFiles = di.GetFiles(VCD_SEGEMENT_FILTER);
				foreach(FileInfo fi in rgFiles)
				{
					string strName = fi.Name;
					// For ITEM0001.DAT the digits at positions 4 to 7 give 1. Only numbers from 1
					// to 1980 are accepted; other files are skipped without error.
					if(strName.Length >= 11)
					{
						int numTrack = (strName[4] - '0');
						numTrack *= 10;
						numTrack += (strName[5] - '0');
						numTrack *= 10;
						numTrack += (strName[6] - '0');
						numTrack *= 10;
						numTrack += (strName[7] - '0');
						if( numTrack >= 1 && numTrack <= 1980 )
						{
							m_volume.Title.AddFileSet(
								new AVSDK.VCDItem(fi.FullName, numTrack));
							fResult = true;
						}
					}
				}
				break;
			}

			rgDirs = diRoot.GetDirectories(VCD_MPEGAV_PATH);
			foreach(DirectoryInfo di in rgDirs)
			{
				FileInfo[] rgFiles = di.GetFiles(VCD_AVSEQ_FILTER);
				// Music sequences are searched for only when the folder holds no AVSEQ files.
				if(rgFiles.Length == 0)
				{
					rgFiles = di.GetFiles(VCD_MUSIC_FILTER);
				}
				foreach(FileInfo fi in rgFiles)
				{
					string strName = fi.Name;
					if(strName.Length >= 11)
					{
						// AVSEQ01.DAT and MUSIC01.DAT both carry the track number at positions 5
						// and 6, giving 1; no range check applies here.
						int numTrack = (strName[5] - '0');
						numTrack *= 10;
						numTrack += (strName[6] - '0');
						m_volume.Title.AddFileSet(
							new AVSDK.MPEGItem(fi.FullName, numTrack));
						fResult = true;
					}
				}
				break;
			}
			if(!fResult)
				throw new System.IO.IOException("IDS_EXCEPTION_NO_VCD_DATA_IN_PATH");
			m_path = path;
		}

		/// <summary>
		/// Sets the content path for SVCD.
		/// </summary>
		/// <param name="path">A directory path.</param>
		private void SetSVCDPath(string path)
		{
			bool fResult = false;
			DirectoryInfo diRoot = new DirectoryInfo(path);

			DirectoryInfo[] rgDirs = diRoot.GetDirectories(SVCD_PATH);
			foreach(DirectoryInfo di in rgDirs)
			{
				// All files are listed and then matched by base name, so SEARCH and TRACKS are
				// recognized along with the VCD set.
				FileInfo[] rgFiles = di.GetFiles("*.*");
				foreach(FileInfo fi in rgFiles)
				{
					string strName = Path.GetFileNameWithoutExtension(fi.Name);
					if(string.Compare(strName,VCD_INFO,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDInfo(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_ENTRIES,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDEntries(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_LOT,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDLot(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_PSD,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDPsd(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_SEARCH,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDSearch(fi.FullName));
						fResult = true;
					}
					else if(string.Compare(strName,VCD_TRACKS,true) == 0)
					{
						m_volume.Title.AddFileSet(
							new AVSDK.VCDTracks(fi.FullName));
						fResult = true;
					}
				}
				break;
			}

			rgDirs = diRoot.GetDirectories(VCD_SEGEMENT_PATH);
			foreach(DirectoryInfo di in rgDirs)
			{
				// Same numbering and 1 to 1980 range as the VCD segment items, but for MPG files.
				FileInfo[] rgFiles = di.GetFiles(SVCD_SEGEMENT_FILTER);
				foreach(FileInfo fi in rgFiles)
				{
					string strName = fi.Name;
					if(strName.Length >= 11)
					{
						int numTrack = (strName[4] - '0');
						numTrack *= 10;
						numTrack += (strName[5] - '0');
						numTrack *= 10;
						numTrack += (strName[6] - '0');
						numTrack *= 10;
						numTrack += (strName[7] - '0');
						if( numTrack >= 1 && numTrack <= 1980 )
						{
							m_volume.Title.AddFileSet(
								new AVSDK.VCDItem(fi.FullName, numTrack));
							fResult = true;
						}
					}
				}
				break;
			}

			rgDirs = diRoot.GetDirectories(SVCD_MPEG2_PATH);
			// MPEGAV is tried only when no MPEG2 folder exists.
			if(rgDirs.Length == 0)
			{
				rgDirs = diRoot.GetDirectories(VCD_MPEGAV_PATH);
			}
			foreach(DirectoryInfo di in rgDirs)
			{
				// AVSEQ02.MPG yields track 2 from positions 5 and 6.
				FileInfo[] rgFiles = di.GetFiles(SVCD_AVSEQ_FILTER);
				foreach(FileInfo fi in rgFiles)
				{
					string strName = fi.Name;
					if(strName.Length >= 11)
					{
						int numTrack = (strName[5] - '0');
						numTrack *= 10;
						numTrack += (strName[6] - '0');
						m_volume.Title.AddFileSet(
							new AVSDK.MPEGItem(fi.FullName, numTrack));
						fResult = true;
					}
				}
				break;
			}
			if(!fResult)
				throw new System.IO.IOException("IDS_EXCEPTION_NO_SVCD_DATA_IN_PATH");
			m_path = path;
		}
	}
}
