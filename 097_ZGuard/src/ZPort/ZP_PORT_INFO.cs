using System.Runtime.InteropServices;

namespace ZPort;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
public struct ZP_PORT_INFO
{
    public ZP_PORT_TYPE nType; // port type
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szName; // port name
    public uint nFlags; // port flags
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szFriendly; // friendly name
    public uint nDevTypes; // device types on the port
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szOwner; // port owner
}
