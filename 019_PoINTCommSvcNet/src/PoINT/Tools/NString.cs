/*
 * Copies a managed string into unmanaged global memory as a zero-terminated buffer, one byte per
 * character in NStringA or two in NStringW, and hands out the raw pointer through an implicit
 * conversion. Each wrapper owns its buffer from construction until Dispose frees it and clears the
 * pointer, so the pointer must not be used after disposal.
 */
using System;
using System.Runtime.InteropServices;
namespace PoINT.Tools
{
	internal class NStringA : IDisposable
	{
		private unsafe sbyte* m_str;

		public unsafe NStringA(string @string)
		{
			if (@string == null)
			{
				this.m_str = null;
			}
			else
			{
				// One byte per character plus one for the terminator: "abc" gets 4 bytes, the same
				// length that is passed to the copy.
				sbyte* ptr = (sbyte*)Marshal.AllocHGlobal(@string.Length + 1);
				this.m_str = ptr;
				if (ptr == null)
				{
					throw new OutOfMemoryException();
				}
				try
				{
					Converter.CopyToAnsi(@string, this.m_str, @string.Length + 1);
				}
				catch
				{
					// Frees the buffer before rethrowing, so a failed copy leaves no allocation
					// behind.
					this.ReleaseOnDispose();
					throw;
				}
			}
		}

		private unsafe void ReleaseOnDispose()
		{
			sbyte* ptr = this.m_str;
			if (ptr != null)
			{
				Marshal.FreeHGlobal((IntPtr)ptr);
				// Clearing the pointer makes a second release do nothing.
				this.m_str = null;
			}
		}

		private unsafe void ReleaseOnFinalize()
		{
			sbyte* ptr = this.m_str;
			if (ptr != null)
			{
				Marshal.FreeHGlobal((IntPtr)ptr);
				this.m_str = null;
			}
		}

		/// <summary>
		/// A null input string yields a null pointer here.
		/// </summary>
		public static unsafe implicit operator sbyte*(NStringA @string)
		{
			return @string.m_str;
		}

		protected virtual void Dispose(bool p)
		{
			if (p)
			{
				this.ReleaseOnDispose();
			}
			else
			{
				this.ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class NStringW : IDisposable
	{
		private unsafe char* m_str;

		public unsafe NStringW(string @string)
		{
			if (@string == null)
			{
				this.m_str = null;
			}
			else
			{
				uint num = (uint)(@string.Length + 1);
				uint s;
				if (num <= int.MaxValue)
				{
					// Byte size is the character count times two: "abc" gives num 4 and s 8.
					// Counts above int.MaxValue would overflow the shift, so they are clamped to
					// uint.MaxValue instead.
					s = num << 1;
				}
				else
				{
					s = uint.MaxValue;
				}
				char* ptr = (char*)Marshal.AllocHGlobal((IntPtr)(long)s);
				this.m_str = ptr;
				if (ptr == null)
				{
					throw new OutOfMemoryException();
				}
				Converter.CopyToUnicode(@string, this.m_str, @string.Length + 1);
			}
		}

		private unsafe void ReleaseOnDispose()
		{
			char* ptr = this.m_str;
			if (ptr != null)
			{
				Marshal.FreeHGlobal((IntPtr)ptr);
				this.m_str = null;
			}
		}

		private unsafe void ReleaseOnFinalize()
		{
			char* ptr = this.m_str;
			if (ptr != null)
			{
				Marshal.FreeHGlobal((IntPtr)ptr);
				this.m_str = null;
			}
		}

		public static unsafe implicit operator char*(NStringW @string)
		{
			return @string.m_str;
		}

		protected virtual void Dispose(bool p)
		{
			if (p)
			{
				this.ReleaseOnDispose();
			}
			else
			{
				this.ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
