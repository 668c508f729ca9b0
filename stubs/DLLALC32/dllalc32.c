/* Stand-in for DLLALC32.DLL, the native autoloader library that drives a disc-reading robot and
   that Publisher.DiscReader P/Invokes (024_PublisherDiscReader/src/NativeMethods.cs).
   It holds no licence: AlcGetLicenseInfo reports alcLC_NoLicense, and the calls the licence
   guards, the loader list and the copy job, refuse with ACE_ILL_LICENSE_KEY. Each refusal is
   reported to the registered message callback, as the library reports its errors. */
#include <stddef.h>
#include <stdint.h>
#include <uchar.h>

/* alcErr */
enum { ACE_NO_ERROR = 0, ACE_BAD_ADDRESS = 3, ACE_BAD_PARM = 4, ACE_ILL_LICENSE_KEY = 9,
       ACE_LDR_NOT_PRESENT = 1001 };
/* alcMsgType, alcMsgTag, alcLicCode */
enum { alcTypeError = 2 };
enum { alcTagPureText = 0 };
enum { alcLC_NoLicense = 0, alcLC_NonDRLicense = 1, alcLC_DRLicense = 2 };

typedef struct { uint32_t StructLength; int LicenseCode; } alcLicInfo;
typedef struct { int eTag; const char16_t *lpStr; } alcMsgItem;
typedef struct { int eType; int nItems; const alcMsgItem *lpItem; } alcMsgStruct;
typedef int (*alcMsgCbFunc)(alcMsgStruct *pMS);
/* Only the leading StructLength of alcCopyJob is read here. */
typedef struct { uint32_t StructLength; } alcCopyJob;

static alcMsgCbFunc msg_callback;

/* No licence key or UID is installed on this system. */
static int licence_code(void)
{
    return alcLC_NoLicense;
}

static int refuse_licence(void)
{
    static const alcMsgItem item = { alcTagPureText, u"No licence: the disc reader is not licensed on this system." };
    alcMsgStruct msg = { alcTypeError, 1, &item };

    if (msg_callback)
        msg_callback(&msg);
    return ACE_ILL_LICENSE_KEY;
}

int AlcRegisterMsgCbFuncW(alcMsgCbFunc pCbFunc)
{
    msg_callback = pCbFunc;
    return ACE_NO_ERROR;
}

int AlcGetLicenseInfo(alcLicInfo *pLI)
{
    if (pLI == NULL)
        return ACE_BAD_ADDRESS;
    if (pLI->StructLength < sizeof(alcLicInfo))
        return ACE_BAD_PARM;
    pLI->LicenseCode = licence_code();
    return ACE_NO_ERROR;
}

/* Without the disc-reader licence no loader is listed, not even the count. */
int AlcGetDevListW(void *pDI, uint32_t *nDevs)
{
    if (nDevs == NULL)
        return ACE_BAD_ADDRESS;
    if (licence_code() != alcLC_DRLicense)
        return refuse_licence();
    /* No loader is attached. */
    *nDevs = 0;
    return ACE_NO_ERROR;
}

int AlcStartCopyJobW(alcCopyJob *pJob)
{
    if (pJob == NULL)
        return ACE_BAD_ADDRESS;
    if (pJob->StructLength == 0)
        return ACE_BAD_PARM;
    if (licence_code() != alcLC_DRLicense)
        return refuse_licence();
    return ACE_LDR_NOT_PRESENT;
}
