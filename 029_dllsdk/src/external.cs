using System.Security;


namespace dllsdk
{
    //
    //  Unmanaged entry points, delegates that are passed on to C++
    //

    // Invoked when a log message occurs 

    public unsafe delegate void GetLogCbDelegate(void *pObj, sbyte* pMsg);
}
