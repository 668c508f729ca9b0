using System;
namespace PoINT.Tools
{
	/// <summary>
	/// Owns a native ANSI copy of a string, one byte per char plus a terminator. A null input
	/// leaves the pointer null.
	/// </summary>
	internal class NStringA : IDisposable
	{
		private unsafe sbyte* m_str;

		public unsafe NStringA(string @string)
		{
			bool flag = @string == null;
			if (flag)
			{
				this.m_str = null;
			}
			else
			{
				// Length + 1 leaves room for the terminating zero, so "abc" takes 4 bytes.
				sbyte* ptr = (sbyte*)NativeMemory.Allocate((uint)(@string.Length + 1));
				this.m_str = ptr;
				bool flag2 = ptr == null;
				if (flag2)
				{
					throw new OutOfMemoryException();
				}
				Converter.ToAnsi(@string, this.m_str, @string.Length + 1);
			}
		}

		private unsafe void ReleaseOnDispose()
		{
			sbyte* ptr = this.m_str;
			bool flag = ptr != null;
			if (flag)
			{
				// Clearing the pointer after freeing makes a second Dispose do nothing.
				NativeMemory.Free((void*)ptr);
				this.m_str = null;
			}
		}

		private unsafe void ReleaseOnFinalize()
		{
			sbyte* ptr = this.m_str;
			bool flag = ptr != null;
			if (flag)
			{
				NativeMemory.Free((void*)ptr);
				this.m_str = null;
			}
		}

		/// <summary>
		/// The buffer is only valid until Dispose, and is null for a null input.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public unsafe sbyte* op_Implicit()
		{
			return this.m_str;
		}

		protected virtual void Dispose(bool p)
		{
			bool flag = p;
			if (flag)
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

	/// <summary>
	/// Same as NStringA, but each char takes two bytes.
	/// </summary>
	internal class NStringW : IDisposable
	{
		private unsafe char* m_str;

		public unsafe NStringW(string @string)
		{
			bool flag = @string == null;
			if (flag)
			{
				this.m_str = null;
			}
			else
			{
				// The byte count is (Length + 1) * 2, so "abc" needs 8. Past 2^31 chars the size
				// saturates at uint.MaxValue instead of wrapping to a small buffer.
				uint num = (uint)(@string.Length + 1);
				uint s;
				if (num <= 2147483647u)
				{
					s = num << 1;
				}
				else
				{
					s = uint.MaxValue;
				}
				char* ptr = (char*)NativeMemory.Allocate(s);
				this.m_str = ptr;
				bool flag2 = ptr == null;
				if (flag2)
				{
					throw new OutOfMemoryException();
				}
				Converter.ToUnicode(@string, this.m_str, @string.Length + 1);
			}
		}

		private unsafe void ReleaseOnDispose()
		{
			char* ptr = this.m_str;
			bool flag = ptr != null;
			if (flag)
			{
				NativeMemory.Free((void*)ptr);
				this.m_str = null;
			}
		}

		private unsafe void ReleaseOnFinalize()
		{
			char* ptr = this.m_str;
			bool flag = ptr != null;
			if (flag)
			{
				NativeMemory.Free((void*)ptr);
				this.m_str = null;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public unsafe char* op_Implicit()
		{
			return this.m_str;
		}

		protected virtual void Dispose(bool p)
		{
			bool flag = p;
			if (flag)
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
