// Stand-in for the C++ runtime glue the C++/CLI PoINT.CommSvc.Net was linked with (its <Module>
// helpers): operator new/delete for the engine records and the CRT's strcpy_s, as managed code
// over the process heap.
using System;
using System.Runtime.InteropServices;

internal static class Module1
{
	/// <summary>
	/// Allocates a zeroed block of size bytes, as new T() value-initialises a record.
	/// </summary>
	internal static unsafe void* @new(int size)
	{
		byte* p = (byte*)Marshal.AllocHGlobal(size);
		for (int i = 0; i < size; i++)
			p[i] = 0;
		return p;
	}

	internal static unsafe void delete(void* p)
	{
		Marshal.FreeHGlobal((IntPtr)p);
	}

	/// <summary>
	/// Copies the zero-terminated source into a buffer of size bytes. Like the CRT it returns 0,
	/// or leaves an empty string and returns ERANGE (34) when the source does not fit.
	/// </summary>
	internal static unsafe int strcpy_s(sbyte* destination, int size, sbyte* source)
	{
		for (int i = 0; i < size; i++)
		{
			destination[i] = source[i];
			if (source[i] == 0)
				return 0;
		}
		destination[0] = 0;
		return 34;
	}
}
