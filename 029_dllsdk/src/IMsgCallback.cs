/*
 * A single log-writing hook, implemented by SdkManager, for passing messages onward.
 */
using PoINT.Tools.Logging;

namespace dllsdk
{
    internal interface IMsgCallback
    {
        void WriteLogEntry(LogType p0, string p1);
    }
}
