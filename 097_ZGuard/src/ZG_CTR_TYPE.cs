namespace ZGuard;

/// <summary>
/// ZGuardReader opens controllers with ZG_CTR_UNDEF, value 0. Values follow member order.
/// </summary>
public enum ZG_CTR_TYPE
{
    ZG_CTR_UNDEF, // contoller type is undefined
    ZG_CTR_GATE2K, // contoller GATE2K
    ZG_CTR_MATRIX2NET, // controller Matrix
    ZG_CTR_MATRIX3NET, // controller Matrix-3NET
    ZG_CTR_Z5RNET, // controller Z5RNET
    ZG_CTR_Z5RNET8K, // controller Z5RNET8K
    ZG_CTR_GUARDNET, // controller GUARDNET
    ZG_CTR_Z9, // controller Z9
    ZG_CTR_EUROLOCK, // controller Eurolock
    ZG_CTR_Z5RWEB, // controller Z5RWEB
    ZG_CTR_MATRIX2WIFI // controller Matrix2wifi
}
