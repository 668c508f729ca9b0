using System;
using System.Runtime.InteropServices;

namespace PoINT.Tools
{
    /// <summary>
    /// Helper class to provide functionality used in several classes.
    /// </summary>
    internal class Converter
	{
        /// <summary>
        /// Converts a managed string in a ASCII multiple byte unmanaged string with a specified 
        /// maximum number of characters. 
        /// </summary>
        /// <param name="managedString">The managed string.</param>
        /// <param name="unmanagedString">THe unmanaged string.</param>
        /// <param name="numberOfCharacters">The number of characters maximally.</param>
        /// <exception cref="ArgumentNullException">managedString or unmanagedString is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">managedString exceeds the number of characters, 
        /// managedString's string lenth is equal or greater than numberOfCharacters.</exception> 
        public static unsafe void StringToSbyte(string managedString, sbyte* unmanagedString, 
            int numberOfCharacters)
        {
            if (managedString == null)
                throw new ArgumentNullException("managedString");
            if (unmanagedString == null)
                throw new ArgumentNullException("unmanagedString");
            // Reserves one slot for the terminating zero; a length of 10 needs numberOfCharacters
            // of at least 11.
            if (managedString.Length + 1 > numberOfCharacters)
                throw new ArgumentOutOfRangeException("managedString");

            // ANSI conversion can produce more bytes than characters, so the byte length is
            // measured again below.
            sbyte* tmp = (sbyte*)Marshal.StringToHGlobalAnsi(managedString).ToPointer();
            if (tmp != null)
            {
                // Walks to the terminating zero to get the converted byte length.
                sbyte* tmpEnd = tmp;
                while(*tmpEnd != 0)
                    tmpEnd++;

                // A byte length equal to numberOfCharacters leaves no room for the zero, so it is
                // rejected here as well.
                if (tmpEnd - tmp >= numberOfCharacters)
                    throw new ArgumentOutOfRangeException("managedString");

                // 9.11.11. geändert, da Buffers overrun verursacht hat.
                NativeMethods.strcpy_s(unmanagedString, (uint)numberOfCharacters, tmp);

                // The buffer comes from the unmanaged heap and must be freed explicitly; this line
                // is skipped when an exception is thrown above.
                Marshal.FreeHGlobal(new IntPtr(tmp));
            }
        }

        /// <summary>
        /// Converts a managed string in a Unicode unmanaged string with a specified 
        /// maximum number of characters. 
        /// </summary>
        /// <param name="managedString">The managed string.</param>
        /// <param name="unmanagedString">THe unmanaged string.</param>
        /// <param name="numberOfCharacters">The number of characters maximally.</param>
        /// <exception cref="ArgumentNullException">managedString or unmanagedString is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">managedString exceeds the number of characters, 
        /// managedString's string lenth is equal or greater than numberOfCharacters.</exception> 
        public static unsafe void StringToChar(string managedString, char* unmanagedString,
            int numberOfCharacters)
        {
            if (managedString == null)
                throw new ArgumentNullException("managedString");
            if (unmanagedString == null)
                throw new ArgumentNullException("unmanagedString");
            // One slot is reserved for the terminating zero, as in StringToSbyte.
            if (managedString.Length + 1  > numberOfCharacters)
                throw new ArgumentOutOfRangeException("managedString");

            // The Unicode copy has one char per UTF-16 unit, so its length matches
            // managedString.Length.
            char* tmp = (char*)Marshal.StringToHGlobalUni(managedString).ToPointer();
            if (tmp != null)
            {
                char* tmpEnd = tmp;
                while (*tmpEnd != 0) tmpEnd++;

                // Given the check above, this condition cannot be true for a UTF-16 copy.
                if (tmpEnd - tmp > numberOfCharacters)
                    throw new ArgumentOutOfRangeException("managedString");

                // 9.11.11. geändert, da Buffers overrun verursacht hat.
                NativeMethods.wcscpy_s(unmanagedString, (uint)numberOfCharacters, tmp);

                // The buffer comes from the unmanaged heap and must be freed explicitly.
                Marshal.FreeHGlobal(new IntPtr(tmp));
            }
        }
	} 
}
