// Stands in for the native UID.dat reader of the PoINT CDserver engine, which PoINT.Tools.OemInfo
// calls to learn the OEM id of an installation. The engine's own layout of the file is not known
// here: this reader takes the decimal OEM id on the file's first line (1 PoINT, 2 Torlafen,
// 3 PELBEVAN). Like the native reader it never throws: a missing, unreadable or other file gives 0.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PoINT.Tools
{
    internal static class UidReader
    {
        internal unsafe static int GetOemId(sbyte* uidPath)
        {
            int oemId = 0;
            try
            {
                string path = Marshal.PtrToStringAnsi(new IntPtr(uidPath));
                using (StreamReader reader = new StreamReader(path))
                {
                    string line = reader.ReadLine();
                    if (line == null || !Int32.TryParse(line.Trim(), out oemId))
                    {
                        oemId = 0;
                    }
                }
            }
            catch (Exception)
            {
                oemId = 0;
            }
            return oemId;
        }
    }
}
