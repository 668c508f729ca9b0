// Stand-in for the two kernel32 heap calls PoINT.CommSvc.Net used for the records the engine
// handed out (LocalAlloc with LPTR, LocalFree), as managed code over the process heap.
internal static class Win32
{
	internal static unsafe void* LocalAlloc(int size)
	{
		return Module1.@new(size);
	}

	internal static unsafe void LocalFree(void* p)
	{
		Module1.delete(p);
	}
}
