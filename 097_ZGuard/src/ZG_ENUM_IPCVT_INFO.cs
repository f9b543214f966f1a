using System.Runtime.InteropServices;

using ZPort;

namespace ZGuard;

// ZG_ENUM_IPCVT_INFO structure
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_ENUM_IPCVT_INFO
{
    /// <summary>
    /// Same leading layout as ZG_ENUM_CVT_INFO, followed by a 32-bit flags field.
    /// </summary>
    public ZP_DEVICE_INFO rBase; // device information for all devices
    public ZG_CVT_TYPE nType; // converter type
    public ZG_GUARD_MODE nMode; // work mode (normal/extended/test)
    public uint nFlags

        ; // flags
}
