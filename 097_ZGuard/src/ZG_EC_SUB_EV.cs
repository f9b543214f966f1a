namespace ZGuard;

// Subtypes of events of type ZG_EC_EVENTS
public enum ZG_EC_SUB_EV
{
    /// <summary>
    /// Values follow member order from 0. The reserved members hold places 2 and 8 and must not be
    /// removed.
    /// </summary>
    ZG_EC_EV_UNDEF, // not defined
    ZG_EC_EV_CARD_DELAY, // card delay timeout expired
    ZG_EC_EV_RESERVED1, // reserved
    ZG_EC_EV_ON_NET, // power on by network command
    ZG_EC_EV_OFF_NET, // power off by network command
    ZG_EC_EV_ON_SCHED, // power on by schedule
    ZG_EC_EV_OFF_SHED, // power off by schedule
    ZG_EC_EV_CARD, // power off by card
    ZG_EC_EV_RESERVED2, // reserved
    ZG_EC_EV_OFF_TIMEOUT, // power off by timeout
    ZG_EC_EV_OFF_EXIT // power off by output
}
