using System.Runtime.InteropServices;

using ZPort;

namespace ZGuard;

/// <summary>
/// ZGuard converter information
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_ENUM_CVT_INFO
{
    /// <summary>
    /// Embedded by value, so this struct's layout depends on the size of ZP_DEVICE_INFO.
    /// </summary>
    public ZP_DEVICE_INFO rBase; // device information for all devices
    public ZG_CVT_TYPE nType; // converter type
    public ZG_GUARD_MODE nMode; // work mode (Normal/Advanced/Test)
};
