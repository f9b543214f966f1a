using System.Runtime.InteropServices;

using ZPort;

namespace ZGuard;

/// <summary>
/// Converter information, filled by ZG_Cvt_Open (a class, so it goes to native code by reference).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ZG_CVT_INFO
{
    public ZP_DEVICE_INFO rBase; // device information for all devices
    public ZG_CVT_TYPE nType; // converter type
    public ZG_CVT_SPEED nSpeed; // connection speed
    public ZG_GUARD_MODE nMode; // work mode (Normal/Advanced/Test)
}
