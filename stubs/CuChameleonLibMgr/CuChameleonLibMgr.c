/* Stand-in for Custom's native CuChameleonLibMgr library (Chameleon page scanner SDK).
 * A plain stand-in: one USB scanner that scans an 8x8 JPEG page, moves the sheet and keeps the
 * led bar setting, so the wrapper (121) and the driver (016) can run. Exports only what 016 reaches. */
#include <stdint.h>
#include <string.h>
#include <stdio.h>

#define CU_OK 0u
#define CU_NOT_INITIALIZED 0x00010100u
#define CU_ALREADY_INITIALIZED 0x00010200u
#define CU_PARAMETER_BUFFER_SIZE 0x00040500u
#define CU_NULL_POINTER 0x00040600u
#define CU_DEVICE_NOT_CONNECTED 0x00050100u
#define CU_DEVICE_INVALID_ID 0x00050300u
#define CU_PAPER_NOT_PRESENT 0x00054300u

#define DEVICE_ID 1u

#pragma pack(push, 1)
typedef struct {
    uint32_t dwDeviceID, dwVid, dwPid;
    char szSerialNumber[256];
    uint32_t scannerType, deviceModel;
    uint8_t commPort;
    char szIPAddress[16];
    uint32_t dwIPPort;
    int32_t dFileDescriptor;
    uint8_t bUsbEnpointRx, bUsbEnpointTx, bUsbEnpointRx_RT, bUsbEnpointTx_RT;
    uint8_t reserved[256];
} ScannerDevice;

typedef struct {
    uint32_t PaperMaxSize;
    int32_t bDoubleSheetSensor, bPaperHeldBackCap, bCoverOpenSensor, bCisUp, bCisDown, bDoubleMotor,
        bMICRDataCMC7Reader, bLedBarPresent, bRGBLedBar, bHardwareDeskewingSupported, bSkewDetectSupported;
    uint8_t reserved[80];
    uint32_t ScannerModel;
    uint16_t voidPrinterWidthDots;
    uint8_t reserved2[26];
} ScannerCapabilities;

typedef struct {
    uint8_t sensors[10];
    int32_t bDoubleSheet, bScanCanceled, bScanInProgress, bLoadingPaper, bScannerCoverOpen, bPaperJam,
        bJAMPaperHeldBack, bMotorOn, bTicketOnEnterCenter, bTicketOnEnterA4, bTicketLoaded, bTicketOnExit;
    uint8_t SensorVoidPrintHead;
    int32_t bPrintHeadReady, bExternalCoverOpen, bSkewDetected, bPaperRemoved;
    uint8_t buffReserved[111];
} ScannerStatus;

typedef struct {
    uint8_t wantedScanSide;
    uint32_t dwResolution;
    uint16_t imageColorDepth;
    uint8_t imageOutFormat;
    uint32_t dwJpgQuality;
    int32_t bCropDeskewing, bHardwareDeskewing;
    uint8_t formStandingAfterScan;
    uint32_t doubleSheetDetection, paperHeldBackDetection;
    int32_t nBrightness, bKeepLastImageInMemory;
    uint8_t nRetryMovementBeforeStartScan, bPaperSkewDetection, bDisableCalibrationCorrection,
        bTicketPresenceInputSensorFilter;
    uint8_t reserved[113];
} ScanParameters;

typedef struct {
    uint8_t *bytImageBuffer;
    uint32_t dwImageBufferSize, dwImageWidth, dwImageHeight;
    uint16_t imageDepth;
    uint8_t imageFormat, nScanSide;
    uint32_t imageResolution;
    uint8_t reserved[128];
} ImageFromScanner;

typedef struct {
    uint32_t dwLedChannel, ledLight;
    int32_t bResetPreviousState;
    uint8_t red, green, blue;
    uint8_t reserved[256];
} LedBarSetting;
#pragma pack(pop)

/* An 8x8 white JPEG: the page every scan returns. */
static const uint8_t page[] = {
    0xff, 0xd8, 0xff, 0xe0, 0x00, 0x10, 0x4a, 0x46, 0x49, 0x46, 0x00, 0x01, 0x01, 0x00, 0x00, 0x01,
    0x00, 0x01, 0x00, 0x00, 0xff, 0xdb, 0x00, 0x43, 0x00, 0x10, 0x0b, 0x0c, 0x0e, 0x0c, 0x0a, 0x10,
    0x0e, 0x0d, 0x0e, 0x12, 0x11, 0x10, 0x13, 0x18, 0x28, 0x1a, 0x18, 0x16, 0x16, 0x18, 0x31, 0x23,
    0x25, 0x1d, 0x28, 0x3a, 0x33, 0x3d, 0x3c, 0x39, 0x33, 0x38, 0x37, 0x40, 0x48, 0x5c, 0x4e, 0x40,
    0x44, 0x57, 0x45, 0x37, 0x38, 0x50, 0x6d, 0x51, 0x57, 0x5f, 0x62, 0x67, 0x68, 0x67, 0x3e, 0x4d,
    0x71, 0x79, 0x70, 0x64, 0x78, 0x5c, 0x65, 0x67, 0x63, 0xff, 0xc0, 0x00, 0x0b, 0x08, 0x00, 0x08,
    0x00, 0x08, 0x01, 0x01, 0x11, 0x00, 0xff, 0xc4, 0x00, 0x14, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00,
    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x07, 0xff, 0xc4, 0x00, 0x14,
    0x10, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
    0x00, 0x00, 0xff, 0xda, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3f, 0x00, 0x40, 0x7f, 0xff, 0xd9
};

enum { PAPER_NONE, PAPER_AT_INPUT, PAPER_INSIDE };

static int initialized;
static int connected;
/* A sheet waits at the input when the library starts. */
static int paper = PAPER_AT_INPUT;
static uint32_t image_size_a, image_size_b, image_resolution;
static uint16_t image_depth;
static uint32_t led_channel, led_light;

static uint32_t check_device(uint32_t device)
{
    if (!initialized) return CU_NOT_INITIALIZED;
    if (device != DEVICE_ID) return CU_DEVICE_INVALID_ID;
    if (!connected) return CU_DEVICE_NOT_CONNECTED;
    return CU_OK;
}

static uint32_t copy_string(char *target, uint32_t size, const char *value)
{
    if (!target) return CU_NULL_POINTER;
    if (strlen(value) >= size) return CU_PARAMETER_BUFFER_SIZE;
    strcpy(target, value);
    return CU_OK;
}

uint32_t InitLibrary(uint32_t features, uint32_t verbosity, const char *logPath, uint32_t workingParam)
{
    if (initialized) return CU_ALREADY_INITIALIZED;
    initialized = 1;
    paper = PAPER_AT_INPUT;
    return CU_OK;
}

uint32_t DeInitLibrary(void)
{
    if (!initialized) return CU_NOT_INITIALIZED;
    initialized = 0;
    connected = 0;
    return CU_OK;
}

uint32_t GetLibraryRelease(char *release, uint32_t size)
{
    return copy_string(release, size, "stand-in 1.0");
}

uint32_t Scanner_GetDevicesAvailable(ScannerDevice *devices, uint32_t *count, uint8_t port, uint32_t searchTime,
                                     uint32_t addParam, void *pAddParam)
{
    if (!initialized) return CU_NOT_INITIALIZED;
    if (!devices || !count) return CU_NULL_POINTER;
    if (*count == 0) return CU_PARAMETER_BUFFER_SIZE;
    memset(devices, 0, sizeof(ScannerDevice));
    devices->dwDeviceID = DEVICE_ID;
    devices->dwVid = 0x0dd4;
    devices->dwPid = 0x0001;
    strcpy(devices->szSerialNumber, "STANDIN0001");
    devices->scannerType = 4;
    devices->deviceModel = 1;
    devices->commPort = 0;
    *count = 1;
    return CU_OK;
}

uint32_t Scanner_Connect(uint32_t device)
{
    if (!initialized) return CU_NOT_INITIALIZED;
    if (device != DEVICE_ID) return CU_DEVICE_INVALID_ID;
    connected = 1;
    return CU_OK;
}

uint32_t Scanner_Disconnect(uint32_t device)
{
    uint32_t result = check_device(device);
    if (result == CU_OK) connected = 0;
    return result;
}

uint32_t GetFirmwareRelease(uint32_t device, char *release, uint32_t size)
{
    uint32_t result = check_device(device);
    return result != CU_OK ? result : copy_string(release, size, "FW 1.00");
}

uint32_t GetHardwareRelease(uint32_t device, char *release, uint32_t size)
{
    uint32_t result = check_device(device);
    return result != CU_OK ? result : copy_string(release, size, "HW 1.00");
}

uint32_t Scanner_GetSerialNumber(uint32_t device, char *buffer, uint32_t size, uint32_t *length)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    result = copy_string(buffer, size, "STANDIN0001");
    if (result == CU_OK && length) *length = (uint32_t)strlen(buffer);
    return result;
}

uint32_t Scanner_GetCapabilities(uint32_t device, ScannerCapabilities *capabilities)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    if (!capabilities) return CU_NULL_POINTER;
    memset(capabilities, 0, sizeof(*capabilities));
    capabilities->PaperMaxSize = 4;
    capabilities->bDoubleSheetSensor = 1;
    capabilities->bCoverOpenSensor = 1;
    capabilities->bCisUp = 1;
    capabilities->bCisDown = 1;
    capabilities->bLedBarPresent = 1;
    capabilities->ScannerModel = 1;
    return CU_OK;
}

uint32_t Scanner_GetStatus(uint32_t device, ScannerStatus *status)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    if (!status) return CU_NULL_POINTER;
    memset(status, 0, sizeof(*status));
    status->bTicketOnEnterCenter = paper == PAPER_AT_INPUT;
    status->bTicketLoaded = paper == PAPER_INSIDE;
    return CU_OK;
}

uint32_t Scanner_StartScan(uint32_t device, const ScanParameters *parameters, uint32_t *sizeA, uint32_t *sizeB)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    if (!parameters) return CU_NULL_POINTER;
    if (paper != PAPER_AT_INPUT) return CU_PAPER_NOT_PRESENT;
    /* Side A is 1, side B 2, both 3. */
    image_size_a = (parameters->wantedScanSide & 1) ? sizeof(page) : 0;
    image_size_b = (parameters->wantedScanSide & 2) ? sizeof(page) : 0;
    image_resolution = parameters->dwResolution;
    image_depth = parameters->imageColorDepth;
    /* Form standing after scan: 0 holds the sheet, 1 drives it forward (back to the user), 2 backward (retracted). */
    switch (parameters->formStandingAfterScan)
    {
    case 0: paper = PAPER_INSIDE; break;
    case 2: paper = PAPER_NONE; break;
    default: paper = PAPER_AT_INPUT; break;
    }
    if (sizeA) *sizeA = image_size_a;
    if (sizeB) *sizeB = image_size_b;
    return CU_OK;
}

uint32_t Scanner_GetLastImageDataSize(uint32_t device, uint32_t *sizeA, uint32_t *sizeB)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    if (!sizeA || !sizeB) return CU_NULL_POINTER;
    *sizeA = image_size_a;
    *sizeB = image_size_b;
    return CU_OK;
}

static uint32_t fill_image(ImageFromScanner *image, uint32_t size, uint8_t side)
{
    if (!image) return CU_NULL_POINTER;
    if (size == 0)
    {
        image->dwImageBufferSize = 0;
        return CU_OK;
    }
    if (!image->bytImageBuffer || image->dwImageBufferSize < size) return CU_PARAMETER_BUFFER_SIZE;
    memcpy(image->bytImageBuffer, page, size);
    image->dwImageBufferSize = size;
    image->dwImageWidth = 8;
    image->dwImageHeight = 8;
    image->imageDepth = image_depth;
    image->imageFormat = 2;
    image->nScanSide = side;
    image->imageResolution = image_resolution;
    return CU_OK;
}

uint32_t Scanner_GetLastImageData(uint32_t device, ImageFromScanner *imageA, ImageFromScanner *imageB)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    result = fill_image(imageA, image_size_a, 1);
    return result != CU_OK ? result : fill_image(imageB, image_size_b, 2);
}

uint32_t Scanner_MoveForm(uint32_t device, uint8_t movement)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    /* 1 loads the sheet, 2 ejects it forward to the user, 3 retracts it backward. */
    switch (movement)
    {
    case 1: if (paper == PAPER_AT_INPUT) paper = PAPER_INSIDE; break;
    case 2: if (paper == PAPER_INSIDE) paper = PAPER_AT_INPUT; break;
    case 3: paper = PAPER_NONE; break;
    }
    return CU_OK;
}

uint32_t Scanner_SetLedBar(uint32_t device, const LedBarSetting *setting)
{
    uint32_t result = check_device(device);
    if (result != CU_OK) return result;
    if (!setting) return CU_NULL_POINTER;
    led_channel = setting->bResetPreviousState ? setting->dwLedChannel : (led_channel | setting->dwLedChannel);
    led_light = setting->ledLight;
    return CU_OK;
}
