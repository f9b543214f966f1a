namespace RALDATIA.Agent.Shared.Enums;

public enum DeviceStatus
{
    /// <summary>
    /// Lists the coarse device states.
    /// </summary>
    Ok,
    Error,
    Operational = Ok
}
