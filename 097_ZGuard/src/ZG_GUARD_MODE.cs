namespace ZGuard;

/// <summary>
/// Zero is undefined; the other values follow declared order.
/// </summary>
public enum ZG_GUARD_MODE
{
    ZG_GUARD_UNDEF, // mode is undefined
    ZG_GUARD_NORMAL, // normal mode
    ZG_GUARD_ADVANCED, // advanced mode
    ZG_GUARD_TEST, // diagnostic mode
    ZG_GUARD_ACCEPT, // experimental mode
};
