/* Stand-in for Custom's native CeSMLm.dll (VKP80III status over USB), used by 024: one simulated
   printer. A test sets its status word with CeSMLm_StandIn_SetStatus (bits as 024 reads them:
   low byte paper, bits 16..23 recoverable errors, 0x400000 cover open). */
#include <stdint.h>

static volatile uint32_t standin_status = 0;
static volatile int standin_attached = 1;

uint32_t CePrnInitCeUsbSI(uint32_t *sysErr)
{
    *sysErr = 0;
    return standin_attached ? 1 : 0;
}

uint32_t CePrnGetStsUsb(int dev, uint32_t *status, uint32_t *error)
{
    if (!standin_attached || dev != 0) {
        *error = 1;
        return 1;
    }
    *status = standin_status;
    *error = 0;
    return 0;
}

void CeSMLm_StandIn_SetStatus(uint32_t status) { standin_status = status; }

void CeSMLm_StandIn_SetAttached(int attached) { standin_attached = attached; }
