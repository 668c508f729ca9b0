/*
 * Translates between share-related types and plain values: GetErrorMessage turns an ErrorCode into
 * message text, ToAccessMask packs AccessType flags into a 32-bit mask, and ThrowForStatus turns a
 * numeric status into a WindowsShareException carrying an ErrorCode. DestroyShare hands a
 * CNetShare to its Release method. Defining DEBUG here keeps the Debug.Assert call in this file
 * compiled in, whatever the build configuration.
 */
#define DEBUG

internal partial class Module1
{
    internal static string GetErrorMessage(global::PoINT.Tools.ErrorCode errorCode)
    {
        string result;
        switch (errorCode)
        {
            // NoError maps to an empty string rather than a message.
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
            // A value with no case trips the assert when DEBUG is defined, but callers still get
            // "internal error" instead of an exception.
            default:
                global::System.Diagnostics.Debug.Assert(false, "unknown error code");
                result = "internal error";
                break;
        }
        return result;
    }

    internal static uint ToAccessMask(global::PoINT.Tools.AccessType accessType)
    {
        // Each AccessType flag sets one of the top four bits independently, so Read|Write gives
        // 2147483648|1073741824 = 3221225472, and no flags gives 0.
        uint result = 0;
        if ((accessType & global::PoINT.Tools.AccessType.Read) == global::PoINT.Tools.AccessType.Read)
        {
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
        // This test needs every bit of All to be present in accessType, not just one of them.
        if ((accessType & global::PoINT.Tools.AccessType.All) == global::PoINT.Tools.AccessType.All)
        {
            result = (result | 268435456);
        }
        return result;
    }

    internal static void ThrowForStatus(uint status)
    {
        global::PoINT.Tools.ErrorCode errorCode;
        // Only the listed statuses get a specific ErrorCode; any other number, for example 87,
        // falls to Internal.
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
        // Every path reaches this throw, including status 0, which is thrown as NoError.
        throw new global::PoINT.Tools.WindowsShareException(errorCode);
    }

    /// <summary>
    /// ReleaseShare always runs: the share information the object holds is dropped, so callers
    /// must not use it afterwards.
    /// </summary>
    internal static void DestroyShare(global::Tools.NT.Sharing.CNetShare share)
    {
        // The share object is not reset or nulled here; the caller still holds the reference.
        share.Release();
    }
}
