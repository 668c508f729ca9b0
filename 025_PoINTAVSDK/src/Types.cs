#define ENABLE_ERROR_MESSAGE_TEXT

using System;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="args">Object that contains the event data.</param>
    public delegate void AvMessageEventHandler(object sender, AvMessageEventArgs args);

    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="args">Object that contains the event data.</param>
    public delegate void AvStatusEventHandler(object sender, AvStatusEventArgs args);

    /// <summary>Identifies the logical message of an AVSDK specific error.
    /// </summary>
    public enum MessageId
    {
        /// <summary>Unknown message</summary>
        Unknown,

        /// <summary>AVSDK:Adding the fileset failed.</summary>
        AddFileSetFailed,
        /// <summary>AVSDK:Adding an object to the volume failed.</summary>
        AddObjectFailed,
        /// <summary>AVSDK:Creating a new directory on the volume failed.</summary>
        CreateDirFailed,
        /// <summary>AVSDK:Creating the image failed.</summary>
        CreateImageFailed,
        /// <summary>AVSDK:Creating the volume failed.</summary>
        CreateVolFailed,
        /// <summary>AVSDK:Closing the device failed.</summary>
        CloseDevFailed,
        /// <summary>AVSDK:Closing the find handle failed.</summary>
        CloseFindHandleFailed,
        /// <summary>AVSDK:Closing the CD/DVD drive tray failed.</summary>
        CloseTrayFailed,
        /// <summary>AVSDK:Deleting the directory failed.</summary>
        DeleteDirFailed,
        /// <summary>AVSDK:Deleting the file failed.</summary>
        DeleteFileFailed,
        /// <summary>AVSDK:Destroying the volume failed.</summary>
        DestroyVolFailed,
        /// <summary>AVSDK:Erasing the medium failed.</summary>
        EraseFailed,
        /// <summary>AVSDK:Finalizing the disc failed.</summary>
        FinalizeFailed,
        /// <summary>AVSDK:Starting the find process failed.</summary>
        FindFirst,
        /// <summary>AVSDK:Searching the next item failed.</summary>
        FindNext,
        /// <summary>AVSDK:Getting the device info failed.</summary>
        GetDevInfoFailed,
        /// <summary>AVSDK:Getting the device list failed.</summary>
        GetDevListFailed,
        /// <summary>AVSDK:Getting the disc info failed.</summary>
        GetDiscInfoFailed,
        /// <summary>AVSDK:Getting the free space failed.</summary>
        GetFreeSpaceFailed,
        /// <summary>AVSDK:Getting the number of devices failed.</summary>
        GetNumDevsFailed,
        /// <summary>AVSDK:Getting the track info failed.</summary>
        GetTrackInfoFailed,
        /// <summary>AVSDK:Getting the track parameter failed.</summary>
        GetTrackParamFailed,
        /// <summary>AVSDK:Getting the used image space failed.</summary>
        GetUsedImagespaceFailed,
        /// <summary>AVSDK:Getting the used space failed.</summary>
        GetUsedSpaceFailed,
        /// <summary>AVSDK:Getting the volume info failed.</summary>
        GetVolInfoFailed,
        /// <summary>AVSDK:Mounting the device failed.</summary>
        MountDevFailed,
        /// <summary>AVSDK:Opening the device failed.</summary>
        OpenDevFailed,
        /// <summary>AVSDK:Opening the CD/DVD drive tray failed.</summary>
        OpenTrayFailed,
        /// <summary>AVSDK:Registering the recording callback function failed.</summary>
        RegisterMessageCBFailed,
        /// <summary>AVSDK:Registering the status callback function failed.</summary>
        RegisterStatusCBFailed,
        /// <summary>AVSDK:Renaming the file failed.</summary>
        RenameFailed,
        /// <summary>AVSDK:Resetting the drive lock counter failed.</summary>
        ResetLockCounterFailed,
        /// <summary>AVSDK:Reseting the read speed failed.</summary>
        ResetReadSpeedFailed,
        /// <summary>AVSDK:Closing the session of a RW-medium failed.</summary>
        SafeFailed,
        /// <summary>AVSDK:Setting the cache options failed.</summary>
        SetCacheOptionsFailed,
        /// <summary>AVSDK:Setting the ISO options failed.</summary>
        SetIsoOptionsFailed,
        /// <summary>AVSDK:Setting the ISO rules failed.</summary>
        SetIsoRulesFailed,
        /// <summary>AVSDK:Setting the JOLIET options failed.</summary>
        SetJolietOptionsFailed,
        /// <summary>AVSDK:Setting the JOLIET rules failed.</summary>
        SetJolietRulesFailed,
        /// <summary>AVSDK:Setting the read speed failed.</summary>
        SetReadSpeedFailed,
        /// <summary>AVSDK:Setting the record options failed.</summary>
        SetRecOptionsFailed,
        /// <summary>AVSDK:Setting the speed and write mode failed.</summary>
        SetSpeedAndModeFailed,
        /// <summary>AVSDK:Setting the UDF rules failed.</summary>
        SetUdfRulesFailed,
        /// <summary>AVSDK:Setting the UID path failed.</summary>
        SetUIDPathFailed,
        /// <summary>AVSDK:Setting the volume attributes failed.</summary>
        SetVolAttributeFailed,
        /// <summary>AVSDK:Setting the volume set attributes failed.</summary>
        SetVSetAttributeFailed,
        /// <summary>AVSDK:Unmounting the device failed.</summary>
        UnmountDevFailed,
        /// <summary>AVSDK:Writing the disc failed.</summary>
        WriteDiscFailed,
        /// <summary>AVSDK:Writing the image failed.</summary>
        WriteImageFailed
    }   
}
