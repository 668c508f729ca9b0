#define DEBUG

internal partial class Module1
{
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ExitFlag;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::b.Progress.State LoadState;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool HasPendingExit;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::b.Progress.State AppDomainState;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int UnloadEventsRegistered;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::b.Progress.State ProcessState;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::b.Progress.State UnloadState;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* ManagedHandle;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int LockDepth;

    [global::System.Runtime.InteropServices.DllImport("MSVCR80.dll", EntryPoint = "_encode_pointer", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern unsafe void* _encode_pointer(void* pointer);

    [global::System.Runtime.InteropServices.DllImport("MSVCR80.dll", EntryPoint = "_decode_pointer", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern unsafe void* _decode_pointer(void* pointer);

    [global::System.Runtime.InteropServices.DllImport("MSVCR80.dll", EntryPoint = "_encoded_null", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int code);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint milliseconds);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void LogFatal(string message, global::System.Exception innerException);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void LogFatal(string message);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void FlushAndExit();

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void AttachInnerException(global::System.Exception innerException, global::System.Exception exception);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void RegisterUnloadHandler(global::System.EventHandler handler);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(global::_EXCEPTION_POINTERS* exceptionPointers);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strcpy_s(sbyte* destination, uint size, sbyte* source);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int wcscpy_s(char* destination, uint size, char* source);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* memory);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* AllocateRawBlock(uint size);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.ObjectBase* ConstructObject(global::std.ObjectBase* target);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestructObject(global::std.ObjectBase* target);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.ObjectBase* CopyAssignObject(global::std.ObjectBase* target, global::std.ObjectBase* other);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.NativeCopyOps* CopyAssignPair(global::std.NativeCopyOps* target, global::std.NativeCopyOps* other);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.NativeMoveOps* CopyAssignRange(global::std.NativeMoveOps* target, global::std.NativeMoveOps* other);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* FreeSid(void* sid);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseBlock(void* memory);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.exception* AssignException(global::std.exception* target, global::std.exception* other);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(global::std.exception* target);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetExceptionMessage(global::std.exception* target);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.StringBase* AssignString(global::std.StringBase* target, sbyte* value);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.exception* AssignException(global::std.exception* target, sbyte** message);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.StringBase* AssignStringCopy(global::std.StringBase* target, global::std.StringBase* other);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetCString(global::std.StringBase* target);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyString(global::std.StringBase* target);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.exception* ConstructException(global::std.exception* target);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* exceptionObject, global::_s__ThrowInfo* throwInfo);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int state);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int flags, void* handler);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool SetShareSecurity(global::Tools.NT.Sharing.CNetShare* share, global::Tools.NT.Security.CSecurityDescriptor* descriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool ValidateShareName(global::Tools.NT.Sharing.CNetShare* share, char* name);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool AddShare(global::Tools.NT.Sharing.CNetShare* share, char* name, char* path, global::Tools.NT.Security.CSecurityDescriptor* descriptor, char* remark);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InitializeSecurityDescriptor(void* descriptor, uint revision);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetSecurityDescriptorDacl(void* descriptor, int daclPresent, global::_ACL* dacl, int daclDefaulted);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* memory);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::Tools.NT.Security.CDacl* BuildDacl(global::Tools.NT.Security.CDacl* dacl, global::std.VectorBase* sids, uint mask, uint flags, uint mode);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DeleteShare(global::Tools.NT.Sharing.CNetShare* share, char* name);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseShare(global::Tools.NT.Sharing.CNetShare* share);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::Tools.NT.Sharing.CNetShare* OpenShare(global::Tools.NT.Sharing.CNetShare* share, char* name);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* AllocateMemory(uint size);

    [global::System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe global::std.ObjectBase* AssignObjectFromString(global::std.ObjectBase* target, char* value);

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNativeDllMainInitialized()
    {
        int result;
        // 4294967295 (0xFFFFFFFF) is treated as "no reason recorded yet".
        if ((global::Module1.__native_dllmain_reason == 4294967295U))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllProcessAttach()
    {
        return (global::Module1.__native_dllmain_reason == 1);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllProcessDetach()
    {
        return (global::Module1.__native_dllmain_reason == 0);
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsVcclritReasonSet()
    {
        int result;
        if ((global::Module1.__native_vcclrit_reason == 4294967295U))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    /// <summary>
    /// True when no DllMain reason has been recorded, when a vcclrit reason is set, or when the
    /// DllMain reason is neither process attach (1) nor process detach (0).
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNativeShutdownPending()
    {
        int dllMainReasonSet;
        if ((global::Module1.__native_dllmain_reason == 4294967295U))
        {
            dllMainReasonSet = 0;
        }
        else
        {
            dllMainReasonSet = 1;
        }
        if (dllMainReasonSet == 0)
        {
            return true;
        }
        int vcclritReasonSet;
        if ((global::Module1.__native_vcclrit_reason == 4294967295U))
        {
            vcclritReasonSet = 0;
        }
        else
        {
            vcclritReasonSet = 1;
        }
        if (vcclritReasonSet != 0)
        {
            return true;
        }
        int result;
        if (((global::Module1.__native_dllmain_reason == 1) == false) & ((global::Module1.__native_dllmain_reason == 0) == false))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    /// <summary>
    /// The boxed int only gives GC.KeepAlive an argument; the cookie itself is ignored and 0 is
    /// always returned.
    /// </summary>
    internal static unsafe int KeepCookieAlive(void* cookie)
    {
        global::System.GC.KeepAlive(((object)(2147483647)));
        return 0;
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ShouldRunStartup()
    {
        int result;
        // Startup runs either when eg holds and bv is clear, or when eh holds, bx is clear and the
        // native startup state is still at its default value.
        if (((global::Module1.eg() == true) & (global::Module1.bv == false)) || ((global::Module1.eh() == true) & (global::Module1.bx == false) & (global::Module1.__native_startup_state == default(global::__enative_startup_state))))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNativeReady()
    {
        return global::Module1.bw;
    }

    internal static void ResetUnloadRegistration()
    {
        global::Module1.UnloadEventsRegistered = 0;
    }

    internal static void ResetExitFlag()
    {
        global::Module1.ExitFlag = 0;
    }

    internal static void ClearPendingExit()
    {
        global::Module1.HasPendingExit = false;
    }

    internal static void ResetProcessState()
    {
        global::Module1.ProcessState = default(global::b.Progress.State);
    }

    internal static void ResetLoadState()
    {
        global::Module1.AppDomainState = default(global::b.Progress.State);
    }

    internal static void ResetUnloadState()
    {
        global::Module1.UnloadState = default(global::b.Progress.State);
    }

    internal static void ResetRegistrationState()
    {
        global::Module1.LoadState = default(global::b.Progress.State);
    }

    internal static unsafe void FailDefaultAppDomainInit(global::b.LanguageSupport* support)
    {
        global::Module1.SetHandleMessage(((global::GCHandleSlot*)(support)), "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        global::Module1.ek();
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void FailUnloadEventRegistration(global::b.LanguageSupport* support)
    {
        global::Module1.SetHandleMessage(((global::GCHandleSlot*)(support)), "The C++ module failed to load during registration for the unload events.\n");
        global::Module1.RegisterUnloadHandler(new global::System.EventHandler(global::Module1.OnProcessExit));
    }

    internal static void RunAppExitCallback()
    {
        global::Module1._app_exit_callback();
    }

    /// <summary>
    /// The _cexit and startup-state reset run only while ch is set, and ch is cleared straight
    /// afterwards, so a repeated call does not run native exit processing twice.
    /// </summary>
    internal static unsafe int RunExitCallbacks(void* cookie)
    {
        global::Module1._exit_callback();
        global::Module1.bv = false;
        if (global::Module1.ch)
        {
            global::Module1._cexit();
            global::Module1.__native_startup_state = default(global::__enative_startup_state);
            global::Module1.ch = false;
        }
        global::Module1.bx = false;
        return 0;
    }

    /// <summary>
    /// Runs the exit callbacks at most once per process. ExitFlag is exchanged atomically, so
    /// concurrent ProcessExit and DomainUnload events cannot both pass. fb runs only when this
    /// decrement brings the bz count to zero.
    /// </summary>
    [global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    [global::System.Runtime.ConstrainedExecution.PrePrepareMethod()]
    internal static void OnProcessExit(object source, global::System.EventArgs arguments)
    {
        if (global::Module1.UnloadEventsRegistered != 0)
        {
            if (global::System.Threading.Interlocked.Exchange(ref global::Module1.ExitFlag, 1) == 0)
            {
                bool isLast = global::System.Threading.Interlocked.Decrement(ref global::Module1.bz) == 0;
                global::Module1._app_exit_callback();
                if (isLast)
                {
                    global::Module1.fb();
                }
            }
        }
    }

    /// <summary>
    /// Undoes the bz increment from LoadNativeModule after a failed load. Any exception thrown
    /// during cleanup is attached to the original one instead of replacing it.
    /// </summary>
    [global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void ExitWithException(global::b.LanguageSupport* support, System.Exception innerException)
    {
        try
        {
            bool isLast = global::System.Threading.Interlocked.Decrement(ref global::Module1.bz) == 0;
            global::Module1.RunAppExitCallback();
            if (isLast)
            {
                global::Module1.fb();
            }
        }
        catch (global::System.Exception ex)
        {
            global::Module1.AttachInnerException(innerException, ex);
        }
        catch
        {
            global::Module1.AttachInnerException(innerException, null);
        }
    }

    /// <summary>
    /// The increment sits in an empty try's finally block so that it cannot be interrupted by a
    /// thread abort. incremented then tells the handlers whether the count must be rolled back.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    [global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void LoadNativeModule(global::b.LanguageSupport* support)
    {
        bool incremented = false;
        global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            global::Module1.SetHandleMessage(((global::GCHandleSlot*)(support)), "The C++ module failed to load.\n");
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                global::System.Threading.Interlocked.Increment(ref global::Module1.bz);
                incremented = true;
            }
            global::Module1.ey(support);
        }
        catch (global::System.Exception ex)
        {
            if (incremented)
            {
                global::Module1.ExitWithException(support, ex);
            }
            // The message read here is the one last stored in the slot, so it names the load stage
            // that failed.
            global::Module1.LogFatal(global::Module1.GetHandleMessage(((global::GCHandleSlot*)(support))), ex);
        }
        catch
        {
            if (incremented)
            {
                global::Module1.ExitWithException(support, null);
            }
            global::Module1.LogFatal(global::Module1.GetHandleMessage(((global::GCHandleSlot*)(support))), null);
        }
    }

    internal static unsafe global::b.LanguageSupport* AllocateLanguageSupport(global::b.LanguageSupport* support)
    {
        global::Module1.AllocateHandle(((global::GCHandleSlot*)(support)));
        return support;
    }

    internal static unsafe void FreeLanguageSupport(global::b.LanguageSupport* support)
    {
        global::Module1.FreeHandle(((global::GCHandleSlot*)(support)));
    }

    /// <summary>
    /// Stores the 32-bit GCHandle value directly in the slot. This layout assumes a 32-bit process.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe global::GCHandleSlot* AllocateHandle(global::GCHandleSlot* slot)
    {
        global::System.IntPtr handle = ((global::System.IntPtr)(global::System.Runtime.InteropServices.GCHandle.Alloc(null)));
        *((int*)(slot)) = ((int)(handle.ToPointer()));
        return slot;
    }

    /// <summary>
    /// Zeroes the slot after freeing so that a later free or read does not reuse a stale handle
    /// value.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void FreeHandle(global::GCHandleSlot* slot)
    {
        global::System.IntPtr pointer = new global::System.IntPtr(*((int*)(slot)));
        global::System.Runtime.InteropServices.GCHandle handle = ((global::System.Runtime.InteropServices.GCHandle)(pointer));
        handle.Free();
        *((int*)(slot)) = 0;
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe global::GCHandleSlot* SetHandleMessage(global::GCHandleSlot* slot, string value)
    {
        global::System.IntPtr pointer = new global::System.IntPtr(*((int*)(slot)));
        global::System.Runtime.InteropServices.GCHandle handle = ((global::System.Runtime.InteropServices.GCHandle)(pointer));
        handle.Target = ((object)(value));
        return slot;
    }

    internal static unsafe string GetHandleMessage(global::GCHandleSlot* slot)
    {
        global::System.IntPtr pointer = new global::System.IntPtr(*((int*)(slot)));
        global::System.Runtime.InteropServices.GCHandle handle = ((global::System.Runtime.InteropServices.GCHandle)(pointer));
        return ((string)(handle.Target));
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe global::System.ValueType GetManagedObject()
    {
        if ((global::Module1.ManagedHandle != null))
        {
            global::System.IntPtr pointer = new global::System.IntPtr(global::Module1.ManagedHandle);
            return ((global::System.ValueType)(global::System.Runtime.InteropServices.GCHandle.FromIntPtr(pointer)));
        }
        return null;
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void SetManagedObject(object value)
    {
        global::Module1.ManagedHandle = null;
        global::Module1.fo(((object)(value)));
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasManagedObject()
    {
        int result;
        if ((null == global::Module1.fp()))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    /// <summary>
    /// Creates the lock object on first use and resets the depth to 0, then counts this caller.
    /// DecrementLockDepth releases the object when the count returns to zero, so calls must be
    /// paired.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void EnsureManagedObject()
    {
        if ((global::Module1.HasManagedObject() == false))
        {
            object lockObject = new object();
            global::Module1.ManagedHandle = null;
            global::Module1.fo(((object)(lockObject)));
            global::Module1.LockDepth = 0;
        }
        global::Module1.LockDepth = (global::Module1.LockDepth + 1);
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static void DecrementLockDepth()
    {
        global::Module1.LockDepth = (global::Module1.LockDepth - 1);
        if ((global::Module1.LockDepth == 0))
        {
            global::Module1.fq();
        }
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static void EnterLock()
    {
        global::System.Threading.Monitor.Enter(global::Module1.fp());
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static void ExitLock()
    {
        global::System.Threading.Monitor.Exit(global::Module1.fp());
    }

    /// <summary>
    /// Enters the monitor only if the lock object exists; the return value tells the caller whether
    /// a matching TryExitLock is needed.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (global::Module1.HasManagedObject())
        {
            global::System.Threading.Monitor.Enter(global::Module1.fp());
            result = true;
        }
        return result;
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (global::Module1.HasManagedObject())
        {
            global::System.Threading.Monitor.Exit(global::Module1.fp());
            result = true;
        }
        return result;
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool EnsureAndCheckManagedObject()
    {
        global::Module1.EnsureManagedObject();
        return global::Module1.HasManagedObject();
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static void DecrementLockDepthAndRelease()
    {
        global::Module1.LockDepth = (global::Module1.LockDepth - 1);
        if ((global::Module1.LockDepth == 0))
        {
            global::Module1.fq();
        }
    }

    /// <summary>
    /// Reserves 128 bytes, which is 32 four-byte entries on a 32-bit process, hence the size of 32.
    /// Begin and end start at the same encoded pointer to mark an empty list. It returns 0 when the
    /// lock object could not be set up.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if ((global::Module1.EnsureAndCheckManagedObject() == expected))
        {
            global::System.IntPtr memory = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(((int)(128)));
            global::Module1.cm = ((delegate*<void>*)(global::Module1._encode_pointer(((void*)(memory.ToPointer())))));
            global::Module1.cn = global::Module1.cm;
            global::Module1.cl = 32;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Unlike _initatexit_m, this returns 1 even if setup was skipped.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe int _initatexit_app_domain()
    {
        bool expected = true;
        if ((global::Module1.EnsureAndCheckManagedObject() == expected))
        {
            global::System.IntPtr memory = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(((int)(128)));
            global::Module1.__onexitbegin_app_domain = ((delegate*<void>*)(global::Module1._encode_pointer(((void*)(memory.ToPointer())))));
            global::Module1.__onexitend_app_domain = global::Module1.__onexitbegin_app_domain;
            global::Module1.__exit_list_size_app_domain = 32;
        }
        return 1;
    }

    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static global::System.ModuleHandle GetThisModuleHandle()
    {
        global::System.ModuleHandle handle = typeof(global::b.ThisModule).Module.ModuleHandle;
        return handle;
    }

    /// <summary>
    /// The argument is a metadata token, not a real pointer, and it is resolved against this
    /// assembly's module.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        global::System.IntPtr functionPointer;
        global::System.RuntimeMethodHandle methodHandle;
        global::System.ModuleHandle moduleHandle = global::Module1.GetThisModuleHandle();
        methodHandle = moduleHandle.ResolveMethodHandle(((int)(methodToken)));
        functionPointer = methodHandle.GetFunctionPointer();
        return ((delegate*<void*>)(functionPointer.ToPointer()));
    }

    /// <summary>
    /// The old SID buffer is released before the kind at offset 28 and the base object are copied.
    /// Skipping this would leak the buffer whenever a CSid is overwritten.
    /// </summary>
    internal static unsafe void CopySid(global::Tools.NT.Security.CSid* sid, global::Tools.NT.Security.CSid* other)
    {
        uint buffer = (uint)((*((int*)((byte*)sid + 32))));
        if ((buffer != 0))
        {
            global::Module1.FreeSid((void*)buffer);
            *((int*)((byte*)sid + 32)) = 0;
        }
        *((int*)((byte*)sid + 28)) = *((int*)((byte*)other + 28));
        global::Module1.CopyAssignObject(((global::std.ObjectBase*)(sid)), ((global::std.ObjectBase*)(other)));
    }

    /// <summary>
    /// Only nulls the fields without freeing anything. Use it on fresh storage, not on a CSid that
    /// owns a buffer.
    /// </summary>
    internal static unsafe void ResetSid(global::Tools.NT.Security.CSid* sid)
    {
        *((int*)((byte*)sid + 32)) = 0;
        *((int*)((byte*)sid + 28)) = 0;
    }

    internal static unsafe void FreeSidBuffer(global::Tools.NT.Security.CSid* sid)
    {
        uint buffer = (uint)((*((int*)((byte*)sid + 32))));
        if ((buffer != 0))
        {
            global::Module1.FreeSid((void*)buffer);
            *((int*)((byte*)sid + 32)) = 0;
        }
    }

    /// <summary>
    /// Gives the text shown for each ErrorCode. NoError yields an empty string. An unlisted code
    /// asserts in debug builds, since DEBUG is defined at the top of this file, and otherwise falls
    /// back to "internal error".
    /// </summary>
    internal static string GetErrorMessage(global::PoINT.Tools.ErrorCode errorCode)
    {
        string result;
        switch (errorCode)
        {
            case global::PoINT.Tools.ErrorCode.NoError:
                result = global::System.String.Empty;
                break;
            case global::PoINT.Tools.ErrorCode.AccessDenied:
                result = "access denied";
                break;
            case global::PoINT.Tools.ErrorCode.InvalidName:
                result = "character or file system name is invalid";
                break;
            case global::PoINT.Tools.ErrorCode.ShareNameExists:
                result = "share name already in use";
                break;
            case global::PoINT.Tools.ErrorCode.ShareNameNotFound:
                result = "share name does not exist";
                break;
            case global::PoINT.Tools.ErrorCode.PathIsRedirected:
                result = "device name assigned to shared resource";
                break;
            case global::PoINT.Tools.ErrorCode.UnknownDeviceOrDirectory:
                result = "device or directory does not exist";
                break;
            case global::PoINT.Tools.ErrorCode.OutOfMemory:
                result = "insufficient memory";
                break;
            case global::PoINT.Tools.ErrorCode.Internal:
                result = "internal error";
                break;
            default:
                global::System.Diagnostics.Debug.Assert(false, "unknown error code");
                result = "internal error";
                break;
        }
        return result;
    }

    /// <summary>
    /// Maps the library's AccessType flags onto the generic rights bits of a Win32 access mask:
    /// Read gives 0x80000000, Write 0x40000000, Execute 0x20000000 and All 0x10000000. For example,
    /// Read | Write gives 0xC0000000. Each flag is tested for full containment, so a composite enum
    /// value only adds its bit when every bit of it is set.
    /// </summary>
    internal static uint ToAccessMask(global::PoINT.Tools.AccessType accessType)
    {
        uint result = 0;
        if ((accessType & global::PoINT.Tools.AccessType.Read) == global::PoINT.Tools.AccessType.Read)
        {
            // Read is the first flag tested, so it assigns instead of OR-ing; any reordering must
            // switch this to OR or earlier bits would be lost.
            result = 2147483648;
        }
        if ((accessType & global::PoINT.Tools.AccessType.Write) == global::PoINT.Tools.AccessType.Write)
        {
            result = (result | 1073741824);
        }
        if ((accessType & global::PoINT.Tools.AccessType.Execute) == global::PoINT.Tools.AccessType.Execute)
        {
            result = (result | 536870912);
        }
        if ((accessType & global::PoINT.Tools.AccessType.All) == global::PoINT.Tools.AccessType.All)
        {
            result = (result | 268435456);
        }
        return result;
    }

    /// <summary>
    /// Turns a Win32 or network-management status into a WindowsShareException. It always throws,
    /// even for status 0, which maps to NoError, so callers must only call it after a failure. Any
    /// status not listed becomes Internal.
    /// </summary>
    internal static void ThrowForStatus(uint status)
    {
        global::PoINT.Tools.ErrorCode errorCode;
        switch (status)
        {
            case 0:
                errorCode = global::PoINT.Tools.ErrorCode.NoError;
                break;
            case 5:
                errorCode = global::PoINT.Tools.ErrorCode.AccessDenied;
                break;
            case 8:
                errorCode = global::PoINT.Tools.ErrorCode.OutOfMemory;
                break;
            case 123:
                errorCode = global::PoINT.Tools.ErrorCode.InvalidName;
                break;
            // 2116 through 2118 and 2310 are network-management codes returned by the share
            // functions, not general Win32 errors.
            case 2116:
                errorCode = global::PoINT.Tools.ErrorCode.UnknownDeviceOrDirectory;
                break;
            case 2117:
                errorCode = global::PoINT.Tools.ErrorCode.PathIsRedirected;
                break;
            case 2118:
                errorCode = global::PoINT.Tools.ErrorCode.ShareNameExists;
                break;
            case 2310:
                errorCode = global::PoINT.Tools.ErrorCode.ShareNameNotFound;
                break;
            default:
                errorCode = global::PoINT.Tools.ErrorCode.Internal;
                break;
        }
        throw new global::PoINT.Tools.WindowsShareException(errorCode);
    }

    /// <summary>
    /// ReleaseShare always runs. The storage is freed only when bit 0 of flags is set, and the
    /// pointer is returned either way, so callers must not use it after a delete.
    /// </summary>
    internal static unsafe void* DestroyShare(global::Tools.NT.Sharing.CNetShare* share, uint flags)
    {
        global::Module1.ReleaseShare(share);
        if ((flags & 1) != 0)
        {
            global::Module1.delete(((void*)(share)));
        }
        return ((void*)(share));
    }

    internal static unsafe global::std.VectorBase* InitVector(global::std.VectorBase* vector)
    {
        *((int*)((byte*)vector + 4)) = 0;
        *((int*)((byte*)vector + 8)) = 0;
        *((int*)((byte*)vector + 12)) = 0;
        return vector;
    }

    /// <summary>
    /// Destroys the elements and frees the block only when storage exists, then nulls all three
    /// pointers so a second call does nothing.
    /// </summary>
    internal static unsafe void ClearVector(global::std.VectorBase* vector)
    {
        uint first = (uint)((*((int*)((byte*)vector + 4))));
        if ((first != 0))
        {
            global::Module1.hy((global::Tools.NT.Security.CSid*)first, *((global::Tools.NT.Security.CSid**)((byte*)vector + 8)), ((global::std.VectorAllocator*)(vector)));
            global::Module1.delete(*((void**)((byte*)vector + 4)));
        }
        *((int*)((byte*)vector + 4)) = 0;
        *((int*)((byte*)vector + 8)) = 0;
        *((int*)((byte*)vector + 12)) = 0;
    }

    /// <summary>
    /// Both ordering checks must pass before elements move. A first pointer greater than the
    /// pointer at offset 8 is rejected through _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe void ReallocateVector(global::std.VectorBase* vector)
    {
        global::Tools.NT.Security.CSid* last = *((global::Tools.NT.Security.CSid**)((byte*)vector + 8));
        if ((((uint)(*((int*)((byte*)vector + 4)))) > ((uint)(last))))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        global::Tools.NT.Security.CSid* first = *((global::Tools.NT.Security.CSid**)((byte*)vector + 4));
        if ((((uint)(first)) > ((uint)(*((int*)((byte*)vector + 8))))))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        if (first != last)
        {
            // Shifts the elements and then destroys the leftover tail. The pointer at offset 8 is
            // only updated after hy, so the destroyed range is measured against the old end.
            global::Tools.NT.Security.CSid* moved = global::Module1.hw(last, *((global::Tools.NT.Security.CSid**)((byte*)vector + 8)), first);
            global::Module1.hy(moved, *((global::Tools.NT.Security.CSid**)((byte*)vector + 8)), ((global::std.VectorAllocator*)(vector)));
            *((global::Tools.NT.Security.CSid**)((byte*)vector + 8)) = moved;
        }
    }

    /// <summary>
    /// Element count, computed from first and the pointer at offset 12. Elements are 36 bytes; for
    /// example, a span of 108 bytes gives 3. A null first means an empty vector and returns 0
    /// without subtracting.
    /// </summary>
    internal static unsafe uint GetVectorSize(global::std.VectorBase* vector)
    {
        uint first = (uint)((*((int*)((byte*)vector + 4))));
        int result;
        if ((first == 0))
        {
            result = 0;
        }
        else
        {
            result = ((*((int*)((byte*)vector + 12))) - ((int)(first))) / 36;
        }
        return ((uint)(result));
    }

    internal static unsafe global::std.VectorIterator* GetVectorBegin(global::std.VectorBase* vector, global::std.VectorIterator* @return)
    {
        global::Tools.NT.Security.CSid* first = *((global::Tools.NT.Security.CSid**)((byte*)vector + 4));
        *((int*)(@return)) = 0;
        if ((((uint)(first)) > ((uint)(*((int*)((byte*)vector + 8))))))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        *((int*)(@return)) = ((int)(vector));
        *((int*)((byte*)@return + 4)) = ((int)(first));
        return @return;
    }

    internal static unsafe global::std.VectorIterator* GetVectorEnd(global::std.VectorBase* vector, global::std.VectorIterator* @return)
    {
        global::Tools.NT.Security.CSid* last = *((global::Tools.NT.Security.CSid**)((byte*)vector + 8));
        *((int*)(@return)) = 0;
        if ((((uint)(*((int*)((byte*)vector + 4)))) > ((uint)(last))))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        *((int*)(@return)) = ((int)(vector));
        *((int*)((byte*)@return + 4)) = ((int)(last));
        return @return;
    }

    /// <summary>
    /// Computed from first and the pointer at offset 8 with the same 36-byte stride. A null first
    /// returns 0.
    /// </summary>
    internal static unsafe uint GetVectorCapacity(global::std.VectorBase* vector)
    {
        uint first = (uint)((*((int*)((byte*)vector + 4))));
        int result;
        if ((first == 0))
        {
            result = 0;
        }
        else
        {
            result = ((*((int*)((byte*)vector + 8))) - ((int)(first))) / 36;
        }
        return ((uint)(result));
    }

    /// <summary>
    /// Resets all three pointers first, so even the zero-capacity early return leaves an empty,
    /// consistent vector. A capacity above 119304647 goes to hg before allocating, because
    /// 119304647 * 36 is the largest byte count that fits in 32 bits.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AllocateVector(global::std.VectorBase* vector, uint _Capacity)
    {
        *((int*)((byte*)vector + 4)) = 0;
        *((int*)((byte*)vector + 8)) = 0;
        *((int*)((byte*)vector + 12)) = 0;
        if ((_Capacity == 0))
        {
            return false;
        }
        if ((119304647 < _Capacity))
        {
            global::Module1.hg();
        }
        global::Tools.NT.Security.CSid* first = global::Module1.hi(((global::std.VectorAllocator*)(vector)), _Capacity);
        *((int*)((byte*)vector + 4)) = ((int)(first));
        *((int*)((byte*)vector + 8)) = ((int)(first));
        *((int*)((byte*)vector + 12)) = ((int)(_Capacity)) * 36 + ((int)(first));
        return true;
    }

    /// <summary>
    /// Same teardown as ClearVector. After this the vector reads as empty to GetVectorSize and
    /// GetVectorCapacity.
    /// </summary>
    internal static unsafe void FreeVectorStorage(global::std.VectorBase* vector)
    {
        uint first = (uint)((*((int*)((byte*)vector + 4))));
        if ((first != 0))
        {
            global::Module1.hy((global::Tools.NT.Security.CSid*)first, *((global::Tools.NT.Security.CSid**)((byte*)vector + 8)), ((global::std.VectorAllocator*)(vector)));
            global::Module1.delete(*((void**)((byte*)vector + 4)));
        }
        *((int*)((byte*)vector + 4)) = 0;
        *((int*)((byte*)vector + 8)) = 0;
        *((int*)((byte*)vector + 12)) = 0;
    }

    internal static unsafe global::std.ay* ConstructAllocator(global::std.ay* allocatorBase, global::std.VectorAllocator* _Al)
    {
        return allocatorBase;
    }

    internal static unsafe global::std.VectorAllocator* GetAllocator(global::std.VectorAllocator* allocator)
    {
        return allocator;
    }

    [global::System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe global::std.VectorAllocator* AssignAllocator(global::std.VectorAllocator* allocator, global::std.VectorAllocator* _Other)
    {
        return allocator;
    }

    internal static unsafe uint GetMaxSize(global::std.VectorBase* vector)
    {
        return 119304647;
    }

    internal static unsafe void DestroyRange(global::std.VectorBase* vector, global::Tools.NT.Security.CSid* _First, global::Tools.NT.Security.CSid* _Last)
    {
        global::Module1.hy(_First, _Last, ((global::std.VectorAllocator*)(vector)));
    }

    internal static unsafe void DeallocateBlock(global::std.VectorAllocator* allocator, global::Tools.NT.Security.CSid* _Ptr, uint count)
    {
        global::Module1.delete(((void*)(_Ptr)));
    }

    /// <summary>
    /// Offset 0 is cleared before validation, so a rejected pointer never leaves an iterator bound
    /// to a container. A pointer is valid from first through the pointer at offset 8 inclusive,
    /// which allows the one-past-end position.
    /// </summary>
    internal static unsafe global::std.VectorIterator* CreateIterator(global::std.VectorIterator* iterator, global::Tools.NT.Security.CSid* _Ptr, global::std._Container_base* _Pvector)
    {
        *((int*)(iterator)) = 0;
        if (_Pvector == null || ((uint)(*((int*)((byte*)_Pvector + 4)))) > ((uint)(_Ptr)) || ((uint)(_Ptr)) > ((uint)(*((int*)((byte*)_Pvector + 8)))))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        *((int*)(iterator)) = ((int)(_Pvector));
        *((int*)((byte*)iterator + 4)) = ((int)(_Ptr));
        return iterator;
    }

    /// <summary>
    /// Both iterators must belong to the same non-null container. The byte distance is divided by
    /// the 36-byte element size.
    /// </summary>
    internal static unsafe int GetIteratorDistance(global::std.VectorIterator* iterator, global::std.VectorConstIterator* _Right)
    {
        uint container = (uint)((*((int*)(iterator))));
        if (container == 0 || ((int)(container)) != *((int*)(_Right)))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        return ((*((int*)((byte*)iterator + 4))) - *((int*)((byte*)_Right + 4))) / 36;
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorNotEqual(global::std.VectorConstIterator* iterator, global::std.VectorConstIterator* _Right)
    {
        uint container = (uint)((*((int*)(iterator))));
        if (container == 0 || ((int)(container)) != *((int*)(_Right)))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        return (*((int*)((byte*)iterator + 4))) != *((int*)((byte*)_Right + 4));
    }

    internal static unsafe uint GetAllocatorMaxSize(global::std.VectorAllocator* allocator)
    {
        return 119304647;
    }

    internal static unsafe global::std.VectorConstIterator* CreateConstIterator(global::std.VectorConstIterator* iterator, global::Tools.NT.Security.CSid* _Ptr, global::std._Container_base* _Pvector)
    {
        *((int*)(iterator)) = 0;
        if (_Pvector == null || ((uint)(*((int*)((byte*)_Pvector + 4)))) > ((uint)(_Ptr)) || ((uint)(_Ptr)) > ((uint)(*((int*)((byte*)_Pvector + 8)))))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        *((int*)(iterator)) = ((int)(_Pvector));
        *((int*)((byte*)iterator + 4)) = ((int)(_Ptr));
        return iterator;
    }

    internal static unsafe int GetConstIteratorDistance(global::std.VectorConstIterator* iterator, global::std.VectorConstIterator* _Right)
    {
        uint container = (uint)((*((int*)(iterator))));
        if (container == 0 || ((int)(container)) != *((int*)(_Right)))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        return ((*((int*)((byte*)iterator + 4))) - *((int*)((byte*)_Right + 4))) / 36;
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorEqual(global::std.VectorConstIterator* iterator, global::std.VectorConstIterator* _Right)
    {
        uint container = (uint)((*((int*)(iterator))));
        if (container == 0 || ((int)(container)) != *((int*)(_Right)))
        {
            global::Module1._invalid_parameter_noinfo();
        }
        return (*((int*)((byte*)iterator + 4))) == *((int*)((byte*)_Right + 4));
    }

    internal static unsafe global::std.IteratorBase* ResetIterator(global::std.IteratorBase* iterator)
    {
        *((int*)(iterator)) = 0;
        return iterator;
    }

    internal static unsafe void FillRange(global::Tools.NT.Security.CSid* _First, global::Tools.NT.Security.CSid* _Last, global::Tools.NT.Security.CSid* _Val)
    {
        global::Module1.FillSidRange(_First, _Last, _Val);
    }

    internal static unsafe global::Tools.NT.Security.CSid* DereferenceIterator(global::Tools.NT.Security.CSid** _It)
    {
        return *((global::Tools.NT.Security.CSid**)(_It));
    }

    internal static unsafe global::std.random_access_iterator_tag* ConvertIteratorTag(global::std.random_access_iterator_tag* tag, global::Tools.NT.Security.CSid** first, global::Tools.NT.Security.CSid** last)
    {
        return tag;
    }

    internal static unsafe global::std._Nonscalar_ptr_iterator_tag GetIteratorTag(global::Tools.NT.Security.CSid** first, global::Tools.NT.Security.CSid** last)
    {
        global::std._Nonscalar_ptr_iterator_tag tag = default(global::std._Nonscalar_ptr_iterator_tag);
        return tag;
    }

    /// <summary>
    /// Assigns *_Val into every 36-byte slot of [_First, _Last). Each slot's SID buffer at offset
    /// 32 is freed and nulled before the copy, so the old buffer is not leaked and a failing copy
    /// never sees a dangling pointer.
    /// </summary>
    internal static unsafe void FillSidRange(global::Tools.NT.Security.CSid* _First, global::Tools.NT.Security.CSid* _Last, global::Tools.NT.Security.CSid* _Val)
    {
        if (_First != _Last)
        {
            uint buffer;
            global::Tools.NT.Security.CSid* valueKind = ((global::Tools.NT.Security.CSid*)((byte*)_Val + 28));
            do
            {
                buffer = (uint)((*((int*)((byte*)_First + 32))));
                if ((buffer != 0))
                {
                    global::Module1.FreeSid((void*)buffer);
                    *((int*)((byte*)_First + 32)) = 0;
                }
                *((int*)((byte*)_First + 28)) = *((int*)(valueKind));
                global::Module1.CopyAssignObject(((global::std.ObjectBase*)(_First)), ((global::std.ObjectBase*)(_Val)));
                _First = ((global::Tools.NT.Security.CSid*)((byte*)_First + 36));
            }
            while (_First != _Last);
        }
    }

    internal static unsafe global::std._Undefined_move_tag GetMoveTag(global::Tools.NT.Security.CSid** iterator)
    {
        global::std._Undefined_move_tag tag = default(global::std._Undefined_move_tag);
        return tag;
    }

    internal static unsafe global::Tools.NT.Security.CSid* DereferenceIterator(global::Tools.NT.Security.CSid** _It, global::std._Unchanged_checked_iterator_base_type_tag tag)
    {
        return *((global::Tools.NT.Security.CSid**)(_It));
    }

    /// <summary>
    /// Copies forward and returns the end of the written range. Overlapping ranges are only correct
    /// when _Dest is at or before _First.
    /// </summary>
    internal static unsafe global::Tools.NT.Security.CSid* CopyRange(global::Tools.NT.Security.CSid* _First, global::Tools.NT.Security.CSid* _Last, global::Tools.NT.Security.CSid* _Dest, global::std.forward_iterator_tag iteratorTag, global::std._Nonscalar_ptr_iterator_tag pointerTag, global::std._Range_checked_iterator_tag checkedTag)
    {
        if (_First != _Last)
        {
            do
            {
                uint buffer = (uint)((*((int*)((byte*)_Dest + 32))));
                if ((buffer != 0))
                {
                    global::Module1.FreeSid((void*)buffer);
                    *((int*)((byte*)_Dest + 32)) = 0;
                }
                *((int*)((byte*)_Dest + 28)) = *((int*)((byte*)_First + 28));
                global::Module1.CopyAssignObject(((global::std.ObjectBase*)(_Dest)), ((global::std.ObjectBase*)(_First)));
                _Dest = ((global::Tools.NT.Security.CSid*)((byte*)_Dest + 36));
                _First = ((global::Tools.NT.Security.CSid*)((byte*)_First + 36));
            }
            while (_First != _Last);
        }
        return _Dest;
    }

    /// <summary>
    /// Walks from the back and pre-decrements both ends, so an overlapping move towards higher
    /// addresses does not overwrite unread source slots. It returns the new start of the
    /// destination.
    /// </summary>
    internal static unsafe global::Tools.NT.Security.CSid* CopyBackward(global::Tools.NT.Security.CSid* _First, global::Tools.NT.Security.CSid* _Last, global::Tools.NT.Security.CSid* _Dest, global::std.forward_iterator_tag iteratorTag, global::std._Nonscalar_ptr_iterator_tag pointerTag, global::std._Range_checked_iterator_tag checkedTag)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = ((global::Tools.NT.Security.CSid*)((byte*)_Last - 36));
                _Dest = ((global::Tools.NT.Security.CSid*)((byte*)_Dest - 36));
                uint buffer = (uint)((*((int*)((byte*)_Dest + 32))));
                if ((buffer != 0))
                {
                    global::Module1.FreeSid((void*)buffer);
                    *((int*)((byte*)_Dest + 32)) = 0;
                }
                *((int*)((byte*)_Dest + 28)) = *((int*)((byte*)_Last + 28));
                global::Module1.CopyAssignObject(((global::std.ObjectBase*)(_Dest)), ((global::std.ObjectBase*)(_Last)));
            }
            while (_Last != _First);
        }
        return _Dest;
    }

    internal static unsafe void delete(void* memory, void* _Ptr3)
    {
    }

    internal static unsafe void* PlacementAllocate(uint size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe global::std._Iterator_base* ResetIteratorBase(global::std._Iterator_base* iterator)
    {
        *((int*)(iterator)) = 0;
        return iterator;
    }

    internal static unsafe sbyte* GetLogicErrorMessage(global::std.logic_error* error)
    {
        return global::Module1.GetCString(((global::std.StringBase*)((byte*)error + 12)));
    }

    internal static unsafe void ReleaseSecurityDescriptor(global::Tools.NT.Security.CSecurityDescriptor* descriptor)
    {
    }

    internal static unsafe global::Tools.NT.Security.CSecurityDescriptor* SetSecurityDescriptorAcl(global::Tools.NT.Security.CSecurityDescriptor* descriptor, global::Tools.NT.Security.CDacl* acl)
    {
        global::Module1.ApplyDacl(descriptor, acl);
        return descriptor;
    }

    /// <summary>
    /// Builds the security descriptor in place and attaches the DACL held by acl. Returns true only
    /// if both InitializeSecurityDescriptor and SetSecurityDescriptorDacl succeed; on any failure
    /// the self-pointer at offset 20 is zeroed so later readers see no descriptor.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ApplyDacl(global::Tools.NT.Security.CSecurityDescriptor* descriptor, global::Tools.NT.Security.CDacl* acl)
    {
        *((int*)((byte*)descriptor + 20)) = ((int)(descriptor));
        bool applied = false;
        // Revision 1 is the only security descriptor revision the Win32 Security API accepts; a
        // different value makes the call fail and leaves the descriptor unusable.
        if ((global::Module1.InitializeSecurityDescriptor(((void*)(descriptor)), 1) != 0))
        {
            uint aclValue = (uint)((*((int*)(acl))));
            int hasAcl;
            if ((0 == aclValue))
            {
                hasAcl = 0;
            }
            else
            {
                hasAcl = 1;
            }
            int aclPointer;
            if (hasAcl != 0)
            {
                aclPointer = ((int)(aclValue));
            }
            else
            {
                aclPointer = 0;
            }
            // The present flag is always 1, so an empty acl slot passes a null DACL, which Windows
            // reads as granting everyone full access rather than denying everyone. Keep this in
            // mind before passing a CDacl whose buffer failed to build.
            if ((global::Module1.SetSecurityDescriptorDacl(*((void**)((byte*)descriptor + 20)), 1, ((global::_ACL*)(aclPointer)), 0) != 0))
            {
                applied = true;
            }
        }
        // The result is read back from offset 20 instead of from applied, so the zeroing here is
        // what turns a failed call into a false return.
        if (!applied)
        {
            *((int*)((byte*)descriptor + 20)) = 0;
        }
        int result;
        if ((0 == *((int*)((byte*)descriptor + 20))))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    internal static unsafe global::_ACL* GetDaclPointer(global::Tools.NT.Security.CDacl* dacl)
    {
        uint acl = (uint)((*((int*)(dacl))));
        int hasAcl;
        if ((0 == acl))
        {
            hasAcl = 0;
        }
        else
        {
            hasAcl = 1;
        }
        int aclPointer;
        if (hasAcl != 0)
        {
            aclPointer = ((int)(acl));
        }
        else
        {
            aclPointer = 0;
        }
        return ((global::_ACL*)(aclPointer));
    }

    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasDacl(global::Tools.NT.Security.CDacl* dacl)
    {
        int result;
        if ((0 == *((int*)(dacl))))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    internal static unsafe void FreeDacl(global::Tools.NT.Security.CDacl* dacl)
    {
        uint memory = (uint)((*((int*)(dacl))));
        if ((memory != 0))
        {
            global::Module1.free((void*)memory);
        }
    }

    internal static unsafe global::_SHARE_INFO_502* GetShareInfo(global::Tools.NT.Sharing.CNetShare* share)
    {
        return *((global::_SHARE_INFO_502**)((byte*)share + 112));
    }

    /// <summary>
    /// Offset 120 takes priority over offset 116 when it is non-zero.
    /// </summary>
    internal static unsafe uint GetShareCurrentUses(global::Tools.NT.Sharing.CNetShare* share)
    {
        uint result;
        uint value = (uint)((*((int*)((byte*)share + 120))));
        if ((value != 0))
        {
            result = value;
        }
        else
        {
            result = (uint)((*((int*)((byte*)share + 116))));
        }
        return result;
    }
}
