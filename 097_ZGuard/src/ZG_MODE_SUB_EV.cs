namespace ZGuard;

// Subtypes of events of type ZG_EV_MODE_STATE
public enum ZG_MODE_SUB_EV
{
    /// <summary>
    /// Values 0 to 6 follow member order; the allow and denied members come in pairs.
    /// </summary>
    ZG_MD_EV_UNDEF, // undefined event
    ZG_MD_EV_RS485_ALLOW, // entering via RS-485 network
    ZG_MD_EV_RS485_DENIED, // no entering via RS-485 network
    ZG_MD_EV_TZ_START, // time zone is starting
    ZG_MD_EV_TZ_FINISH, // time zone is finishing
    ZG_MD_EV_CARD_ALLOW, // entering via card open
    ZG_MD_EV_CARD_DENIED // no entering via card open
}
