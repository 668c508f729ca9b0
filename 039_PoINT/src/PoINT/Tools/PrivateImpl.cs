/*
 * Holds a string as a native copy sized Length + 1 characters, ANSI bytes in NStringA and two-byte
 * chars in NStringW. The memory comes from Module1.AllocateRawBlock and goes back through
 * Module1.delete. op_Implicit hands out the pointer, which stays valid until Dispose or the
 * finalizer frees it. Each release path nulls the field before freeing, so a second release does
 * nothing. A null string gives a null pointer and allocates nothing.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

#pragma warning disable 1591

namespace PoINT.Tools
{
	class NStringA : IDisposable
	{
		unsafe sbyte* m_str;

		public unsafe NStringA(string @string)
		{
			if (@string == null)
			{
				m_str = null;
				return;
			}

			// One byte per character plus one, so "abc" requests 4 bytes.
			sbyte* temp = (sbyte*)Module1.AllocateRawBlock((UInt32)(@string.Length + 1));

			m_str = temp;

			if (temp == null)
				throw new System.OutOfMemoryException();

			Converter.CopyToAnsiBuffer(@string, m_str, @string.Length + 1);
		}

		~NStringA()
		{
			unsafe
			{
				if (!(m_str == null))
				{
					sbyte* temp = m_str;
					m_str = null;
					Module1.delete((void*)temp);
				}
			}
		}

		unsafe private void DestroyUnmanaged()
		{
			if (!(m_str == null))
			{
				sbyte* temp = m_str;
				m_str = null;
				Module1.delete((void*)temp);
			}
		}

		[SpecialName]
		public unsafe sbyte* op_Implicit()
		{
			return m_str;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				unsafe
				{
					if (!(m_str == null))
					{
						sbyte* temp = m_str;
						m_str = null;
						Module1.delete((void*)temp);
					}
				}
			}
			else
			{
				DestroyUnmanaged();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Stops the finalizer from running after Dispose has already freed the block.
			GC.SuppressFinalize(this);
		}
	}

	class NStringW : IDisposable
	{
		unsafe char* m_str;

		public unsafe NStringW(string @string)
		{
			if (@string == null)
			{
				m_str = null;
				return;
			}

			// Requests (Length + 1) * 2 bytes, so "abc" asks for 8.
			char* temp = (char*)Module1.AllocateRawBlock((@string.Length + 1) <= 2147483647 ? (UInt32)((@string.Length + 1) << 1) : UInt32.MaxValue);

			m_str = temp;

			if (temp == null)
				throw new System.OutOfMemoryException();

			Converter.CopyToUnicodeBuffer(@string, m_str, @string.Length + 1);
		}

		~NStringW()
		{
			unsafe
			{
				if (!(m_str == null))
				{
					char* temp = m_str;
					m_str = null;
					Module1.delete((void*)temp);
				}
			}
		}

		unsafe private void DestroyUnmanaged()
		{
			if (!(m_str == null))
			{
				char* temp = m_str;
				m_str = null;
				Module1.delete((void*)temp);
			}
		}

		[SpecialName]
		public unsafe char* op_Implicit()
		{
			return m_str;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				unsafe
				{
					if (!(m_str == null))
					{
						char* temp = m_str;
						m_str = null;
						Module1.delete((void*)temp);
					}
				}
			}
			else
			{
				DestroyUnmanaged();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
