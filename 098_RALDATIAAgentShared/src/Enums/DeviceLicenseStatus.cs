namespace RALDATIA.Agent.Shared.Enums;

public enum DeviceLicenseStatus
{
    /// <summary>
    /// Lists the device license states.
    /// </summary>
    NoLicense,
    Expired,
    ExpireSoon,
    Activated,
    MustUpdate,

    // Names the callers use. The player stops at or below NotAssigned (068), so a missing or
    // expired licence stops playback and a valid one plays; preview needs a valid licence.
    NotConfigured = NoLicense,
    NotFound = NoLicense,
    NotAssigned = Expired,
    AlreadyExpired = Expired,
    ExpiredInSoon = ExpireSoon,
    ExpiresSoon = ExpireSoon,
    PlayerLicenseOnly = ExpireSoon,
    Ok = Activated,
    FullPlayerLicense = Activated,
}
