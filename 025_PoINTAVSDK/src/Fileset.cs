using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
    /// <summary>
    /// Wrapper class to add a fileset to a title.
    /// </summary>
    public abstract class FileSet
    {
	    /// <summary>
	    /// Zero for the file types that are not tied to a title; the subclasses pass 0 for them.
	    /// </summary>
	    private int titleNo;
	    private avFile file;

		/// <summary>
		/// Subclasses only fix the file type and, where it applies, the title number; all
		/// validation happens in Init.
		/// </summary>
		protected FileSet(int titleNo, string fileName, avFileType fileType)
		{
			this.titleNo = titleNo;
			Init(fileName, fileType);
		}

		/// <remarks>
		/// This method is called from the <see cref="PoINT.AVSDK.FileSet"/> constructor.
		/// It initializes the content of the file to write.
		/// </remarks>
        private void Init(string fileName, avFileType fileType)
        {
        	// Null and empty names are both rejected before any native structure is built, so File
        	// is never created without a name.
        	if (fileName == null || fileName.Length == 0)
        		throw new ArgumentNullException("path");
            file = new avFile();
            // StructLength is taken from the marshalled size of avFile, which the native side uses
            // to recognise the structure.
            file.StructLength = (uint) Marshal.SizeOf(file.GetType());
            file.FileType = fileType;
            file.FileName = fileName;
        }

		/// <value>Gets or sets the title number.</value>
		public int TitleNo
		{
			get { return titleNo;  }
			// The number is read when the set is added, so changing it afterwards affects only
			// later AddFileSet calls.
			set { titleNo = value;  }
		}

		/// <value>Gets the structure which holds the file info.</value>
        internal avFile File
        {
        	// Returned by value; changes to the copy do not reach this file set.
        	get { return file; }
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VMG file.
    /// </summary>
    public class VMGInfo : FileSet
    {
	    /// <param name="fileName">The name of the VMG file.</param>
        public VMGInfo(string fileName) :
        	base(0, fileName, avFileType.avFT_VMG_IFO)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VTS file.
    /// </summary>
    public class VTSInfo : FileSet
    {
	    /// <param name="fileName">The name of the VTS file.</param>
	    /// <param name="titleNo">The title number, to which this file is associated.</param>        
        public VTSInfo(string fileName, int titleNo) :
        	base(titleNo, fileName, avFileType.avFT_VTS_IFO)
        {
        }
    }
    
    /// <summary>
    /// Wrapper class with an extender constructor to add a VMGM VOB file.
    /// </summary>
    public class VMGMVideoObjectSet : FileSet
    {
        /// <param name="fileName">The name of the VMGM VOB file.</param>
        public VMGMVideoObjectSet(string fileName) :
        	base(0, fileName, avFileType.avFT_VMGM_VOBS)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VTSM VOB file.
    /// </summary>
    public class VTSMVideoObjectSet : FileSet
    {
	    /// <param name="fileName">The name of the VTSM VOB file.</param>
	    /// <param name="titleNo">The title number, to which this file is associated.</param>
        public VTSMVideoObjectSet(string fileName, int titleNo) :
        	base(titleNo, fileName, avFileType.avFT_VTSM_VOBS)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VTST VOB file.
    /// </summary>
    public class VTSTTVideoObjectSet : FileSet
    {
        /// <param name="fileName">The name of the VTST VOB file.</param>
        /// <param name="titleNo">The title number, to which this file is associated.</param>
        public VTSTTVideoObjectSet(string fileName, int titleNo) :
        	base(titleNo, fileName, avFileType.avFT_VTSTT_VOBS)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VCD info file.
    /// </summary>
    public class VCDInfo : FileSet
    {
        /// <param name="fileName">The name of the VCD info file.</param>
        public VCDInfo(string fileName) :
        	base(0, fileName, avFileType.avFT_VCD_INFO)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VCD entries file.
    /// </summary>
    public class VCDEntries : FileSet
    {
        /// <param name="fileName">The name of the VCD entries file.</param>
        public VCDEntries(string fileName) :
        	base(0, fileName, avFileType.avFT_VCD_ENTRIES)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VCD play control file.
    /// </summary>
    public class VCDPsd : FileSet
    {
        /// <param name="fileName">The name of the VCD play control file.</param>
        public VCDPsd(string fileName) :
        	base(0, fileName, avFileType.avFT_VCD_PSD)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VCD LOT file.
    /// </summary>
    public class VCDLot : FileSet
    {
        /// <param name="fileName">The name of the VCD LOT file.</param>
        public VCDLot(string fileName) :
        	base(0, fileName, avFileType.avFT_VCD_LOT)
        {
        }
    }

    /// <summary>
    /// Wrapper class with an extender constructor to add a VCD search file.
    /// </summary>
    public class VCDSearch : FileSet
    {
        /// <param name="fileName">The name of the VCD search file.</param>
        public VCDSearch(string fileName) :
        	base(0, fileName, avFileType.avFT_VCD_SEARCH)
        {
        }
    }

    /// <summary>
    /// Added without a title number, like the other VCD file sets.
    /// </summary>
    public class VCDTracks : FileSet
    {
        /// <param name="fileName">The name of the VCD tracks file.</param>
        public VCDTracks(string fileName) :
        	base(0, fileName, avFileType.avFT_VCD_TRACKS)
        {
        }
    }

    /// <summary>Wrapper class with an extender constructor to add a specific VCD entry defined by the given value
    /// <paramref name="itemNo"/>.
    /// </summary>
    public class VCDItem : FileSet
    {
        /// <param name="fileName">The name of the VCD entry file.</param>
        /// <param name="itemNo">The entry number.</param>
        public VCDItem(string fileName, int itemNo) :
        	base(0, fileName, (avFileType) (21000 + itemNo))
        {
        }
    }

    /// <summary>Wrapper class with an extender constructor to add a specific MPEG file defined by the <paramref name="titleNo"/>
    /// location.
    /// </summary>
    public class MPEGItem : FileSet
    {
        /// <param name="fileName">The name of the MPEG file.</param>
        /// <param name="titleNo">The title number, to which this file is associated.</param>
        public MPEGItem(string fileName, int titleNo) :
        	base(titleNo, fileName, avFileType.avFT_MPEG)
        {
        }
    }
}
