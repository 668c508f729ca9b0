/*
 * Wraps a pointer to a native bin record and exposes its fields as read-only properties. Each
 * getter reads a fixed byte offset at the moment it is called, so values track the record's
 * current contents. A null pointer makes every getter return a default: 0, an empty string, -1 or
 * false. Raw mode words are decoded by MapBinType, and media codes by
 * JobDefinition.MapToMediaType.
 */
using System;using System.Runtime.InteropServices;

namespace PoINT.CommSvc.Net
{
    public class BinData
    {
        /// <summary>
        /// Nothing here copies or frees the record, so the memory it points to must stay valid for
        /// as long as the properties are read.
        /// </summary>
        unsafe private BinDataEx_t* m_pBinData;

        /// <summary>
        /// Only code in this assembly can pass in a pointer, and null is accepted rather than
        /// rejected.
        /// </summary>
        internal unsafe BinData(BinDataEx_t* pBinData)
        {
            m_pBinData = pBinData;
        }

        public unsafe uint Id
        {
            get
            {
                int s = 0;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    // The id is the first four bytes. Reading it as int and casting back to uint
                    // keeps the bit pattern, so values above int.MaxValue come through intact.
                    s = (*(int*)p);
                }
                return (uint)s;
            }
        }
        public unsafe BinType Capability
        {
            get
            {
                int s = 0;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    // Capability (offset 20) and Mode (offset 24) use the same bit layout, so both
                    // are decoded by MapBinType.
                    s = (int)MapBinType((uint)(*(int*)((byte*)p + 20)));
                }
                return (BinType)s;
            }
        }
        public unsafe BinType Mode
        {
            get
            {
                int s = 0;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    s = (int)MapBinType((uint)(*(int*)((byte*)p + 24)));
                }
                return (BinType)s;
            }
        }
        public unsafe MediaTypes MediaType
        {
            get
            {
                int s = 0;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    s = (int)JobDefinition.MapToMediaType((uint)(*(int*)((byte*)p + 28)));
                }
                return (MediaTypes)s;
            }
        }
        public unsafe uint MediaCapacity
        {
            get
            {
                int s = 0;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    s = (*(int*)((byte*)p + 32));
                }
                return (uint)s;
            }
        }
        public unsafe uint BlockSize
        {
            get
            {
                int s = 0;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    s = (*(int*)((byte*)p + 36));
                }
                return (uint)s;
            }
        }
        public unsafe uint LabelType
        {
            get
            {
                int s = 0;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    s = (*(int*)((byte*)p + 40));
                }
                return (uint)s;
            }
        }
        public unsafe string Name
        {
            get
            {
                string s = string.Empty;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    // Name is read from offset 4 up to the first zero byte, so that byte, not a
                    // stored count, sets its length. MediaTypeName does the same from offset 44.
                    s = new string((sbyte*)p + 4);
                }
                return s;
            }
        }
        public unsafe string MediaTypeName
        {
            get
            {
                string s = string.Empty;
                BinDataEx_t* p = m_pBinData;
                if (p != null) {
                    s = new string((sbyte*)p + 44);
                }
                return s;
            }
        }
        /// <summary>
        /// Gets the fill level of the bin in percent.
        /// </summary>
        public unsafe int FillLevelInPercent
        {
            get
            {
                uint ulVal;
                int retVal = -1;
                BinDataEx_t *p = m_pBinData;
                if (p != null) {
                    ulVal = (uint)(*(int*)((byte*)p + 108));
                    // 0xFFFFFFFF yields -1 instead of a percentage, as does a null pointer. Other
                    // values are capped at 100: a raw 150 returns 100 and 37 returns 37.
                    if (ulVal != 0xFFFFFFFF) {
                        retVal = (int)Math.Min(ulVal, 100u);
                    }
                }
                return retVal;
            }
        }
        /// <summary>
        /// Gets a value indicating whether the fill level is supported by the given bin.
        /// </summary>
        public unsafe bool IsFillLevelSupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                BinDataEx_t *p = m_pBinData;
                bool retVal = false;
                if (p != null) {
                    // Any nonzero value at offset 112 counts as supported.
                    retVal = (*(int *)((byte*)p + 112) != 0);
                }
                return retVal;
            }
        }
        /// <summary>
        /// Builds the flags bit by bit. 0x1 adds BT_Input, 0x10 adds BT_Output, 0x1000 adds
        /// BT_Sorter, and the bits in 0x300 pick a reject kind. For example, 0x111 gives Input |
        /// Output | Reject, and 0x211 gives Input | Output | RejPref.
        /// </summary>
        private static BinType MapBinType(uint binMode)
        { 
            BinType retVal = 0;
            if ((binMode & 1u) != 0) {
                retVal = BinType.BT_Input;
            }
            if ((binMode & 16u) != 0) {
                retVal |= BinType.BT_Output;
            }
            uint intermediate = binMode & 768u;
            if (intermediate != 0) { 
                // Only the exact pattern 0x100 means BT_Reject. Both 0x200 and 0x300 give
                // BT_RejPref, so the two reject flags never appear together.
                if (intermediate == 256u) {
                    retVal |= BinType.BT_Reject;
                }
                else {
                    retVal |= BinType.BT_RejPref;
                }
            }
            if ((binMode & 4096u) != 0) {
                retVal |= BinType.BT_Sorter;
            }
            return retVal;
        }
    }
}
