/* Stand-in for the ZGuard SDK's native library (ZGuard.dll, Z-397 converter and Guard controllers).
 * A plain stand-in: one converter on any port with one controller whose event memory is a ring of
 * 1024 events. ZG_StandIn_PresentCard (stand-in only) writes an "unknown key" event, as a card held
 * to the controller's reader does. Exports only what 097 reaches. */
#include <stdint.h>
#include <string.h>
#include <pthread.h>

#define S_OK 0
#define E_INVALIDARG ((int)0x80070057)
#define E_HANDLE ((int)0x80070006)
#define ZG_E_NOT_INITIALIZED ((int)0x80000001)

#define CVT_HANDLE ((void *)0x5a01)
#define CTR_HANDLE ((void *)0x5a02)
#define MAX_EVENTS 1024
#define EV_UNKNOWN_KEY 26

#pragma pack(push, 1)
typedef struct { uint32_t cbSize, nTypeId, nModel, nSn, nVersion; } ZP_DEVICE_INFO;
typedef struct { ZP_DEVICE_INFO rBase; int32_t nType, nSpeed, nMode; } ZG_CVT_INFO;
typedef struct { int32_t nPortType; void *pszName; void *hPort; int32_t nCvtType, nSpeed; void *pWait; } ZG_CVT_OPEN_PARAMS;
typedef struct {
    int32_t nType;
    uint8_t nTypeCode, nAddr;
    uint16_t nSn, nVersion;
    int32_t nInfoLineCount, nMaxKeys, nMaxEvents;
    uint32_t nFlags;
    uint16_t Reserved;
    void *pszLinesBuf;
    int32_t nLinesBufMax, nSubType, nOptReadItems, nOptWriteItems;
} ZG_CTR_INFO;
typedef struct { int32_t nType; uint8_t aData[8]; } ZG_CTR_EVENT;
#pragma pack(pop)

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialized, cvt_open, ctr_open;
static ZG_CTR_EVENT events[MAX_EVENTS];
static int write_index;

uint32_t ZG_GetVersion(void)
{
    /* SDK 3.35 (0x23), build 11. */
    return 0x000B2303u;
}

int ZG_Initialize(uint32_t flags)
{
    initialized = 1;
    return S_OK;
}

int ZG_CloseHandle(void *handle)
{
    if (handle == CVT_HANDLE) { cvt_open = 0; ctr_open = 0; return S_OK; }
    if (handle == CTR_HANDLE) { ctr_open = 0; return S_OK; }
    return E_HANDLE;
}

int ZG_Cvt_Open(void **handle, const ZG_CVT_OPEN_PARAMS *params, ZG_CVT_INFO *info)
{
    if (!initialized) return ZG_E_NOT_INITIALIZED;
    if (!handle || !params) return E_INVALIDARG;
    *handle = CVT_HANDLE;
    cvt_open = 1;
    if (info)
    {
        memset(info, 0, sizeof(*info));
        info->rBase.cbSize = sizeof(ZP_DEVICE_INFO);
        info->rBase.nSn = 1;
        info->rBase.nVersion = 0x0203;
        info->nType = 2; /* Z397 Guard */
        info->nSpeed = params->nSpeed;
        info->nMode = 1; /* normal */
    }
    return S_OK;
}

int ZG_Ctr_Open(void **handle, void *cvt, uint8_t addr, uint16_t sn, ZG_CTR_INFO *info, int32_t model)
{
    if (!initialized) return ZG_E_NOT_INITIALIZED;
    if (!handle || cvt != CVT_HANDLE || !cvt_open) return E_HANDLE;
    *handle = CTR_HANDLE;
    ctr_open = 1;
    if (info)
    {
        info->nType = 1;
        info->nAddr = addr;
        info->nSn = 1;
        info->nVersion = 0x0105;
        info->nMaxKeys = 2024;
        info->nMaxEvents = MAX_EVENTS;
        info->nFlags = 0;
    }
    return S_OK;
}

int ZG_Ctr_ReadEventIdxs(void *handle, int32_t *writeIndex, int32_t *readIndex)
{
    if (handle != CTR_HANDLE || !ctr_open) return E_HANDLE;
    pthread_mutex_lock(&lock);
    if (writeIndex) *writeIndex = write_index;
    if (readIndex) *readIndex = 0;
    pthread_mutex_unlock(&lock);
    return S_OK;
}

int ZG_Ctr_ReadEvents(void *handle, int32_t start, ZG_CTR_EVENT *buffer, int32_t count, void *callback, void *userData)
{
    if (handle != CTR_HANDLE || !ctr_open) return E_HANDLE;
    if (!buffer || start < 0 || start >= MAX_EVENTS || count < 0) return E_INVALIDARG;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < count; i++) buffer[i] = events[(start + i) % MAX_EVENTS];
    pthread_mutex_unlock(&lock);
    return S_OK;
}

/* The event data holds the key's six bytes, low first; the key number gets its length in byte 0. */
int ZG_Ctr_DecodeUnkKeyEvent(void *handle, const uint8_t *data8, uint8_t *keyNum)
{
    if (handle != CTR_HANDLE || !data8 || !keyNum) return E_INVALIDARG;
    memset(keyNum, 0, 16);
    keyNum[0] = 6;
    memcpy(keyNum + 1, data8, 6);
    return S_OK;
}

/* Stand-in only: a card with this number is held to the reader. */
int ZG_StandIn_PresentCard(uint64_t number)
{
    pthread_mutex_lock(&lock);
    ZG_CTR_EVENT *event = &events[write_index];
    memset(event, 0, sizeof(*event));
    event->nType = EV_UNKNOWN_KEY;
    for (int i = 0; i < 6; i++) event->aData[i] = (uint8_t)(number >> (8 * i));
    write_index = (write_index + 1) % MAX_EVENTS;
    pthread_mutex_unlock(&lock);
    return S_OK;
}
