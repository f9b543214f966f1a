namespace ZGuard;

/// <summary>
/// Security modes
/// </summary>
public enum ZG_SECUR_MODE
{
    /// <summary>
    /// Zero is set explicitly as undefined; the others count up from 1.
    /// </summary>
    ZG_SR_M_UNDEF = 0, // undefined mode state
    ZG_SR_M_SECUR_OFF, // security is off
    ZG_SR_M_SECUR_ON, // secyrity is on
    ZG_SR_M_ALARM_OFF, // alarm is off
    ZG_SR_M_ALARM_ON // alarm is on
}
