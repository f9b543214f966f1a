namespace ZGuard;

// Subtypes of events of type ZG_EV_SECUR_STATE
public enum ZG_SECUR_SUB_EV
{
    /// <summary>
    /// Values follow member order from 0 to 8. The last four members carry the ZG_FR_ prefix but
    /// still belong to this enum.
    /// </summary>
    ZG_SR_EV_UNDEF, // undefined event
    ZG_SR_EV_OFF_NET, // security alarm was set off by network command
    ZG_SR_EV_ON_NET, // security alarm was set on by network command
    ZG_SR_EV_OFF_INPUT_A, // security alarm was set on by SENSA input
    ZG_SR_EV_ON_INPUT_A, // security alarm was set off by SENSA input
    ZG_FR_EV_OFF_TAMPERE, // sec. alarm was set off by tampere opening (ALARM parameter)
    ZG_FR_EV_ON_TAMPERE, // sec. alarm was set on by tampere opening (ALARM parameter)
    ZG_FR_EV_OFF_DOOR, // sec. alarm was set off by door opening (ALARM parameter [DOOR bit])
    ZG_FR_EV_ON_DOOR // sec. alarm was set on by door opening (ALARM parameter [DOOR bit])
}
