namespace RALDATIA.Agent.Shared.Enums;

public enum DeviceStatus
{
    /// <summary>
    /// Lists the coarse device states.
    /// </summary>
    Ok,
    Error,
    /// <summary>
    /// Working but needing service (a card dispenser that is not idle after its soft check).
    /// </summary>
    UnderMaintenance,
    Operational = Ok,
    Online = Ok
}
