/*
 * Copies a managed string into a native buffer supplied by the caller, ds as ANSI bytes and dt as
 * UTF-16 characters. Each method checks its arguments and makes an HGlobal copy of the string. It
 * then measures the copy up to its terminator, copies it with the bounded strcpy_s or wcscpy_s
 * through Module1, and frees the copy after copying.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.Tools
{
    internal class Converter
    {
        public unsafe static void ds(string managedString, sbyte* unmanagedString, int numberOfCharacters)
        {
            if (managedString == null)
            {
                throw new ArgumentNullException("managedString");
            }
            if (unmanagedString == null)
            {
                throw new ArgumentNullException("unmanagedString");
            }
            // numberOfCharacters is the buffer capacity including the terminator, so a 5-character
            // string needs at least 6.
            if (managedString.Length + 1 > numberOfCharacters)
            {
                throw new ArgumentOutOfRangeException("managedString");
            }
            sbyte* ptr;
            // The ANSI form can differ in length from the managed string, so its length is
            // measured again after marshalling.
            IntPtr val = Marshal.StringToHGlobalAnsi(managedString);
            ptr = (sbyte*)(void*)val;
            if (ptr != null)
            {
                // Scans to the terminating zero, so ptr2 - ptr is the byte length without it.
                sbyte* ptr2 = ptr;
                if (*ptr != 0)
                {
                    do
                    {
                        ptr2 += sizeof(sbyte);
                    }
                    while (*ptr2 != 0);
                }
                // Strictly less leaves room for the terminator: 5 bytes fit a 6-byte buffer, 6
                // bytes do not.
                if (ptr2 - ptr < numberOfCharacters)
                {
                    // strcpy_s receives the full capacity as its bound.
                    Module1.strcpy_s(unmanagedString, (uint)numberOfCharacters, ptr);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("managedString");
                }
                Marshal.FreeHGlobal((IntPtr)(void*)ptr);
            }
        }

        public unsafe static void dt(string managedString, char* unmanagedString, int numberOfCharacters)
        {
            if (managedString == null)
            {
                throw new ArgumentNullException("managedString");
            }
            if (unmanagedString == null)
            {
                throw new ArgumentNullException("unmanagedString");
            }
            if (managedString.Length + 1 > numberOfCharacters)
            {
                throw new ArgumentOutOfRangeException("managedString");
            }
            char* ptr;
            IntPtr val = Marshal.StringToHGlobalUni(managedString);
            ptr = (char*)(void*)val;
            if (ptr != null)
            {
                char* ptr2 = ptr;
                // Reads each UTF-16 unit as a short to find the zero terminator.
                if (*(short*)ptr != 0)
                {
                    do
                    {
                        ptr2++;
                    }
                    while (*(short*)ptr2 != 0);
                }
                // ptr2 - ptr is the UTF-16 length, which equals managedString.Length unless the
                // string has an embedded zero, so the earlier length check already bounds it.
                if (ptr2 - ptr <= numberOfCharacters)
                {
                    // wcscpy_s takes its bound in characters rather than bytes, matching
                    // numberOfCharacters.
                    Module1.wcscpy_s(unmanagedString, (uint)numberOfCharacters, ptr);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("managedString");
                }
                Marshal.FreeHGlobal((IntPtr)(void*)ptr);
            }
        }
    }
}
