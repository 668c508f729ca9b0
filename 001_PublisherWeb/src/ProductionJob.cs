using System;
using System.IO;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;

namespace Publisher.Web
{
	/// <summary>
	/// Represents a GUI independent production job.
	/// </summary>
	public class ProductionJob
	{
		bool _bUseEmbedded;
		MediaItem _mediaItem;
		ProductionJobType _type;
		ProductionJobVerificationMode _flags;
		ProductionJobBinType _outputBin;
		ProductionJobPrintType _printType;
		DataOptions _printDataOptions;
		VolumeOptions _imageOptions;
		int _numberOfCopies;
		string _imagePath;
		string _imageOwner;
		string _printFilePath;
		string _printFileOwner;
		long _serialNumber;
		long _printFileOffset;
		long _printFileLength;

		/// <summary>
		/// Constructs the ProductionJob class.
		/// </summary>
		public ProductionJob()
		{
			// Set default values.
			_bUseEmbedded = false;
			_mediaItem = null;
			_type = ProductionJobType.Unknown;
			_flags = ProductionJobVerificationMode.NotSet;
			_numberOfCopies = 0;
			_outputBin = ProductionJobBinType.Default;
			_printType = ProductionJobPrintType.NotSet;
			_serialNumber = 0;
			_printDataOptions = new DataOptions();
			_imageOptions = new VolumeOptions();
			_printFileOffset = 0;
			// long.MaxValue marks an unbounded read length and is mapped to ulong.MaxValue when
			// the job is built.
			_printFileLength = long.MaxValue;
		}

		/// <summary>
		/// Creates and returns the equivalent PoINT.Net.Job for this instance.
		/// </summary>
		/// <returns>The mapped POint job.</returns>
		public Job GetPublisherJob()
		{
			Job productionJob = new Job();

			productionJob.Type = GetJobType();
			productionJob.ImageFile = _imagePath ?? string.Empty;
			productionJob.User = _imageOwner ?? string.Empty;
			productionJob.NumCopies = _numberOfCopies;
			// Flags are computed before PrintJob is assigned and do not depend on it.
			productionJob.Flags = GetJobFlags();

			if (_mediaItem != null)
			{
				productionJob.MediaType = _mediaItem.MediaType;
			}

			productionJob.PrintJob = GetPrintJob();

			// The uploaded image is always marked temporary. The print file is temporary whenever
			// a print type is set, and the data file only when advanced printing reads it from a
			// file.
			productionJob.IsImageFileTemporary = true;
			productionJob.IsPrintFileTemporary = (productionJob.PrintJob.Type != PoINT.Net.Enums.PrintType.Off);
			productionJob.IsDatFileTemporary = (productionJob.PrintJob.Type == PoINT.Net.Enums.PrintType.BarTender
												&& productionJob.PrintJob.LabelData.IsOdbc == false
												&& string.IsNullOrEmpty(productionJob.PrintJob.LabelData.Data.File) == false);

			return productionJob;
		}

		/// <summary>
		/// Returns the print job parameters.
		/// </summary>
		/// <returns>The mapped POint print job object.</returns>
		private PrintJob GetPrintJob()
		{
			PrintJob printJob = new PrintJob();

			// Set print options
			if (string.IsNullOrEmpty(_printFilePath))
			{
				// No print job.
				printJob.Type = PoINT.Net.Enums.PrintType.Off;
			}
			else
			{
				switch (_printType)
				{
					case ProductionJobPrintType.Advanced:
						{
							// Set the print file.
							printJob.LabelData.File = _printFilePath;
							printJob.LabelData.Offset = MapToUnsigned(_printFileOffset);
							printJob.LabelData.Length = MapToUnsigned(_printFileLength);
							printJob.LabelData.User = _printFileOwner;
							printJob.LabelData.Computer = Environment.MachineName;

							// Set the print data
							switch (_printDataOptions.DataType)
							{
								case PrintDataType.DatFile:
									printJob.LabelData.Data.File = _printDataOptions.DatFile.Path;
									printJob.LabelData.Data.Offset = MapToUnsigned(_printDataOptions.DatFile.Offset);
									printJob.LabelData.Data.Length = MapToUnsigned(_printDataOptions.DatFile.Length);
									printJob.LabelData.Data.User = _printDataOptions.DatFile.Owner;
									printJob.LabelData.Data.Computer = Environment.MachineName;
									// A negative StartRecord wraps to a large unsigned value when
									// cast.
									printJob.StartSerialNumber = (uint)_printDataOptions.DatFile.StartRecord;
									printJob.IncrementSerialNumber = _printDataOptions.DatFile.IncrementRecordNumbers;
									printJob.LabelData.IsOdbc = false;
									break;

								case PrintDataType.Odbc:
									printJob.LabelData.Odbc.CmdQuery = _printDataOptions.Odbc.QueryString;
									printJob.LabelData.Odbc.UserId = _printDataOptions.Odbc.UserName;
									printJob.LabelData.Odbc.UserPassword = _printDataOptions.Odbc.Password;
									printJob.LabelData.IsOdbc = true;
									break;

								case PrintDataType.NotSet:
									printJob.LabelData.IsOdbc = false;
									break;
							}

							// Fill-in common data
							printJob.Type = PoINT.Net.Enums.PrintType.BarTender;
							// The serial number is set for advanced printing only.
							printJob.LEStartSerialNumber = (ulong)_serialNumber;
							break;
						}
					case ProductionJobPrintType.Custom:
						{
							printJob.UserDefinedData.File = _printFilePath;
							printJob.UserDefinedData.Offset = MapToUnsigned(_printFileOffset);
							printJob.UserDefinedData.Length = MapToUnsigned(_printFileLength);
							printJob.UserDefinedData.User = _printFileOwner;
							printJob.UserDefinedData.Computer = Environment.MachineName;
							printJob.Type = PoINT.Net.Enums.PrintType.UserDefined;
							break;
						}
					case ProductionJobPrintType.Raw:
						{
							printJob.RawData.File = _printFilePath;
							printJob.RawData.Offset = MapToUnsigned(_printFileOffset);
							printJob.RawData.Length = MapToUnsigned(_printFileLength);
							printJob.RawData.User = _printFileOwner;
							printJob.RawData.Computer = Environment.MachineName;
							printJob.Type = PoINT.Net.Enums.PrintType.Raw;
							break;
						}
					case ProductionJobPrintType.NotSet:
						printJob.Type = PoINT.Net.Enums.PrintType.Off;
						break;
				}
			}

			return printJob;
		}

		/// <summary>
		/// Maps a long value to an unsigned one.
		/// </summary>
		/// <param name="value">The value to map.</param>
		/// <returns>The mapped value.</returns>
		private static ulong MapToUnsigned(long value)
		{
			ulong mapped = 0;
			// Only long.MaxValue is treated as unbounded. Other negative values wrap when cast to
			// unsigned.
			if (value == long.MaxValue) // long.MaxValue means an unbounded value
			{
				mapped = ulong.MaxValue; // this is used in POINT to say that's an unbounded long.
			}
			else
			{
				mapped = (ulong)value;
			}

			return mapped;
		}

		/// <summary>
		/// Returns the POINT job type.
		/// </summary>
		/// <returns>The job type.</returns>
		private JobType GetJobType()
		{
			// Unknown job types fall back to image and print.
			JobType jobType = JobType.Toc;

			switch (_type)
			{
				case ProductionJobType.Data:
				case ProductionJobType.Image:
					jobType = JobType.Toc;
					break;

				case ProductionJobType.Print:
					jobType = JobType.Print;
					break;
			}

			return jobType;
		}

		/// <summary>
		/// Returns a POINT JobFlags flag equivalent to this instance properties.
		/// </summary>
		/// <returns>The POINT job flag.</returns>
		private JobFlags GetJobFlags()
		{
			// Always use the cache.
			JobFlags jobFlags = JobFlags.JOB_FLG_USE_CACHE;

			// The verification mode is a bit set, so several verification flags can be combined.
			if ((_flags & ProductionJobVerificationMode.Advanced) > 0)
			{
				jobFlags |= JobFlags.FullMediaCheck;
			}

			if ((_flags & ProductionJobVerificationMode.Complete) > 0)
			{
				jobFlags |= JobFlags.Verification;
			}

			if ((_flags & ProductionJobVerificationMode.Fast) > 0)
			{
				jobFlags |= JobFlags.FastMediaCheck;
			}

			if (_outputBin == ProductionJobBinType.Sorter)
			{
				jobFlags |= JobFlags.UseSorter;
			}

			return jobFlags;
		}

		/// <summary>
		/// Indicates if the file embeds some PoINT specific data.
		/// </summary>
		public bool UseEmbeddedData
		{
			get
			{
				return _bUseEmbedded;
			}
			set
			{
				_bUseEmbedded = value;
			}
		}

		/// <summary>
		/// Provides access to the requested media type.
		/// </summary>
		public MediaItem MediaType
		{
			get
			{
				return _mediaItem;
			}
			set
			{
				_mediaItem = value;
			}
		}

		/// <summary>
		/// Provides access to the job type.
		/// </summary>
		public ProductionJobType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Provides access to the user name.
		/// </summary>
		public string User
		{
			get
			{
				// Never returns null.
				return _imageOwner ?? string.Empty;
			}
			set
			{
				_imageOwner = value;
			}
		}

		/// <summary>
		/// Provides access to the verification mode.
		/// </summary>
		public ProductionJobVerificationMode VerificationMode
		{
			get
			{
				return _flags;
			}
			set
			{
				_flags = value;
			}
		}

		/// <summary>
		/// Provides access to the number of requested copies.
		/// </summary>
		public int NumberOfCopies
		{
			get
			{
				return _numberOfCopies;
			}
			set
			{
				_numberOfCopies = value;
			}
		}

		/// <summary>
		/// Provides access to the requested output bin.
		/// </summary>
		public ProductionJobBinType OutputBin
		{
			get
			{
				return _outputBin;
			}
			set
			{
				_outputBin = value;
			}
		}

		/// <summary>
		/// Provides access to the image file path.
		/// </summary>
		public string ImagePath
		{
			get
			{
				return _imagePath;
			}
			set
			{
				_imagePath = value;
			}
		}

		/// <summary>
		/// Provides access to the print file.
		/// </summary>
		public string PrintFile
		{
			get
			{
				return _printFilePath;
			}
			set
			{
				_printFilePath = value;
			}
		}

		/// <summary>
		/// Provides access to the cache file user name.
		/// </summary>
		public string PrintFileOwner
		{
			get
			{
				return _printFileOwner;
			}
			set
			{
				_printFileOwner = value;
			}
		}

		/// <summary>
		/// Provides access to the print type.
		/// </summary>
		public ProductionJobPrintType PrintType
		{
			get
			{
				return _printType;
			}
			set
			{
				_printType = value;
			}
		}

		/// <summary>
		/// Provides access to the start serial number.
		/// </summary>
		public long SerialNumber
		{
			get
			{
				return _serialNumber;
			}
			set
			{
				_serialNumber = value;
			}
		}

		/// <summary>
		/// Provides access to the print data options.
		/// </summary>
		public DataOptions PrintDataOptions
		{
			get
			{
				return _printDataOptions;
			}
		}

		/// <summary>
		/// Provides access to the start offset of the cache file to read from.
		/// </summary>
		public long PrintFileOffset
		{
			get
			{
				return _printFileOffset;
			}
			set
			{
				_printFileOffset = value;
			}
		}

		/// <summary>
		/// Provides access to the read length.
		/// </summary>
		public long PrintFileLength
		{
			get
			{
				return _printFileLength;
			}
			set
			{
				_printFileLength = value;
			}
		}

		/// <summary>
		/// Provides access to the data processing options.
		/// </summary>
		public VolumeOptions ImageOptions
		{
			get
			{
				return _imageOptions;
			}
		}

		/// <summary>
		/// Provides data processing specific options.
		/// </summary>
		public class DataOptions
		{
			/// <summary>
			/// The data source type.
			/// </summary>
			PrintDataType _printDataType;

			/// <summary>
			/// The odbc data.
			/// </summary>
			OdbcData _odbcData;

			/// <summary>
			/// The posted data file instance.
			/// </summary>
			DatFileData _datFileData;

			/// <summary>
			/// Constructs the DataOptions class.
			/// </summary>
			public DataOptions()
			{
				// Set default values
				_printDataType = PrintDataType.NotSet;
				_odbcData = new OdbcData();
				_datFileData = new DatFileData();
			}

			/// <summary>
			/// The type of data to print.
			/// </summary>
			public PrintDataType DataType
			{
				get
				{
					return _printDataType;
				}
				set
				{
					_printDataType = value;
				}
			}

			/// <summary>
			/// The odbc data.
			/// </summary>
			public OdbcData Odbc
			{
				get
				{
					return _odbcData;
				}
			}

			/// <summary>
			/// The data file.
			/// </summary>
			public DatFileData DatFile
			{
				get
				{
					return _datFileData;
				}
			}

			/// <summary>
			/// Helper odbc data class.
			/// </summary>
			public class OdbcData
			{
				/// <summary>
				/// The query string.
				/// </summary>
				string _query;

				/// <summary>
				/// The user name.
				/// </summary>
				string _userName;

				/// <summary>
				/// The password.
				/// </summary>
				string _password;

				/// <summary>
				/// The query string.
				/// </summary>
				public string QueryString
				{
					get
					{
						return _query;
					}
					set
					{
						_query = value;
					}
				}

				/// <summary>
				/// The user name.
				/// </summary>
				public string UserName
				{
					get
					{
						return _userName;
					}
					set
					{
						_userName = value;
					}
				}

				/// <summary>
				/// The password.
				/// </summary>
				public string Password
				{
					get
					{
						return _password;
					}
					set
					{
						_password = value;
					}
				}
			}

			/// <summary>
			/// Helper data file data class.
			/// </summary>
			public class DatFileData
			{
				/// <summary>
				/// The full name.
				/// </summary>
				string _filePath;

				/// <summary>
				/// The file owner.
				/// </summary>
				string _fileOwner;

				/// <summary>
				/// The start record.
				/// </summary>
				int _startRecord;

				/// <summary>
				/// Whether or not to increment record number.
				/// </summary>
				bool _incrementRecordNumbers;

				/// <summary>
				/// The data offset in the file.
				/// </summary>
				long _offset;

				/// <summary>
				/// The length of data to read.
				/// </summary>
				long _length;

				/// <summary>
				/// Constructs the DatFileData class.
				/// </summary>
				public DatFileData()
				{
					_startRecord = 0;
					_incrementRecordNumbers = true;
					_offset = 0;
					_length = long.MaxValue; // Unbounded
				}

				/// <summary>
				/// The full path name.
				/// </summary>
				public string Path
				{
					get
					{
						return _filePath;
					}
					set
					{
						_filePath = value;
					}
				}

				/// <summary>
				/// The name of the user who posted the file.
				/// </summary>
				public string Owner
				{
					get
					{
						return _fileOwner;
					}
					set
					{
						_fileOwner = value;
					}
				}

				/// <summary>
				/// The number to start to start incrementing from.
				/// </summary>
				public int StartRecord
				{
					get
					{
						return _startRecord;
					}
					set
					{
						_startRecord = value;
					}
				}

				/// <summary>
				/// Whether or not to increment the record number.
				/// </summary>
				public bool IncrementRecordNumbers
				{
					get
					{
						return _incrementRecordNumbers;
					}
					set
					{
						_incrementRecordNumbers = value;
					}
				}

				/// <summary>
				/// The start offset to read data from.
				/// </summary>
				public long Offset
				{
					get
					{
						return _offset;
					}
					set
					{
						_offset = value;
					}
				}

				/// <summary>
				/// The length of data to read.
				/// </summary>
				public long Length
				{
					get
					{
						return _length;
					}
					set
					{
						_length = value;
					}
				}
			}
		}

		/// <summary>
		/// Provides some options for image creation.
		/// </summary>
		public class VolumeOptions
		{
			/// <summary>
			/// The volume name.
			/// </summary>
			string m_volumeName;

			/// <summary>
			/// The file systems to use to write data.
			/// </summary>
			FileSystems m_fileSystems;

			/// <summary>
			/// Constructs the VolumeOptions class.
			/// </summary>
			public VolumeOptions()
			{
				// Set default options.
                m_fileSystems = Web.FileSystems.UDF;
			}

			/// <summary>
			/// The image volume name.
			/// </summary>
			public string VolumeName
			{
				get
				{
					// A null volume name is left as it is; no default is set.
					return m_volumeName;
				}
				set
				{
					m_volumeName = value;
				}
			}

			/// <summary>
			/// The file systems to use to create the image.
			/// </summary>
			public FileSystems FileSystems
			{
				get
				{
					return m_fileSystems;
				}
				set
				{
					m_fileSystems = value;
				}
			}
		}
	}
}
