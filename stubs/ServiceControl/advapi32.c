/* Stand-in for the LSA policy calls of advapi32.dll that PoINT.RegSvc.Core P/Invokes
   (046_PoINTRegSvcCore/src/Authentication.cs) to grant the cluster service's account the right to
   log on as a service. The accounts are the local Unix accounts: LsaLookupNames2 finds "user" or
   "<host>\user" in the password database and gives it the account SID S-1-5-21-0-0-0-<rid> with
   Samba's algorithmic rid 2 * uid + 1000. The account rights are kept in /usr/share/LSA/rights.txt,
   one "<SID> <right>" line each. Opening the policy for changes needs root, as it needs an
   administrator on Windows. Each call answers with the NTSTATUS Windows returns. */
#include <errno.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define RIGHTS_DIR "/usr/share/LSA"
#define RIGHTS_FILE RIGHTS_DIR "/rights.txt"

typedef uint32_t NTSTATUS;
#define STATUS_SUCCESS               0x00000000u
#define STATUS_SOME_NOT_MAPPED       0x00000107u
#define STATUS_UNSUCCESSFUL          0xC0000001u
#define STATUS_INVALID_PARAMETER     0xC000000Du
#define STATUS_NO_MEMORY             0xC0000017u
#define STATUS_ACCESS_DENIED         0xC0000022u
#define STATUS_OBJECT_NAME_NOT_FOUND 0xC0000034u
#define STATUS_NONE_MAPPED           0xC0000073u

/* The access an unprivileged caller gets; anything else needs an administrator (root). */
#define POLICY_VIEW_LOCAL_INFORMATION 0x00000001u
#define POLICY_CREATE_ACCOUNT         0x00000010u
#define POLICY_LOOKUP_NAMES           0x00000800u

enum { SidTypeUser = 1, SidTypeUnknown = 8 };

typedef struct { uint16_t Length; uint16_t MaximumLength; uint16_t *Buffer; } LSA_UNICODE_STRING;
typedef struct { int32_t Use; void *Sid; int32_t DomainIndex; uint32_t Flags; } LSA_TRANSLATED_SID2;
typedef struct { LSA_UNICODE_STRING Name; void *Sid; } LSA_TRUST_INFORMATION;
typedef struct { uint32_t Entries; LSA_TRUST_INFORMATION *Domains; } LSA_REFERENCED_DOMAIN_LIST;

typedef struct { uint32_t access; } policy;

/* S-1-5-21-0-0-0-<rid>: revision, 5 sub-authorities, authority 5 (NT) big-endian, sub-authorities little-endian. */
#define SID_SIZE (8 + 5 * 4)

static void make_sid(uint8_t *sid, uint32_t rid)
{
    uint32_t sub[5] = { 21, 0, 0, 0, rid };
    memset(sid, 0, SID_SIZE);
    sid[0] = 1;
    sid[1] = 5;
    sid[7] = 5;
    memcpy(sid + 8, sub, sizeof(sub));
}

static void sid_to_string(const uint8_t *sid, char *text, size_t size)
{
    uint64_t authority = 0;
    int i, n;

    for (i = 2; i < 8; i++)
        authority = (authority << 8) | sid[i];
    n = snprintf(text, size, "S-%u-%llu", sid[0], (unsigned long long)authority);
    for (i = 0; i < sid[1] && n < (int)size; i++) {
        uint32_t sub;
        memcpy(&sub, sid + 8 + 4 * i, 4);
        n += snprintf(text + n, size - n, "-%u", sub);
    }
}

/* Counted UTF-16 to a C string; names and rights outside ASCII are not known here. */
static int to_ascii(const LSA_UNICODE_STRING *s, char *text, size_t size)
{
    size_t i, len = s->Length / 2;

    if (s->Buffer == NULL || len >= size)
        return 0;
    for (i = 0; i < len; i++) {
        if (s->Buffer[i] == 0 || s->Buffer[i] > 0x7F)
            return 0;
        text[i] = (char)s->Buffer[i];
    }
    text[len] = 0;
    return 1;
}

/* "user" or "<host>\user" of this machine. */
static struct passwd *find_account(const char *name)
{
    const char *slash = strchr(name, '\\');

    if (slash != NULL) {
        char host[256];
        if (gethostname(host, sizeof(host)) != 0 || strlen(host) != (size_t)(slash - name)
            || strncasecmp(host, name, slash - name) != 0)
            return NULL;
        name = slash + 1;
    }
    return *name ? getpwnam(name) : NULL;
}

NTSTATUS LsaOpenPolicy(LSA_UNICODE_STRING *SystemName, void *ObjectAttributes, uint32_t DesiredAccess,
                       void **PolicyHandle)
{
    policy *p;

    (void)ObjectAttributes;
    if (PolicyHandle == NULL)
        return STATUS_INVALID_PARAMETER;
    /* Only the local machine's policy is served. */
    if (SystemName != NULL && SystemName->Buffer != NULL && SystemName->Length > 0)
        return STATUS_INVALID_PARAMETER;
    if ((DesiredAccess & ~(POLICY_VIEW_LOCAL_INFORMATION | POLICY_LOOKUP_NAMES)) != 0 && geteuid() != 0)
        return STATUS_ACCESS_DENIED;
    p = malloc(sizeof(policy));
    if (p == NULL)
        return STATUS_NO_MEMORY;
    p->access = DesiredAccess;
    *PolicyHandle = p;
    return STATUS_SUCCESS;
}

NTSTATUS LsaClose(void *ObjectHandle)
{
    free(ObjectHandle);
    return STATUS_SUCCESS;
}

NTSTATUS LsaFreeMemory(void *Buffer)
{
    free(Buffer);
    return STATUS_SUCCESS;
}

NTSTATUS LsaLookupNames2(void *PolicyHandle, uint32_t Flags, uint32_t Count, LSA_UNICODE_STRING *Names,
                         LSA_REFERENCED_DOMAIN_LIST **ReferencedDomains, LSA_TRANSLATED_SID2 **Sids)
{
    policy *p = PolicyHandle;
    LSA_TRANSLATED_SID2 *sids;
    uint8_t *sid_data;
    uint32_t i, mapped = 0;

    (void)Flags;
    if (p == NULL || ReferencedDomains == NULL || Sids == NULL)
        return STATUS_INVALID_PARAMETER;
    if ((p->access & POLICY_LOOKUP_NAMES) == 0)
        return STATUS_ACCESS_DENIED;

    /* The SIDs follow the array in the same block, freed by one LsaFreeMemory. */
    sids = calloc(1, Count * (sizeof(LSA_TRANSLATED_SID2) + SID_SIZE) + 1);
    *ReferencedDomains = calloc(1, sizeof(LSA_REFERENCED_DOMAIN_LIST));
    if (sids == NULL || *ReferencedDomains == NULL) {
        free(sids);
        free(*ReferencedDomains);
        *ReferencedDomains = NULL;
        return STATUS_NO_MEMORY;
    }
    sid_data = (uint8_t *)(sids + Count);

    for (i = 0; i < Count; i++) {
        char name[256];
        struct passwd *account = to_ascii(&Names[i], name, sizeof(name)) ? find_account(name) : NULL;

        sids[i].DomainIndex = -1;
        if (account != NULL) {
            make_sid(sid_data + i * SID_SIZE, 2 * account->pw_uid + 1000);
            sids[i].Use = SidTypeUser;
            sids[i].Sid = sid_data + i * SID_SIZE;
            mapped++;
        } else {
            sids[i].Use = SidTypeUnknown;
        }
    }
    *Sids = sids;

    if (mapped == 0)
        return STATUS_NONE_MAPPED;
    return mapped < Count ? STATUS_SOME_NOT_MAPPED : STATUS_SUCCESS;
}

/* The rights the file holds for the SID, as "<right>\0" strings one after the other. */
static size_t read_rights(const char *sid, char *rights, size_t size, uint32_t *count)
{
    FILE *f = fopen(RIGHTS_FILE, "r");
    char line[512];
    size_t used = 0, sid_len = strlen(sid);

    *count = 0;
    if (f == NULL)
        return 0;
    while (fgets(line, sizeof(line), f) != NULL) {
        line[strcspn(line, "\r\n")] = 0;
        if (strncmp(line, sid, sid_len) == 0 && line[sid_len] == ' ') {
            size_t len = strlen(line + sid_len + 1) + 1;
            if (used + len > size)
                break;
            memcpy(rights + used, line + sid_len + 1, len);
            used += len;
            (*count)++;
        }
    }
    fclose(f);
    return used;
}

NTSTATUS LsaEnumerateAccountRights(void *PolicyHandle, void *AccountSid, LSA_UNICODE_STRING **UserRights,
                                   uint32_t *CountOfRights)
{
    char sid[128], rights[4096];
    uint32_t count, i;
    size_t used;
    LSA_UNICODE_STRING *list;
    uint16_t *text;
    const char *right;

    if (PolicyHandle == NULL || AccountSid == NULL || UserRights == NULL || CountOfRights == NULL)
        return STATUS_INVALID_PARAMETER;
    *UserRights = NULL;
    *CountOfRights = 0;
    sid_to_string(AccountSid, sid, sizeof(sid));
    used = read_rights(sid, rights, sizeof(rights), &count);
    if (count == 0)
        return STATUS_OBJECT_NAME_NOT_FOUND;

    /* The UTF-16 texts follow the array in the same block, each ending with a null character. */
    list = malloc(count * sizeof(LSA_UNICODE_STRING) + used * 2);
    if (list == NULL)
        return STATUS_NO_MEMORY;
    text = (uint16_t *)(list + count);
    for (i = 0, right = rights; i < count; i++) {
        size_t j, len = strlen(right);
        for (j = 0; j <= len; j++)
            text[j] = (unsigned char)right[j];
        list[i].Length = (uint16_t)(len * 2);
        list[i].MaximumLength = (uint16_t)(len * 2 + 2);
        list[i].Buffer = text;
        text += len + 1;
        right += len + 1;
    }
    *UserRights = list;
    *CountOfRights = count;
    return STATUS_SUCCESS;
}

NTSTATUS LsaAddAccountRights(void *PolicyHandle, void *AccountSid, LSA_UNICODE_STRING *UserRights,
                             uint32_t CountOfRights)
{
    policy *p = PolicyHandle;
    char sid[128], held[4096];
    uint32_t held_count, i;
    FILE *f;

    if (p == NULL || AccountSid == NULL || UserRights == NULL)
        return STATUS_INVALID_PARAMETER;
    if ((p->access & POLICY_CREATE_ACCOUNT) == 0)
        return STATUS_ACCESS_DENIED;
    sid_to_string(AccountSid, sid, sizeof(sid));
    read_rights(sid, held, sizeof(held), &held_count);

    mkdir(RIGHTS_DIR, 0755);
    f = fopen(RIGHTS_FILE, "a");
    if (f == NULL)
        return errno == EACCES ? STATUS_ACCESS_DENIED : STATUS_UNSUCCESSFUL;
    for (i = 0; i < CountOfRights; i++) {
        char right[128];
        const char *h;
        uint32_t k;
        int present = 0;

        if (!to_ascii(&UserRights[i], right, sizeof(right)) || right[0] == 0) {
            fclose(f);
            return STATUS_INVALID_PARAMETER;
        }
        for (k = 0, h = held; k < held_count; k++, h += strlen(h) + 1)
            present |= strcmp(h, right) == 0;
        if (!present)
            fprintf(f, "%s %s\n", sid, right);
    }
    fclose(f);
    return STATUS_SUCCESS;
}

uint32_t LsaNtStatusToWinError(NTSTATUS Status)
{
    switch (Status) {
    case STATUS_SUCCESS:               return 0;      /* ERROR_SUCCESS */
    case STATUS_SOME_NOT_MAPPED:       return 1301;   /* ERROR_SOME_NOT_MAPPED */
    case STATUS_UNSUCCESSFUL:          return 31;     /* ERROR_GEN_FAILURE */
    case STATUS_INVALID_PARAMETER:     return 87;     /* ERROR_INVALID_PARAMETER */
    case STATUS_NO_MEMORY:             return 8;      /* ERROR_NOT_ENOUGH_MEMORY */
    case STATUS_ACCESS_DENIED:         return 5;      /* ERROR_ACCESS_DENIED */
    case STATUS_OBJECT_NAME_NOT_FOUND: return 2;      /* ERROR_FILE_NOT_FOUND */
    case STATUS_NONE_MAPPED:           return 1332;   /* ERROR_NONE_MAPPED */
    default:                           return 317;    /* ERROR_MR_MID_NOT_FOUND */
    }
}
