namespace ZGuard;

// Subtypes of events of type ZG_EV_FIRE_STATE
public enum ZG_FIRE_SUB_EV
{
    /// <summary>
    /// Values follow member order from 0. Off and on members alternate from 1 to 6.
    /// </summary>
    ZG_FR_EV_UNDEF, // undefined event
    ZG_FR_EV_OFF_NET, // fire alarm was set off by network command
    ZG_FR_EV_ON_NET, // fire alarm was set on by network command
    ZG_FR_EV_OFF_INPUT_F, // fire alarm was set off by SENSF input
    ZG_FR_EV_ON_INPUT_F, // fire alarm was set on by SENSF input
    ZG_FR_EV_OFF_TEMP, // fire alarm was set off: temperature is normal
    ZG_FR_EV_ON_TEMP // fire alarm was set on: temperature higher than thereshold temperature
}
