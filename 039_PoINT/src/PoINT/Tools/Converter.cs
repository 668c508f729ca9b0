/*
 * Copies a managed string into a caller-supplied native buffer, either as ANSI bytes or as UTF-16
 * characters. Each method checks its arguments, marshals the string to a temporary HGlobal copy,
 * measures that copy up to its terminator, copies it with a bounded routine from Module1, then
 * frees the temporary copy.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.Tools
{
	class Converter
	{
		public unsafe static void CopyToAnsiBuffer(string managedString, sbyte* unmanagedString, int numberOfCharacters)
		{
			if (managedString == null)
			{
				throw new ArgumentNullException("managedString");
			}

			if (unmanagedString == null)
			{
				throw new ArgumentNullException("unmanagedString");
			}
			
			// Length plus one leaves room for the terminator: a 5-character string needs
			// numberOfCharacters of at least 6.
			if ((managedString.Length + 1) > numberOfCharacters)
			{
				throw new ArgumentOutOfRangeException("managedString");
			}
		
			IntPtr pointer = Marshal.StringToHGlobalAnsi(managedString);
			sbyte* tmp = (sbyte*)(void*)pointer;

			if (tmp != null)
			{
				sbyte* tmp2 = tmp;
				while (*tmp2 != 0)
				{
					tmp2++;
				}

				// The ANSI form is checked again because a multi-byte code page can yield more
				// bytes than the string has characters.
				if ((tmp2 - tmp) >= numberOfCharacters)
				{
					throw new ArgumentOutOfRangeException("managedString");
				}

				Module1.strcpy_s(unmanagedString, (uint)numberOfCharacters, (sbyte*)tmp);

				// Memory from StringToHGlobalAnsi must be released with FreeHGlobal.
				Marshal.FreeHGlobal((IntPtr)tmp);
			}
		}
		
		public unsafe static void CopyToUnicodeBuffer(string managedString, char* unmanagedString, int numberOfCharacters)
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
		
			IntPtr pointer = Marshal.StringToHGlobalUni(managedString);
			char* tmp = (char*)(void*)pointer;

			if (tmp != null)
			{
				char* tmp2 = tmp;
				while (*(Int16*)tmp2 != 0)
				{
					tmp2++;
				}

				if ((tmp2 - tmp) > numberOfCharacters)
				{
					throw new ArgumentOutOfRangeException("managedString");
				}

				Module1.wcscpy_s(unmanagedString, (uint)numberOfCharacters, (char*)tmp);

				Marshal.FreeHGlobal((IntPtr)tmp);
			}
		}
	}
}
