/* Stand-in for DLLAV32, PoINT's native CD/DVD/BD burning and imaging engine (the AVSDK) that
   PoINT.AVSDK P/Invokes (025_PoINTAVSDK/src/Base/AvCommon.cs, AvDevice.cs, AvVolume.cs).
   It holds no licence: AvAuthorize and AvSetUidPathW refuse, and so do the calls that make
   volumes, images and track parameters, the work the licence guards. Each refusal is reported
   to the registered message callback, as the engine reports its errors. There are no drives,
   so device enumeration finds none, and since no handle is ever handed out, every call on a
   device or volume handle reports a bad handle.
   Each entry point reads only the leading arguments it needs; the caller passes the rest of
   the declared signature and clears it away (cdecl), so they stay unread. */
#include <stddef.h>
#include <stdint.h>
#include <uchar.h>

/* avErr */
enum { AVE_BAD_HANDLE = 2, AVE_BAD_ADDRESS = 3, AVE_BAD_PARM = 4, AVE_ILL_LICENSE_KEY = 9,
       AVE_DRIVE_NOT_PRESENT = 107 };
/* avMsgType, avMsgTag */
enum { avMT_Error = 2 };
enum { avMT_PureText = 0 };

typedef struct { int eTag; const char16_t *lpStr; } avMsgItem;
typedef struct { int eType; int nItems; const avMsgItem *lpItem; } avMsgStruct;
typedef void (*avMsgCallback)(avMsgStruct *msg);

static avMsgCallback msg_callback;

static intptr_t fail(int *err, int code)
{
    if (err)
        *err = code;
    return 0;
}

static intptr_t refuse_licence(int *err)
{
    static const avMsgItem item = { avMT_PureText, u"No licence: the AVSDK is not authorized on this system." };
    avMsgStruct msg = { avMT_Error, 1, &item };

    if (msg_callback)
        msg_callback(&msg);
    return fail(err, AVE_ILL_LICENSE_KEY);
}

int AvRegisterMsgCallback(void *hWnd, int *err, avMsgCallback callback)
{
    msg_callback = callback;
    return 1;
}

/* No operation ever runs here, so there is no status to report. */
int AvRegisterStatCallback(void *hWnd, int *err)
{
    return 1;
}

/* No authorization data unlocks this stand-in. */
int AvAuthorize(const uint8_t *data)
{
    return refuse_licence(NULL);
}

/* No user identification file makes a licence either. */
int AvSetUidPathW(void *hWnd, int *err, const char16_t *path)
{
    if (path == NULL)
        return fail(err, AVE_BAD_ADDRESS);
    return refuse_licence(err);
}

unsigned AvDevGetNumDevs(void *hWnd, int *err)
{
    return 0;
}

int AvDevGetDevList(void *hWnd, int *err, void *list, unsigned nDevs)
{
    if (nDevs > 0)
        return fail(err, AVE_BAD_PARM);
    return 1;
}

intptr_t AvDevOpen(void *hWnd, int *err)
{
    return fail(err, AVE_DRIVE_NOT_PRESENT);
}

int AvDevControl(void *hWnd, int *err)
{
    return fail(err, AVE_DRIVE_NOT_PRESENT);
}

#define LICENSED(name) intptr_t name(void *hWnd, int *err) { return refuse_licence(err); }
#define ON_HANDLE(name) intptr_t name(void *hWnd, int *err) { return fail(err, AVE_BAD_HANDLE); }

LICENSED(AvDevOpenImageW)
LICENSED(AvDevCreateImageW)
LICENSED(AvVolCreateW)
LICENSED(AvVolCreateFromOptionsW)
LICENSED(AvVolCreateFromFileW)
LICENSED(AvVolDetermineTrackParamW)

ON_HANDLE(AvDevClose)
ON_HANDLE(AvDevGetDevInfo)
ON_HANDLE(AvDevGetDiscInfo)
ON_HANDLE(AvDevGetTrackInfo)
ON_HANDLE(AvDevFinalise)
ON_HANDLE(AvDevErase)
ON_HANDLE(AvDevSetCacheOptions)
ON_HANDLE(AvDevSetSpeedAndMode)
ON_HANDLE(AvDevBeginReadTracks)
ON_HANDLE(AvDevEndReadTracks)

ON_HANDLE(AvVolAddDirContentsSubW)
ON_HANDLE(AvVolAddDirSubW)
ON_HANDLE(AvVolAddFileSubW)
ON_HANDLE(AvVolAddSessionSubW)
ON_HANDLE(AvVolAddTrackW)
ON_HANDLE(AvVolBeginDirectAccess)
ON_HANDLE(AvVolCreateDirSubW)
ON_HANDLE(AvVolDeleteDirW)
ON_HANDLE(AvVolDeleteFileW)
ON_HANDLE(AvVolDestroy)
ON_HANDLE(AvVolDirectAccessFlush)
ON_HANDLE(AvVolDirectAccessRead)
ON_HANDLE(AvVolDirectAccessWrite)
ON_HANDLE(AvVolEndDirectAccess)
ON_HANDLE(AvVolFindClose)
ON_HANDLE(AvVolFindFirstW)
ON_HANDLE(AvVolFindNextW)
ON_HANDLE(AvVolGetDirectAccessInfo)
ON_HANDLE(AvVolGetObjectInfoW)
ON_HANDLE(AvVolGetSpaceAndTimeInfo)
ON_HANDLE(AvVolGetUsedImageSpace)
ON_HANDLE(AvVolGetUsedSpace)
ON_HANDLE(AvVolGetVolumeInfoW)
ON_HANDLE(AvVolMenuAddFileW)
ON_HANDLE(AvVolMountDev)
ON_HANDLE(AvVolRenameFileW)
ON_HANDLE(AvVolRenameDirW)
ON_HANDLE(AvVolSaveToFileW)
ON_HANDLE(AvVolSetTitleAttributeW)
ON_HANDLE(AvVolSetVolAttributeW)
ON_HANDLE(AvVolTitleAddFileSetW)
ON_HANDLE(AvVolUnmountDev)
ON_HANDLE(AvVolWriteDiscToDisc)
ON_HANDLE(AvVolWriteToDisc)
ON_HANDLE(AvVolWriteToImageW)
ON_HANDLE(AvVolWriteTracksToDisc)
ON_HANDLE(AvVolSetRecOptions)
