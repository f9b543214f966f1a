using System.Runtime.InteropServices;

using ZPort;

namespace ZGuard;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
public struct ZG_CVT_OPEN_PARAMS
{
    public ZP_PORT_TYPE nPortType; // port type
    [MarshalAs(UnmanagedType.LPTStr)] public string pszName; // port name
    public IntPtr hPort; // port handle (when the port is already open)
    public ZG_CVT_TYPE nCvtType; // converter type (ZG_CVT_UNDEF - detect)
    public ZG_CVT_SPEED nSpeed; // connection speed
    public IntPtr pWait; // wait settings (null - defaults)
}
