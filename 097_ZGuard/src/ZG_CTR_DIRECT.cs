namespace ZGuard;

// passage directions
public enum ZG_CTR_DIRECT
{
    /// <summary>
    /// Values 0 to 2 follow member order; undefined is 0.
    /// </summary>
    ZG_DIRECT_UNDEF, // direction is undefined
    ZG_DIRECT_IN, // entrance
    ZG_DIRECT_OUT // exit
}
