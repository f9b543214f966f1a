/*
 * Converter type codes numbered from 0 in declaration order, with ZG_CVT_UNDEF as 0.
 */
namespace ZGuard;

// converter types
public enum ZG_CVT_TYPE
{
    ZG_CVT_UNDEF,
    ZG_CVT_Z397,
    ZG_CVT_Z397_GUARD,
    ZG_CVT_Z397_IP,
    ZG_CVT_Z397_WEB,
    ZG_CVT_Z5R_WEB,
    ZG_CVT_MATRIX2WIFI
}
