using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// A key in the controller's memory.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_CTR_KEY
{
    public bool fErased; // key is erased
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] rNum; // key number
    public ZG_CTR_KEY_TYPE nType; // key type
    public uint nAccess; // access (schedule mask)
    public uint nFlags; // flags
}
