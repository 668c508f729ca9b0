/*
 * Turns a UID file path into an OemType: the path is copied as a zero-terminated ANSI string into
 * a stack buffer, handed to UidReader.GetOemId, and the integer it returns is mapped to an enum
 * value.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PoINT.Tools
{
    public sealed class OemInfo
    {
        private OemInfo() { }

        /// <summary>
        /// Reads the OEM of an installation from the UID file at uidPath. A missing or unreadable
        /// file gives OemType.Unknown.
        /// </summary>
        public unsafe static OemType GetOemInfo(string uidPath)
        {
            // Room for the zero-terminated ANSI copy of the path the native reader takes.
            int size = Encoding.UTF8.GetMaxByteCount(uidPath.Length) + 1;
            // The buffer lives only for this call; for a 10-character path it holds (10+1)*3+1 =
            // 34 bytes.
            sbyte* unmanagedPath = stackalloc sbyte[size];
            ManagedToUnmanagedString(uidPath, unmanagedPath, size);
            return MapOemIdToOemType(UidReader.GetOemId(unmanagedPath));
        }

        private unsafe static void ManagedToUnmanagedString(string managedString, sbyte* unmanagedString, int size)
        {
            void* ptr = (void*)Marshal.StringToHGlobalAnsi(managedString);
            if (ptr != null)
            {
                sbyte* value = (sbyte*)ptr;
                // Distance between destination and source, so adding it to each source address
                // gives the matching destination byte.
                long num = (long)unmanagedString - (long)ptr;
                sbyte value2;
                do
                {
                    value2 = *value;
                    *(sbyte*)(num + (long)value) = value2;
                    value = value + 1;
                }
                while (value2 != 0);
                IntPtr ptr2 = new IntPtr(ptr);
                // The HGlobal copy is freed once its bytes are in the stack buffer.
                Marshal.FreeHGlobal(ptr2);
            }
        }

        private static OemType MapOemIdToOemType(int oemId)
        {
            OemType result = OemType.Unknown;
            switch (oemId)
            {
                default:
                    // Id 3 lands here and gives PELBEVAN; any id other than 1, 2 or 3 gives
                    // Unknown.
                    if (oemId != 3)
                    {
                        return result;
                    }

                    result = OemType.PELBEVAN;
                    return result;
                case 2:
                    result = OemType.Torlafen;
                    return result;
                case 1:
                    result = OemType.PoINT;
                    return result;
            }
        }
    }

    public enum OemType
    {
        Unknown = 0,
        PELBEVAN = 3,
        Torlafen = 2,
        PoINT = 1
    }
}
