/*
 * Copies a managed string into a caller-owned, fixed-size unmanaged buffer, either as ANSI bytes
 * or as UTF-16 characters. Each method marshals the string to a temporary unmanaged copy and
 * measures it up to its terminator. It then copies with the C runtime's bounds-checked strcpy_s or
 * wcscpy_s and frees the temporary copy in a finally block.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.Tools
{
	internal class Converter
	{
		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe int strcpy_s(sbyte* destination, UIntPtr size, sbyte* source);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe int wcscpy_s(char* destination, UIntPtr size, char* source);

		public static unsafe void CopyToAnsi(string managedString, sbyte* unmanagedString, int numberOfCharacters)
		{
			if (managedString == null)
				throw new ArgumentNullException("managedString");
			if (unmanagedString == null)
				throw new ArgumentNullException("unmanagedString");
			// Room is needed for the terminator; for example, a capacity of 8 accepts at most 7
			// characters.
			if (managedString.Length + 1 > numberOfCharacters)
				throw new ArgumentOutOfRangeException("managedString");
			{
				IntPtr t = Marshal.StringToHGlobalAnsi(managedString);
				sbyte* p1 = (sbyte*)t.ToPointer();
				try
				{
					if (p1 != null)
					{
						// This scan counts bytes before the terminator. ANSI conversion can change
						// the length, so the byte count is checked again below; an empty string
						// skips the loop with length 0.
						sbyte* q = p1;
						if (*p1 != 0) do
								++q;
						while (*q != 0);
						if (q - p1 >= numberOfCharacters)
							throw new ArgumentOutOfRangeException("managedString");
						// The size argument is the full capacity including the terminator, so
						// strcpy_s never writes past numberOfCharacters bytes.
						strcpy_s(unmanagedString, (UIntPtr)(uint)numberOfCharacters, p1);
					}
				}

				finally
				{
					{
						// The block runs even when a length check throws, so the temporary copy is
						// always released.
						Marshal.FreeHGlobal(t);
					}
				}
			}
		}

		public static unsafe void CopyToUnicode(string managedString, char* unmanagedString, int numberOfCharacters)
		{
			if (managedString == null)
				throw new ArgumentNullException("managedString");
			if (unmanagedString == null)
				throw new ArgumentNullException("unmanagedString");
			if (managedString.Length + 1 > numberOfCharacters)
				throw new ArgumentOutOfRangeException("managedString");
			{
				IntPtr t = Marshal.StringToHGlobalUni(managedString);
				char* p1 = (char*)t.ToPointer();
				try
				{
					if (p1 != null)
					{
						// Here the scan counts UTF-16 code units rather than bytes.
						char* q = p1;
						if (*p1 != 0) do
								++q;
						while (*q != 0);
						if (q - p1 > numberOfCharacters)
							throw new ArgumentOutOfRangeException("managedString");
						wcscpy_s(unmanagedString, (UIntPtr)(uint)numberOfCharacters, p1);
					}
				}

				finally
				{
					{
						Marshal.FreeHGlobal(t);
					}
				}
			}
		}

	}
}
