using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Base
{
	#region Volume related structures
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct DVD
	{
		public uint VolumeSetSize;         // Number of DVD-media in a volume set
		public uint VolumeSetSequenceNo;   // Sequence number of the DVD-media in a volume set
		/// <summary>
		/// ByValTStr sizes include the terminating null, so at most 110 characters are kept here.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=111)]
		public string VolumeSetId;          // Id of the volume set
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=17)]
		public string VolumeId;             // Id of the volume

		/// <summary>
		/// With ArraySubType U1 each char is marshalled as one byte, giving a fixed 14-byte field.
		/// The array must hold 14 elements when marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=14, ArraySubType=UnmanagedType.U1)]
		public char[] Catalog;              // Padded with zeros

		/// <summary>
		/// With default marshalling each bool becomes a 4-byte Win32 BOOL.
		/// </summary>
		public bool DisableBlockAlignment;  // No blockalignment will be used
		public bool DisableAddressCorrection;  // No address correction will be used
		public bool EnableJolietFileSystem;   // Will set ALL JOLIET rules & options
	};

	/// <summary>
	/// Has no StructLayout attribute; structs are sequential by default.
	/// </summary>
	public struct DataTrack
	{
		public uint FileSystems;            // What file systems should be created from the content of the volume
                
		public uint NoOfSectorsToSkip;      // Number of sectors to skip, before can be written (should be zero)
		public uint NoOfSectorsToTransfer;  // Number of sectors to be transfered
		/// <summary>
		/// The comment asks for at least two padding sectors; nothing here enforces it.
		/// </summary>
		public uint NoOfPaddingSectorsAtEnd;// Number of padding sectors to be added at the end, after writing (minimum two)
	};

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct HDDVD
	{
		public uint VolumeSetSize;         // Number of HD-DVD-media in a volume set
		public uint VolumeSetSequenceNo;   // Sequence number of the HD-DVD-media in a volume set
            
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=111)]
		public string VolumeSetId;          // Id of the volume set
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=17)]
		public string VolumeId;             // Id of the volume

		public bool DisableBlockAlignment; // No blockalignment will be used
		public bool DisableAddressCorrection;  // No address correction will be used
		public bool DisableFileGrouping;        // No file grouping will be performed
		public bool EnableAdvancedContent;     // Advanced content will be used
		public bool UseUdf_1_02_FileSystem;    // Udf 1.02 will be used as file system (instead of UDF 2.0)
	};
       
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct Data
	{
		public avFileSystems FileSystems;   // What file systems should be created from the content of the volume
                
		public uint VolumeSetSize;         // Number of media within volume set
		public uint VolumeSetSequenceNo;   // Sequence number within volume set
             
		/// <summary>
		/// Larger than the DVD fields: 128 and 32 characters plus the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=129)]
		public string VolumeSetId;          // Volume set Id
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)]
		public string VolumeId;             // Volume Id

		[MarshalAs(UnmanagedType.ByValArray, SizeConst=14, ArraySubType=UnmanagedType.U1)]
		public char[] Catalog;              // Padded with zeros

		public avDataMode Mode;              // Mode 1 or Mode 2 form 1 data
	};
	#endregion
        
	#region Track parameter related structures
       
	public struct Session
	{
		public uint NumberOfReferenceSession;
	};

	public struct AudioCD
	{
		public int tbd;
	};

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct VideoCD
	{
		public uint VolumeSetSize;         // Number of VideoCD-media in a volume set
		public uint VolumeSetSequenceNo;   // Sequence number of the VideoCD-media in a volume set
        
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=129)]
		public string VolumeSetId;          // Id of the volume set
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=17)]
		public string VolumeId;             // Id of the volume

		public bool VolumeSetStartNextAtListId2;
		public bool VolumeSetStartNextAtTrack3;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst=14, ArraySubType=UnmanagedType.U1)]
		public char[] Catalog;				// Padded with zeros

		public bool EnableJolietFileSystem;   // Will set ALL JOLIET rules & options
	};

	public struct AudioTrack
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
		public string TitleOfTrack; // used for CD-Text

		public bool PreEmphasis;            // true for EN 132 02 and false for EN 132 03

		public	bool MsbFirstInSample;       // Should always be 'false' (Intel byte ordering)
		public bool LeftSampleFirst;        // Should always be 'true' (Intel byte ordering)

		public	uint NoOfSilentSamplesAtBeg; // SUB-P = 1 (skipped)
		public	uint NoOfSamplesToSkip;      //  "    = 0 "     
		public	uint NoOfSamplesToTransfer;  // SUB-P = 0
		public	uint NoOfSilentSamplesAtEnd; // SUB-P = 1 (added)

		public uint NoOfIndices;                              // Number of index positions
		/// <summary>
		/// Fixed at 98 entries; NoOfIndices tells how many of them are used.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=98)]
		public uint[] Indices; // Index positions (from beginning of track)
                
		public avAudioCompType Compression; // PCM-compression or MP3-compression
	};
	#endregion
        
	#region Image handling related structures
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct Image
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=14, ArraySubType=UnmanagedType.U1)]
		public char[] Catalog;              // Padded with zeros
	};
	#endregion
        
	#region Generic structures
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct avAddObject
	{
		/// <summary>
		/// Must be set by the caller, as the wrappers do for their own structures.
		/// </summary>
		public uint StructLength;                    // Set to sizeof(avAddObject)

		[MarshalAs(UnmanagedType.LPWStr)]
		public string SourcePath;                    // The path to the object being added (filename or directory path)
                
		[MarshalAs(UnmanagedType.LPWStr)]
		public string DestPath;          // Path to the directory on the volume (NULL for the root)
                
		[MarshalAs(UnmanagedType.LPWStr)]
		public string DestName;          // New name or NULL to keep the old name
                
		public avDupNameAction Action;                // Duplicate name action rule
        
		public uint Reserved;                        // Set to 0
	};

	/// <summary>
	/// The values are grouped in hundreds by file system; they must match the native numbering
	/// exactly.
	/// </summary>
	public enum avAttrType
	{
		// General
		avAT_Volume 			= 0,
		avAT_VolumeSet 			= 1,
		
		// Iso rules 
		avAT_Iso9660Rules		= 100,
		avAT_Iso9660Opt			= 101,

		// Joliet rules
		avAT_JolietRules		= 200,
		avAT_JolietOpt			= 201,

		// Udf rules
		avAT_UdfRules			= 300,
		
		// Player
		avAT_TitleWait 			= 1000,             // Define wait (pause) time between two titles
		avAT_TitleLoop 			= 1001,             // Define number of times a title should loop
		
		// Authoring
		avAT_PrepForEdit		= 2000,				// Prepare a medium for edit

		// PLAY LIST entry attributes..
		avAT_PlvText 				= 1000000,
		avAT_BtnsPerMenu 			= 1000001
	};

	/// <summary>
	/// The meaning of pParam depends on Type, so the pointed-to structure must match the attribute
	/// type.
	/// </summary>
	public struct avAttribute
	{                                                  
		public uint StructLength;                    // Set to sizeof(avAttribute)
		public avAttrType Type;                       // Attribute type
		public IntPtr pParam;                      // Pointer to the attribute values (type depends on type)
	};
	#endregion

	#region Track info related structures
	public enum avAudioCompType
	{
		avACT_PCM			= 0,
		avACT_MP3			= 10
	};

	/// <summary>
	/// The explicit size pads the structure to 552 bytes, whatever the fields add up to.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=552)]
	public struct avAudioTrackParam
	{
		public uint StructLength;

		// Audiotrack info
		public bool ImageRecognized;

		public uint HeaderSize;					// HeaderSize in bytes. Added before file content, if not 'ImageRecognized' is set
        
		public avDataMode Mode;					// Mode 1 or Mode 2 form 1 data

		// TRACK_BASE
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=14)]
		public string Isrc;		          

		/// <summary>
		/// A sector size of 2352 bytes holds 588 stereo samples of 16-bit PCM.
		/// </summary>
		public uint SectorSize;               // Size of sectors (Normally 2 352 bytes)

		public uint PreGapLength;             // Length of pregap in bytes
		public  bool PreGapInFile; 	// If true, the pregap is contained in file, that should be recorded

		/// <summary>
		/// Measured in bytes: one 2352-byte sector is 2352, not 1.
		/// </summary>
		public  uint TrackLength;              // Length of track in bytes (not sectors)
		public uint PostGapLength;             // Length of postgap in bytes

		public bool CopyProtection;                   // Should copy protection bit be set
		public bool Copy2ndGen;

		public AudioTrack	TP;		      // Audio specific parameters
	};
	#endregion
}
