/*
 * Lists device states, from not activated through online variants to expired.
 */
namespace RALDATIA.Agent.Shared.Enums;

public enum GalraNoDeviceStatus
{
    NotActivated,
    Offline,
    Online,
    OnlineWithErrors,
    OnlineWithWarnings,
    SleepMode,
    TurnedOff,
    Expired
}
