using System;
using PoINT.Net;

namespace PoINT.DORRODOR.Net
{
	/// <summary>
	/// Provides an abstraction for a print command.
	/// No fundamental validation will be done before submitting the print command to the autoloader.
	/// </summary>
	/// <remarks>
	/// Specific validation which relates to specif print modes in this class
	/// are checked during print mode selection leading to exceptions. All other validations are to be
	/// implemented by calling classes.
	/// </remarks>
	public sealed class PrintJob
	{
		/// <summary>
		/// Every property reads and writes straight through to this wrapped job, so nothing is
		/// cached in this class.
		/// </summary>
		private PoINT.Net.PrintJob _printJob;
		internal PrintJob(PoINT.Net.PrintJob printJob)
		{
			_printJob = printJob;
		}
		public PrintJob()
		{
			_printJob = new PoINT.Net.PrintJob();
		}

		/// <summary>
		/// Set flag for printing the image rotated.
		/// </summary>
		/// <see cref="RotationAngle"/>
		public bool EnableRotation
		{
			set
			{
				_printJob.IsRotator = value;
			}
			get
			{
				return _printJob.IsRotator;
			}
		}
		/// <summary>
		/// Set flag for printing before burning.
		/// </summary>
		public bool EnablePrintBefore
		{
			set
			{
				_printJob.PrintBefore = value;
			}
			get
			{
				return _printJob.PrintBefore;
			}
		}
		/// <summary>
		/// get the angle of the rotation.
		/// </summary>
		/// <see cref="EnableRotation"/>
		public int RotationAngle
		{
			set
			{
				_printJob.RotationAngle = value;
			}
			get
			{
				return _printJob.RotationAngle;
			}
		}
		/// <summary>
		/// Set the start number of the number field.
		/// </summary>
		/// <see cref="IncrementRecordNumbers"/>
		public int RecordNumber
		{
			set
			{
				// The value is cast without a range check. A negative int becomes a large uint,
				// for example -1 becomes 4294967295, and it reads back as -1.
				_printJob.StartSerialNumber = (uint) value;
			}
			get
			{
				return (int) _printJob.StartSerialNumber;
			}
		}
		/// <summary>
		/// Set flag for incrementing number fields per job.
		/// </summary>
		/// <see cref="RecordNumber"/>
		public bool IncrementRecordNumbers
		{
			set
			{
				_printJob.IncrementSerialNumber = value;
			}
			get
			{
				return _printJob.IncrementSerialNumber;
			}
		}
		/// <summary>
		/// Set string to represent in the text-type field specified by field number.
		/// </summary>
		public string FieldValue
		{
			set
			{
				_printJob.Value = value;
			}
			get
			{
				return _printJob.Value;
			}
		}
		/// <summary>
		/// Set number of the text field to replace. The first field in a file has field number "1".
		/// </summary>
		public int FieldNumber
		{
			set
			{
				// Same unchecked cast as RecordNumber; a negative field number reaches the wrapped
				// job as a large unsigned value.
				_printJob.FieldNumber = (uint)value;
			}
			get
			{
				return (int) _printJob.FieldNumber;
			}
		}
		/// <summary>
		/// Set the 64-bit value to use for the next 64-bit number field.
		/// </summary>
		public long SerialNumber
		{
			set
			{
				// The signed-to-unsigned cast is unchecked, so values above long.MaxValue in the
				// wrapped job read back as negative numbers.
				_printJob.LEStartSerialNumber = (ulong)value;
			}
			get
			{
				return (long)_printJob.LEStartSerialNumber;
			}
		}
		/// <summary>
		/// Set image print type for the manual image printing API call.
		/// </summary>
		public PrintType Type
		{
			set
			{
				_printJob.Type = MapFromPrintType(value);
			}
			get
			{
				return MapToPrintType(_printJob.Type);
			}
		}
		/// <summary>
		/// Set label print type for the manual label printing API call.
		/// </summary>
		public AdvancedData LabelData
		{
			get
			{
				// Each read returns a new wrapper over the job's shared label data. Settings made
				// through the wrapper are applied to this job, and the wrapper object itself need
				// not be kept.
				return new AdvancedData(_printJob.LabelData);
			}
		}
		/// <summary>
		/// Set the raw print type for the manual label printing API call.
		/// </summary>
		public PrintFileInfo RawData
		{
			get
			{
				return new PrintFileInfo(_printJob.RawData);
			}
		}
		/// <summary>
		/// Set the user-defined print type for the manual label printing API call.
		/// </summary>
		public PrintFileInfo UserDefinedData
		{
			get
			{
				return new PrintFileInfo(_printJob.UserDefinedData);
			}
		}
		/// <summary>
		/// Set image print type for the manual command line call
		/// </summary>
		public string CommandLine
		{
			set
			{
				_printJob.CommandLine = value;
			}
			get
			{
				return _printJob.CommandLine;
			}
		}
		/// <summary>
		/// Copy this print job from another print job
		/// </summary>
		/// <param name="printJob">print job to copy from</param>
		public void Copy(PrintJob printJob)
		{
			// A null source is ignored and leaves this job unchanged.
			if (printJob != null)
			{
				_printJob.Copy(printJob._printJob);
			}
		}
		/// <summary>
		/// Clear this print job
		/// </summary>
		public void Clear()
		{
			_printJob.Clear();
		}
		
		private static PoINT.Net.Enums.PrintType MapFromPrintType(PrintType printType)
		{
			// A value outside the known cases falls back to off rather than throwing;
			// MapToPrintType below does the same in the other direction.
			PoINT.Net.Enums.PrintType result = PoINT.Net.Enums.PrintType.Off;
			switch (printType)
			{
				case PrintType.Off:
					result = PoINT.Net.Enums.PrintType.Off;
					break;
				case PrintType.Raw:
					result = PoINT.Net.Enums.PrintType.Raw;
					break;
				case PrintType.Advanced:
					result = PoINT.Net.Enums.PrintType.BarTender;
					break;
				case PrintType.UserDefined:
					result = PoINT.Net.Enums.PrintType.UserDefined;
					break;
				case PrintType.CommandLine:
					result = PoINT.Net.Enums.PrintType.CommandLine;
					break;
			}
			return result;
		}

		private static PrintType MapToPrintType(PoINT.Net.Enums.PrintType printType)
		{
			PrintType result = PrintType.Off;
			switch (printType)
			{
				case PoINT.Net.Enums.PrintType.Off:
					result = PrintType.Off;
					break;
				case PoINT.Net.Enums.PrintType.Raw:
					result = PrintType.Raw;
					break;
				case PoINT.Net.Enums.PrintType.BarTender:
					result = PrintType.Advanced;
					break;
				case PoINT.Net.Enums.PrintType.UserDefined:
					result = PrintType.UserDefined;
					break;
				case PoINT.Net.Enums.PrintType.CommandLine:
					result = PrintType.CommandLine;
					break;
			}
			return result;
		}

		/// <summary>
		/// Thin wrapper over PoINT.Net.RawData; setters write straight through to the wrapped
		/// object.
		/// </summary>
		public class PrintFileInfo
		{
			private PoINT.Net.RawData _data;
			public PrintFileInfo(PoINT.Net.RawData data)
			{
				_data = data;
			}

			public PrintFileInfo()
			{
				_data = new PoINT.Net.RawData();
			}

			/// <summary>
			/// Username for print from foreign machine. Set to NULL for local printing.
			/// </summary>
			public string User {
				set
				{
					_data.User = value;
				}
				get
				{
					return _data.User;
				}
			}
			/// <summary>
			/// Computer name for print from foreign machine. Set to NULL for local printing.
			/// </summary>
			public string Computer {
				set
				{
					_data.Computer = value;
				}
				get
				{
					return _data.Computer;
				}
			}
			/// <summary>
			/// Path and filename on the APS host to print. The file can be located on a local or network drive
			/// </summary>
			public string File {
				set
				{
					_data.File = value;
				}
				get
				{
					return _data.File;
				}
			}
			/// <summary>
			/// Offset in bytes from beginning of the source data file or beginning of a specific page if the file format is PDF.
			/// Set to 0 to start at beginning of the file or page.
			/// </summary>
			public long Offset
			{
				set
				{
					// The cast is unchecked, so a negative offset becomes a huge unsigned value.
					// Length below behaves the same way.
					_data.Offset = (ulong)value;
				}
				get
				{
					return (long)_data.Offset;
				}
			}
			/// <summary>
			/// Number of bytes to read from data file for raw data print, or number of bytes to read from a PDF page starting at the Offset for PDF page print.
			/// Set to 0 to read to the end of the file or page.
			/// </summary>
			public long Length
			{
				set
				{
					_data.Length = (ulong)value;
				}
				get
				{
					return (long)_data.Length;
				}
			}

			/// <summary>
			/// Clear this raw data information
			/// </summary>
			public void Clear()
			{
				_data.Clear();
			}
			/// <summary>
			/// Copy this raw data information from another raw data information
			/// </summary>
			public void Copy(PrintFileInfo printFileInfo)
			{
				if (printFileInfo != null)
				{
					_data.Copy(printFileInfo._data);
				}
			}
		}

		public class ODBCData
		{
			private PoINT.Net.OdbcData _data;
			public ODBCData(PoINT.Net.OdbcData data)
			{
				_data = data;
			}

			/// <summary>
			/// Set SQL statement for data retrieval.
			/// </summary>
			public string CmdQuery
			{
				set
				{
					_data.CmdQuery = value;
				}
				get
				{
					return _data.CmdQuery;
				}
			}
			/// <summary>
			/// Set user ID for access to ODBC data source. Set to NULL for none
			/// </summary>
			public string UserId
			{
				set
				{
					_data.UserId = value;
				}
				get
				{
					return _data.UserId;
				}
			}
			/// <summary>
			/// Set password for ODBC data source access. Set to NULL for none
			/// </summary>
			public string UserPassword
			{
				set
				{
					_data.UserPassword = value;
				}
				get
				{
					return _data.UserPassword;
				}

			}
		}

		public class AdvancedData : PrintFileInfo
		{
			private PoINT.Net.LabelData _data;
			/// <summary>
			/// The same label data object is passed to the base class and kept here, so the
			/// inherited file properties and the label-specific properties act on one object.
			/// </summary>
			public AdvancedData(PoINT.Net.LabelData data) : base (data)
			{
				_data = data;
			}

			/// <summary>
			/// Set to true for ODBC print or false for file print.
			/// </summary>
			public bool IsOdbc
			{
				set
				{
					_data.IsOdbc = value;
				}
				get
				{
					return _data.IsOdbc;
				}
			}

			public PrintFileInfo Data
			{
				get
				{
					return new PrintFileInfo(_data.Data);
				}
			}

			public ODBCData Odbc
			{
				get
				{
					return new ODBCData(_data.Odbc);
				}
			}
		}

	}
}
