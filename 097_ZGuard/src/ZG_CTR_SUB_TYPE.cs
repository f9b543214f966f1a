namespace ZGuard;

// controller subtypes
public enum ZG_CTR_SUB_TYPE
{
    /// <summary>
    /// Member order gives the numeric values 0 to 4 used by native structures.
    /// </summary>
    ZG_CS_UNDEF, // subtype is undefined
    ZG_CS_DOOR, // door
    ZG_CS_TURNSTILE, // turnstile
    ZG_CS_GATEWAY, // gateway
    ZG_CS_BARRIER // barrier
}
