namespace RALDATIA.Agent.Shared.Enums;

public enum DeviceLicenseStatus
{
    /// <summary>
    /// Lists the device license states.
    /// </summary>
    NoLicense,
    Expired,
    ExpireSoon,
    Activated
}
