using System;
using System.Runtime.InteropServices;
using System.Security;


namespace dllsdk
{
    //
    //  Unmanaged entry points, delegates that are passed on to C++
    //

    // Invoked when a log message occurs 

    public unsafe delegate void GetLogCbDelegate(void *pObj, sbyte* pMsg);

    internal static partial class NativeMethods
    {
        // The C runtime's strcpy_s (msvcrt.dll); its size is a size_t.
        [DllImport("msvcrt.dll", EntryPoint = "strcpy_s", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int crt_strcpy_s(sbyte* destination, UIntPtr size, sbyte* source);

        internal static unsafe int strcpy_s(sbyte* destination, uint size, sbyte* source)
        {
            return crt_strcpy_s(destination, (UIntPtr)size, source);
        }
    }
}
