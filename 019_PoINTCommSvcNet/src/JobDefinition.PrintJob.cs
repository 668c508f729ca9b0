/*
 * Exposes a native print-job record and its alternative sub-records as .NET properties that read
 * and write through raw pointers, with no copy of the data kept on the managed side. PrintJob
 * holds a pointer into a parent record and builds its RawFile, AdvancedFile and CmdFile views at
 * the same address, 280 bytes in, so the three overlay one region and a write through one changes
 * what the others read. AdvancedFile does the same with AdvancedFileData and AdvancedODBCData at
 * offset 552 of its own record. Enum properties translate managed values to small native integers,
 * boolean properties store 1 or 0, and string setters copy into fixed-size byte buffers after a
 * length check.
 */
using System;
using System.Diagnostics;
using PoINT.Tools;
using PoINT.CommSvc.Net.Tools;

namespace PoINT.CommSvc.Net
{
    public partial class JobDefinition
    {
        #region Class definition - PrintJob

        public partial class PrintJob
        {
            #region Private member variables

            /// <summary>
            /// Points into a record owned by the JobDefinition that built this object; PrintJob
            /// neither allocates nor frees it, so every property here is usable only while that
            /// owner's record is alive.
            /// </summary>
            unsafe SPrJob* m_pPrJob = null;
            /// <summary>
            /// Built once in the constructor and returned unchanged by RawData, so callers holding
            /// the view see later writes made through any other view of the same bytes.
            /// </summary>
            RawFile m_rawFile = null;
            AdvancedFile m_advancedFile = null;
            CmdFile m_cmdFile = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Rejects a null pointer before any view is built, so the three nested views never
            /// receive an address derived from null.
            /// </summary>
            internal unsafe PrintJob(SPrJob* pPrJob)
            {
                if (pPrJob == null)
                    throw new ArgumentNullException("pPrJob");

                m_pPrJob = pPrJob;
                // All three views are given the same address, 280 bytes past the start of the
                // print-job record; they are not separate storage, and none of them reads the Type
                // field to decide whether its layout currently applies.
                m_rawFile = new RawFile((SPrRaw*)(((byte*)(pPrJob))+280));
                m_advancedFile = new AdvancedFile((SPrBarTender*)(((byte*)(m_pPrJob))+280));
                m_cmdFile = new CmdFile((SPrCmd*)(((byte*)(m_pPrJob))+280));
            }

            #endregion

            #region Public properties

            /// <summary>
            /// Maps the pair of native fields type and nsdk to one managed value; the setter writes
            /// one or both of them depending on the case.
            /// </summary>
            public unsafe PrintJobType Type
            {
                get
                {
                    PrintJobType eValue = PrintJobType.Off;
                    // Native values outside 0 to 3 match no case and read as Off, the same result
                    // as a stored 0.
                    switch (m_pPrJob->type)
                    {
                        case 0: { eValue = PrintJobType.Off; break; }
                        case 1: { eValue = PrintJobType.RAW; break; }
                        case 2: { eValue = PrintJobType.Advanced; break; }
                        case 3:
                            {
                                // Type 3 is split by the second field: 3 with nsdk 0 reads as
                                // CommandLineExecute and 3 with nsdk 1 reads as UserDefined.
                                switch (m_pPrJob->nsdk)
                                {
                                    case 0: { eValue = PrintJobType.CommandLineExecute; break; }
                                    case 1: { eValue = PrintJobType.UserDefined; break; }
                                    // In a debug build an nsdk other than 0 or 1 with type 3
                                    // raises an assertion; in a release build the value falls
                                    // through and reads as Off.
                                    default: Debug.Assert(false, "Unknown command line print job type"); break;
                                }

                                break;
                            }
                    }

                    return eValue;
                }

                // Off, RAW and Advanced write only type and leave nsdk as it was; a managed value
                // matching no case writes nothing at all.
                set
                {
                    switch (value)
                    {
                        case PrintJobType.Off:  { m_pPrJob->type = 0; break; }
                        case PrintJobType.RAW: { m_pPrJob->type = 1; break; }
                        case PrintJobType.Advanced: { m_pPrJob->type = 2; break; }
                        case PrintJobType.UserDefined:
                            {
                                m_pPrJob->type = 3;
                                // nsdk must be written together with type 3 because the getter
                                // reads it to tell UserDefined from CommandLineExecute.
                                m_pPrJob->nsdk = 1;
                                break;
                            }
                        case PrintJobType.CommandLineExecute:
                            {
                                m_pPrJob->type = 3;
                                m_pPrJob->nsdk = 0;
                                break;
                            }
                    }
                }
            }

            /// <summary>
            /// Stored as a signed int; in the default unchecked context values above int.MaxValue
            /// round-trip, e.g. 3000000000 is stored as -1294967296 and read back as 3000000000.
            /// </summary>
            public unsafe uint SerialNumber
            {
                get
                {
                    return (uint)(m_pPrJob->serialNo);
                }

                set
                {
                    m_pPrJob->serialNo = (int)value;
                }
            }

            /// <summary>
            /// Any nonzero native value reads as true; the setter only ever writes 1 or 0.
            /// </summary>
            public unsafe bool IncrementSerialNumber
            {
                get
                {
                    return (m_pPrJob->serialIncrement != 0);
                }

                set
                {
                    m_pPrJob->serialIncrement = (value == true) ? 1 : 0;
                }
            }

            /// <summary>
            /// Uses the same signed-to-unsigned cast round trip as SerialNumber, so large values
            /// read back unchanged.
            /// </summary>
            public unsafe uint FieldNumber
            {
                get
                {
                    return (uint)(m_pPrJob->fieldIdx);
                }

                set
                {
                    m_pPrJob->fieldIdx = (int)value;
                }
            }

            /// <summary>
            /// Native values outside 0 to 3 read as MxQuoteComma, the same as a stored 0; a managed
            /// value matching no case in the setter leaves the field unchanged.
            /// </summary>
            public unsafe PrintDataDelimiter Delimiter
            {
                get
                {
                    PrintDataDelimiter eValue = PrintDataDelimiter.MxQuoteComma;
                    switch (m_pPrJob->delimiter)
                    {
                        case 0: { eValue = PrintDataDelimiter.MxQuoteComma; break; }
                        case 1: { eValue = PrintDataDelimiter.QuoteComma; break; }
                        case 2: { eValue = PrintDataDelimiter.Comma; break; }
                        case 3: { eValue = PrintDataDelimiter.Tab; break; }
                    }

                    return eValue;
                }

                set
                {
                    switch (value)
                    {
                        case PrintDataDelimiter.MxQuoteComma: { m_pPrJob->delimiter = 0; break; }
                        case PrintDataDelimiter.QuoteComma: { m_pPrJob->delimiter = 1; break; }
                        case PrintDataDelimiter.Comma: { m_pPrJob->delimiter = 2; break; }
                        case PrintDataDelimiter.Tab: { m_pPrJob->delimiter = 3; break; }
                    }
                }
            }

            /// <summary>
            /// The getter builds a string from the bytes of the value buffer up to the first zero
            /// byte.
            /// </summary>
            public unsafe String Value
            {
                get
                {
                    return new String(m_pPrJob->value);
                }

                set
                {
                    // A null or empty string is ignored rather than written, so the text already
                    // in the buffer stays in place.
                    if (String.IsNullOrEmpty(value) == false)
                    {
                        // The buffer holds 256 bytes including the terminator, so at most 255
                        // characters are accepted; a 256-character string throws before anything
                        // is copied.
                        if (value.Length >= 256)
                            throw new ArgumentOutOfRangeException("value");

                        // The NStringA holding the narrow copy is disposed right after strcpy_s,
                        // once its bytes are already in the native buffer.
                        using (NStringA strValue = new NStringA(value))
                        {
                            Module1.strcpy_s(m_pPrJob->value, 256, strValue);
                        }
                    }
                }
            }

            /// <summary>
            /// Nonzero reads as true; the setter writes 1 or 0.
            /// </summary>
            public unsafe bool IsRotator
            {
                get
                {
                    return (m_pPrJob->rotate != 0);
                }

                set
                {
                    m_pPrJob->rotate = (value == true) ? 1 : 0;
                }
            }

            /// <summary>
            /// Passed straight through to the native field with no range check, so any int,
            /// negative ones included, is stored as given.
            /// </summary>
            public unsafe int RotationAngle
            {
                get
                {
                    return m_pPrJob->rotateAngle;
                }

                set
                {
                    m_pPrJob->rotateAngle = value;
                }
            }

            /// <summary>
            /// Follows the same 1-or-0 convention as the other boolean fields of this record.
            /// </summary>
            public unsafe bool PrintBefore
            {
                get
                {
                    return (m_pPrJob->printBefore != 0);
                }

                set
                {
                    m_pPrJob->printBefore = (value == true) ? 1 : 0;
                }
            }

            /// <summary>
            /// Stored as a signed long; values above long.MaxValue are stored as negatives and the
            /// ulong cast in the getter recovers them unchanged.
            /// </summary>
            public unsafe ulong AdvancedSerialNumber
            {
                get
                {
                    return (ulong)(m_pPrJob->advSerialNo);
                }

                set
                {
                    m_pPrJob->advSerialNo = (long)value;
                }
            }

            /// <summary>
            /// Always the same instance built in the constructor, not a new view per call.
            /// </summary>
            public RawFile RawData
            {
                get
                {
                    return m_rawFile;
                }
            }

            public AdvancedFile AdvancedData
            {
                get
                {
                    return m_advancedFile;
                }
            }

            /// <summary>
            /// Shares its bytes with RawData and AdvancedData, so setting File here also changes
            /// what RawFile.File reads from offset 0 of that region.
            /// </summary>
            public CmdFile CommandLineData
            {
                get
                {
                    return m_cmdFile;
                }
            }

            #endregion
        }

        #endregion

        #region Class definition - RawFile

        public partial class PrintJob
        {
            /// <summary>
            /// Views the region as a 260-byte file buffer at offset 0, a 16-byte computer buffer at
            /// offset 280 and a 256-byte user buffer at offset 296, immediately after the computer
            /// buffer (280 + 16 = 296), plus native offset and length fields.
            /// </summary>
            public class RawFile
            {
                #region Private member variables

                /// <summary>
                /// Borrowed pointer into the parent print-job record; this class never frees it.
                /// </summary>
                unsafe SPrRaw* m_pPrRaw = null;

                #endregion

                #region Constructors

                /// <summary>
                /// Only PrintJob builds this view, passing an address inside its own record.
                /// </summary>
                internal unsafe RawFile(SPrRaw* pPrRaw)
                {
                    if (pPrRaw == null)
                        throw new ArgumentNullException("pPrRaw");

                    m_pPrRaw = pPrRaw;
                }

                #endregion

                #region Public properties

                public unsafe String File
                {
                    get
                    {
                        // Reads from the very start of the region, where the file buffer begins.
                        return new String(((sbyte *)(m_pPrRaw)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // 260 bytes including the terminator allow at most 259 characters;
                            // longer input throws and leaves the buffer untouched.
                            if (value.Length >= 260)
                                throw new ArgumentOutOfRangeException("fileName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s((SByte*)m_pPrRaw, 260, tmp);
                            }
                        }
                    }
                }

                public unsafe String Computer
                {
                    get
                    {
                        return new String((sbyte*)(((byte*)(m_pPrRaw))+280));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // The name is normalized before the length check, so the 16-byte limit
                            // of 15 characters plus terminator applies to the normalized string,
                            // not to the caller's input.
                            String strValue = Helpers.NormalizeComputerName(value);
                            if (strValue.Length >= 16)
                                throw new ArgumentOutOfRangeException("computerName");

                            using (NStringA tmp = new NStringA(strValue))
                            {
                                Module1.strcpy_s(((sbyte *)(((byte *)(m_pPrRaw))+280)), 16, tmp);
                            }
                        }
                    }
                }

                public unsafe String User
                {
                    get
                    {
                        return new String(((sbyte *)(((byte *)(m_pPrRaw))+296)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // The 256-byte user buffer runs from offset 296 to 552, so at most 255
                            // characters are accepted.
                            if (value.Length >= 256)
                                throw new ArgumentOutOfRangeException("userName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s(((sbyte *)(((byte *)(m_pPrRaw))+296)), 256, tmp);
                            }
                        }
                    }
                }

                /// <summary>
                /// Stored as a signed long; the casts in both directions round-trip values above
                /// long.MaxValue unchanged.
                /// </summary>
                public unsafe ulong Offset
                {
                    get
                    {
                        return (ulong)m_pPrRaw->offset;
                    }

                    set
                    {
                        m_pPrRaw->offset = (long)value;
                    }
                }

                public unsafe ulong Length
                {
                    get
                    {
                        return (ulong)m_pPrRaw->length;
                    }

                    set
                    {
                        m_pPrRaw->length = (long)value;
                    }
                }

                #endregion
            }
        }

        #endregion

        #region Class definition - AdvancedFileData

        public partial class PrintJob
        {
            /// <summary>
            /// Reads and writes the same layout as RawFile: a 260-byte file buffer at 0, computer
            /// at 280, user at 296, plus offset and length fields.
            /// </summary>
            public class AdvancedFileData
            {
                #region Private member variables

                /// <summary>
                /// Borrowed pointer set by AdvancedFile; it is the same address that
                /// AdvancedODBCData wraps.
                /// </summary>
                unsafe SPrBtd* m_pPrBtd = null;

                #endregion

                #region Constructors

                /// <summary>
                /// Only AdvancedFile builds this view, 552 bytes into its own record.
                /// </summary>
                internal unsafe AdvancedFileData(SPrBtd* pPrBtd)
                {
                    if (pPrBtd == null)
                        throw new ArgumentNullException("pPrBtd");

                    m_pPrBtd = pPrBtd;
                }

                #endregion

                #region Public properties

                public unsafe String File
                {
                    get
                    {
                        return new String(((sbyte *)(m_pPrBtd)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // Accepts at most 259 characters because the 260-byte buffer also
                            // needs the terminator.
                            if (value.Length >= 260)
                                throw new ArgumentOutOfRangeException("fileName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s((sbyte*)m_pPrBtd, 260, tmp);
                            }
                        }
                    }
                }

                public unsafe String Computer
                {
                    get
                    {
                        return new String(((sbyte *)(((byte *)(m_pPrBtd))+280)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // Normalization happens before the length check, as in every Computer
                            // setter in this file.
                            String strValue = Helpers.NormalizeComputerName(value);
                            if (strValue.Length >= 16)
                                throw new ArgumentOutOfRangeException("computerName");

                            using (NStringA tmp = new NStringA(strValue))
                            {
                                Module1.strcpy_s(((sbyte*)(((byte*)(m_pPrBtd)) + 280)), 16, tmp);
                            }
                        }
                    }
                }

                public unsafe String User
                {
                    get
                    {
                        return new String(((sbyte *)(((byte *)(m_pPrBtd))+296)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            if (value.Length >= 256)
                                throw new ArgumentOutOfRangeException("userName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s(((sbyte*)(((byte*)(m_pPrBtd)) + 296)), 256, tmp);
                            }
                        }
                    }
                }

                /// <summary>
                /// Offset and Length use the same signed-to-unsigned round trip as the RawFile
                /// properties.
                /// </summary>
                public unsafe ulong Offset
                {
                    get
                    {
                        return (ulong)(m_pPrBtd->offset);
                    }

                    set
                    {
                        m_pPrBtd->offset = (long)value;
                    }
                }

                public unsafe ulong Length
                {
                    get
                    {
                        return (ulong)(m_pPrBtd->length);
                    }

                    set
                    {
                        m_pPrBtd->length = (long)value;
                    }
                }

                #endregion
            }
        }

        #endregion

        #region Class definition - AdvancedODBCData

        public partial class PrintJob
        {
            /// <summary>
            /// Views the region as three consecutive 260-byte buffers: the where clause at 0, the
            /// user id at 260 and the password at 520.
            /// </summary>
            public class AdvancedODBCData
            {
                #region Private member variables

                /// <summary>
                /// Same address as the AdvancedFileData pointer, so a where clause written here
                /// overwrites the bytes that FileData.File reads.
                /// </summary>
                unsafe SPrODBC* m_pPrODBC = null;

                #endregion

                #region Constructors

                internal unsafe AdvancedODBCData(SPrODBC* pPrODBC)
                {
                    if (pPrODBC == null)
                        throw new ArgumentNullException("pPrODBC");

                    m_pPrODBC = pPrODBC;
                }

                #endregion

                #region Public properties

                public unsafe String WhereClause
                {
                    get
                    {
                        return new String(((sbyte *)(m_pPrODBC)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // Each of the three buffers takes at most 259 characters plus a
                            // terminator.
                            if (value.Length >= 260)
                                throw new ArgumentOutOfRangeException("whereClause");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s((sbyte*)m_pPrODBC, 260, tmp);
                            }
                        }
                    }
                }

                public unsafe String UserId
                {
                    get
                    {
                        // Begins exactly where the 260-byte where-clause buffer ends.
                        return new String(((sbyte *)(((byte *)(m_pPrODBC))+260)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            if (value.Length >= 260)
                                throw new ArgumentOutOfRangeException("userId");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s(((sbyte*)(((byte*)(m_pPrODBC)) + 260)), 260, tmp);
                            }
                        }
                    }
                }

                public unsafe String UserPwd
                {
                    get
                    {
                        // Begins at 520, the end of the user-id buffer, which itself started at
                        // 260.
                        return new String(((sbyte *)(((byte *)(m_pPrODBC))+520)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            if (value.Length >= 260)
                                throw new ArgumentOutOfRangeException("userPwd");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s(((sbyte*)(((byte*)(m_pPrODBC)) + 520)), 260, tmp);
                            }
                        }
                    }
                }

                #endregion
            }
        }

        #endregion

        #region Class definition - AdvancedFile

        public partial class PrintJob
        {
            /// <summary>
            /// Adds its own file, computer and user buffers, offset, length and an ODBC flag to the
            /// two overlapping sub-views built in its constructor.
            /// </summary>
            public class AdvancedFile
            {
                #region Private member variables

                /// <summary>
                /// Borrowed pointer into the print-job record at offset 280 of that record; owned
                /// by the JobDefinition that built the parent PrintJob.
                /// </summary>
                unsafe SPrBarTender* m_pPrBarTender = null;
                AdvancedFileData m_pFileData = null;
                AdvancedODBCData m_pODBCData = null;

                #endregion

                #region Constructors

                internal unsafe AdvancedFile(SPrBarTender* pPrBarTender)
                {
                    if (pPrBarTender == null)
                        throw new ArgumentNullException("pPrBarTender");

                    m_pPrBarTender = pPrBarTender;
                    // Both sub-views are given the same address, 552 bytes past the start of this
                    // record, so they overlay one region; writes through FileData change what
                    // ODBCData reads and the reverse.
                    m_pFileData = new AdvancedFileData((SPrBtd*)(((byte*)(pPrBarTender))+552));
                    m_pODBCData = new AdvancedODBCData((SPrODBC*)(((byte*)(m_pPrBarTender))+552));
                }

                #endregion

                #region Public properties

                public unsafe String File
                {
                    get
                    {
                        // Unlike RawFile, whose file buffer starts at offset 0, this file buffer
                        // starts 4 bytes in, so its 260 bytes end at 264, before the computer
                        // buffer at 280.
                        return new String(((sbyte*)(((byte*)(m_pPrBarTender)) + 4)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            if (value.Length >= 260)
                                throw new ArgumentOutOfRangeException("fileName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s((SByte*)(((byte*)(m_pPrBarTender)) + 4), 260, tmp);
                            }
                        }
                    }
                }

                public unsafe String Computer
                {
                    get
                    {
                        return new String(((sbyte*)(((byte*)(m_pPrBarTender)) + 280)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            String strValue = Helpers.NormalizeComputerName(value);
                            // The normalized name must be shorter than 16 characters to fit the
                            // 16-byte buffer with its terminator.
                            if (strValue.Length >= 16)
                                throw new ArgumentOutOfRangeException("computerName");

                            using (NStringA tmp = new NStringA(strValue))
                            {
                                Module1.strcpy_s((SByte*)(((byte*)(m_pPrBarTender)) + 280), 16, tmp);
                            }
                        }
                    }
                }

                public unsafe String User
                {
                    get
                    {
                        return new String(((sbyte*)(((byte*)(m_pPrBarTender))+296)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            if (value.Length >= 256)
                                throw new ArgumentOutOfRangeException("userName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s(((SByte*)(((byte*)(m_pPrBarTender))+296)), 256, tmp);
                            }
                        }
                    }
                }

                public unsafe ulong Offset
                {
                    get
                    {
                        return (ulong)(m_pPrBarTender->offset);
                    }

                    set
                    {
                        m_pPrBarTender->offset = (long)value;
                    }
                }

                public unsafe ulong Length
                {
                    get
                    {
                        return (ulong)(m_pPrBarTender->length);
                    }

                    set
                    {
                        m_pPrBarTender->length = (long)value;
                    }
                }

                /// <summary>
                /// Nonzero reads as true, and the setter writes 1 or 0; FileData and ODBCData stay
                /// reachable whatever this flag holds.
                /// </summary>
                public unsafe bool IsODBC
                {
                    get
                    {
                        return (m_pPrBarTender->isODBC != 0);
                    }

                    set
                    {
                        m_pPrBarTender->isODBC = (value == true) ? 1 : 0;
                    }
                }

                /// <summary>
                /// Returns the instance built in the constructor, so every caller shares one view.
                /// </summary>
                public AdvancedFileData FileData
                {
                    get
                    {
                        return m_pFileData;
                    }
                }

                public AdvancedODBCData ODBCData
                {
                    get
                    {
                        return m_pODBCData;
                    }
                }

                #endregion
            }
        }

        #endregion

        #region Class definition - CmdFile

        public partial class PrintJob
        {
            /// <summary>
            /// Uses a larger layout than the other views: a 1024-byte file buffer at 0, a 16-byte
            /// computer buffer at 1048 and a 256-byte user buffer at 1064 (1048 + 16).
            /// </summary>
            public class CmdFile
            {
                #region Private member variables

                /// <summary>
                /// Borrowed pointer at offset 280 of the print-job record, the same address RawFile
                /// and AdvancedFile wrap.
                /// </summary>
                unsafe SPrCmd* m_pPrCmd = null;

                #endregion

                #region Constructors

                internal unsafe CmdFile(SPrCmd* pPrCmd)
                {
                    if (pPrCmd == null)
                        throw new ArgumentNullException("pPrCmd");

                    m_pPrCmd = pPrCmd;
                }

                #endregion

                #region Public properties

                public unsafe String File
                {
                    get
                    {
                        return new String(((sbyte *)(m_pPrCmd)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // The 1024-byte buffer admits at most 1023 characters plus the
                            // terminator.
                            if (value.Length >= 1024)
                                throw new ArgumentOutOfRangeException("fileName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s((SByte*)m_pPrCmd, 1024, tmp);
                            }
                        }
                    }
                }

                public unsafe String Computer
                {
                    get
                    {
                        return new String(((sbyte *)(((byte *)(m_pPrCmd))+1048)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // Normalized before measuring, so the limit of 15 characters applies
                            // after normalization.
                            String strValue = Helpers.NormalizeComputerName(value);
                            if (strValue.Length >= 16)
                                throw new ArgumentOutOfRangeException("computerName");

                            using (NStringA tmp = new NStringA(strValue))
                            {
                                Module1.strcpy_s((SByte*)(((byte*)(m_pPrCmd)) + 1048), 16, tmp);
                            }
                        }
                    }
                }

                public unsafe String User
                {
                    get
                    {
                        return new String(((sbyte *)(((byte *)(m_pPrCmd))+1064)));
                    }

                    set
                    {
                        if (String.IsNullOrEmpty(value) == false)
                        {
                            // The user buffer spans 1064 to 1320, so up to 255 characters fit.
                            if (value.Length >= 256)
                                throw new ArgumentOutOfRangeException("userName");

                            using (NStringA tmp = new NStringA(value))
                            {
                                Module1.strcpy_s((SByte*)(((byte*)(m_pPrCmd)) + 1064), 256, tmp);
                            }
                        }
                    }
                }

                /// <summary>
                /// Offset and Length use the same signed-to-unsigned round trip as the other views.
                /// </summary>
                public unsafe ulong Offset
                {
                    get
                    {
                        return (ulong)(m_pPrCmd->offset);
                    }

                    set
                    {
                        m_pPrCmd->offset = (long)value;
                    }
                }

                public unsafe ulong Length
                {
                    get
                    {
                        return (ulong)(m_pPrCmd->length);
                    }

                    set
                    {
                        m_pPrCmd->length = (long)value;
                    }
                }

                #endregion
            }
        }

        #endregion
    }
}
