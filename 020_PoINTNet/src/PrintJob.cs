using PoINT.Net.Enums;

namespace PoINT.Net
{
    /// <summary>
    /// A reference to print data: a file on a named computer and user, with an offset and length
    /// into it.
    /// </summary>
    [System.Serializable]
    public class RawData
    {
        private string m_computer;
        private string m_user;
        private string m_file;
        private ulong m_offset;
        private ulong m_length;

        /// <summary>
        /// Creates a new RawData instance.
        /// </summary>
        public RawData()
        {
            // Calls the virtual Clear. In a derived class the override therefore runs before that
            // class's own constructor body.
            Clear();
        }

        /// <summary>
        /// Copies raw data properties to this RawData.
        /// </summary>
        /// <param name="rawData"></param>
        public void Copy(RawData rawData)
        {
            if (rawData == null)
            {
                Clear();
            }
            else
            {
                m_computer = rawData.Computer;
                m_user = rawData.User;
                m_file = rawData.File;
                m_offset = rawData.Offset;
                m_length = rawData.Length;
            }
        }

        /// <summary>
        /// Clear raw data properties.
        /// </summary>
        public virtual void Clear()
        {
            m_computer = string.Empty;
            m_user = string.Empty;
            m_file = string.Empty;
            m_offset = 0;
            m_length = 0;
        }

        /// <summary>
        /// Gets the offset of the file to print.
        /// </summary>
        public ulong Offset
        {
            get
            {
                return m_offset;
            }
            set
            {
                m_offset = value;
            }
        }

        /// <summary>
        /// Gets the length of the file to print.
        /// </summary>
        public ulong Length
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
            }
        }

        /// <summary>
        /// Gets the file name to print.
        /// </summary>
        public string File
        {
            get
            {
                return m_file;
            }
            set
            {
                m_file = value;
            }
        }

        /// <summary>
        /// Gets the owner of the file to print.
        /// </summary>
        public string Computer
        {
            get
            {
                return m_computer;
            }
            set
            {
                m_computer = value;
            }
        }

        /// <summary>
        /// Gets the user of the file to print.
        /// </summary>
        public string User
        {
            get
            {
                return m_user;
            }
            set
            {
                m_user = value;
            }
        }
    }

    /// <summary>
    /// Label source that is either raw file data or ODBC data; IsOdbc selects which one applies. It
    /// also inherits file fields of its own from RawData.
    /// </summary>
    [System.Serializable]
    public sealed class LabelData : RawData
    {
        private bool isOdbc;
        private RawData rawData;
        private OdbcData odbcData;

        /// <summary>
        /// Creates a new LabelData instance.
        /// </summary>
        public LabelData()
        {
            // The constructor body clears a second time. The first call, from the base
            // constructor, has already run the override and created the sub-objects.
            Clear();
        }

        /// <summary>
        /// Replaces the sub-objects with new instances instead of clearing them in place.
        /// References a caller obtained earlier from Data or Odbc are therefore detached
        /// afterwards.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            rawData = new RawData();
            odbcData = new OdbcData();
            isOdbc = false;
        }

        /// <summary>
        /// Copies label data properties to this LabelData.
        /// </summary>
        /// <param name="labelData">Specifies the LabelData to be copied.</param>
        public void Copy(LabelData labelData)
        {
            if (labelData == null)
            {
                Clear();
            }
            else
            {
                // Copies the inherited RawData fields first; the nested Data object is copied
                // separately below.
                base.Copy(labelData);

                rawData.Copy(labelData.Data);
                odbcData.Copy(labelData.Odbc);
                isOdbc = labelData.IsOdbc;
            }
        }

        /// <summary>
        /// A different object from this instance's own inherited RawData fields. Both exist
        /// independently.
        /// </summary>
        public RawData Data
        {
            get
            {
                return rawData;
            }
        }

        public OdbcData Odbc
        {
            get
            {
                return odbcData;
            }
        }

        public bool IsOdbc
        {
            get
            {
                return isOdbc;
            }
            set
            {
                isOdbc = value;
            }
        }
    }

    /// <summary>
    /// A label print job. Every nested data object is created once and owned by the job, and Copy
    /// and Clear change them in place.
    /// </summary>
    [System.Serializable]
    public sealed class PrintJob
    {
        private PrintType type;
        /// <summary>
        /// Holds the value exposed as StartSerialNumber; the field name and the property name
        /// differ.
        /// </summary>
        private uint startRecordNumber;
        private uint fieldNumber;
        private string fieldValue;
        private int rotationAngle;
        /// <summary>
        /// Holds the value exposed as LEStartSerialNumber, a 64-bit counterpart to the 32-bit
        /// StartSerialNumber.
        /// </summary>
        private ulong startSerialNumber;
        private bool incrementRecordNumbers;
        private bool enableRotatation;
        private bool enablePrintBefore;
        private Delimiter delimiter;
        private RawData rawData;
        private LabelData labelData;
        private RawData userDefinedData;
        private string cmdLine;

        /// <summary>
        /// Creates a new PrintJob instance.
        /// </summary>
        public PrintJob()
        {
            // The sub-objects must exist before Clear runs, because Clear calls Clear on each of
            // them.
            labelData = new LabelData();
            rawData = new RawData();
            userDefinedData = new RawData();
            cmdLine = string.Empty;

            Clear();
        }

        /// <summary>
        /// Copies print job properties to this PrintJob.
        /// </summary>
        /// <param name="printJob"></param>
        public void Copy(PrintJob printJob)
        {
            if (printJob == null)
            {
                throw new System.ArgumentNullException("printJob");
            }

            type = printJob.Type;
            // Reads through the property, whose backing field is startRecordNumber, so the two
            // names refer to the same value.
            startRecordNumber = printJob.StartSerialNumber;
            fieldNumber = printJob.FieldNumber;
            fieldValue = printJob.Value;
            rotationAngle = printJob.RotationAngle;
            startSerialNumber = printJob.LEStartSerialNumber;
            incrementRecordNumbers = printJob.IncrementSerialNumber;
            enableRotatation = printJob.IsRotator;
            enablePrintBefore = printJob.PrintBefore;
            delimiter = printJob.Delimiter;

            rawData.Copy(printJob.RawData);
            userDefinedData.Copy(printJob.UserDefinedData);
            labelData.Copy(printJob.LabelData);
            // Null or empty both become an empty string, so CommandLine is never null after a
            // copy.
            cmdLine = string.IsNullOrEmpty(printJob.CommandLine) ? string.Empty : string.Copy(printJob.CommandLine);
        }

        /// <summary>
        /// Gets the print type.
        /// </summary>
        public PrintType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Returns startRecordNumber; see LEStartSerialNumber for the 64-bit start value.
        /// </summary>
        public uint StartSerialNumber
        {
            get
            {
                return startRecordNumber;
            }
            set
            {
                startRecordNumber = value;
            }
        }

        /// <summary>
        /// Gets the number of the label field to fill with the print value.
        /// </summary>
        public uint FieldNumber
        {
            get
            {
                return fieldNumber;
            }
            set
            {
                fieldNumber = value;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            get
            {
                return fieldValue;
            }
            set
            {
                fieldValue = value;
            }
        }

        /// <summary>
        /// Gets a value specifying the precise rotation angle for a print.
        /// </summary>
        public int RotationAngle
        {
            get
            {
                return rotationAngle;
            }
            set
            {
                rotationAngle = value;
            }
        }

        /// <summary>
        /// Gets the start record number.
        /// </summary>
        public ulong LEStartSerialNumber
        {
            get
            {
                return startSerialNumber;
            }
            set
            {
                startSerialNumber = value;
            }
        }

        /// <summary>
        /// Gets wether the field value should be incremented for each disc.
        /// </summary>
        public bool IncrementSerialNumber
        {
            get
            {
                return incrementRecordNumbers;
            }
            set
            {
                incrementRecordNumbers = value;
            }
        }

        /// <summary>
        /// Gets wether to self rotation should be enabled on supported drives.
        /// </summary>
        public bool IsRotator
        {
            get
            {
                return enableRotatation;
            }
            set
            {
                enableRotatation = value;
            }
        }

        /// <summary>
        /// Gets wether the label should be printed before data is written to the disc.
        /// </summary>
        public bool PrintBefore
        {
            get
            {
                return enablePrintBefore;
            }
            set
            {
                enablePrintBefore = value;
            }
        }

        /// <summary>
        /// Gets the attributes of the file to print.
        /// </summary>
        public RawData RawData
        {
            get
            {
                return rawData;
            }
        }

        /// <summary>
        /// Gets the attributes of user defined data.
        /// </summary>
        public RawData UserDefinedData
        {
            get
            {
                return userDefinedData;
            }
        }

        /// <summary>
        /// Gets the attributes of the label to print.
        /// </summary>
        public LabelData LabelData
        {
            get
            {
                return labelData;
            }
        }

        /// <summary>
        /// Gets a command line with which the job is continued processing on another computer.
        /// The command line must be an entire Publisher command line(executable name, options and parameter/s) but should contain not modifications of this job.
        /// </summary>
        public string CommandLine
        {
            get
            {
                return cmdLine;
            }
            // Not normalised, so assigning null here makes CommandLine null until Copy or Clear
            // runs.
            set
            {
                cmdLine = value;
            }
        }

        /// <summary>
        /// Gets the delimiter.
        /// </summary>
        public Delimiter Delimiter
        {
            get
            {
                return delimiter;
            }
            set
            {
                delimiter = value;
            }
        }

        /// <summary>
        /// Clear print job properties.
        /// </summary>
        public void Clear()
        {
            type = PrintType.Off;
            startRecordNumber = 0;
            fieldNumber = 0;
            fieldValue = string.Empty;
            rotationAngle = 0;
            startSerialNumber = 0;
            incrementRecordNumbers = false;
            enableRotatation = false;
            enablePrintBefore = false;
            delimiter = Delimiter.Comma;

            rawData.Clear();
            labelData.Clear();
            userDefinedData.Clear();
            cmdLine = string.Empty;
        }
    }
}
