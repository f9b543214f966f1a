using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Structure of changing controllers parameters
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_N_CTR_CHANGE_INFO
{
    public uint nChangeMask;
    /// <summary>
    /// Embedded by value, then the old version, the old address and one padding byte.
    /// </summary>
    public ZG_FIND_CTR_INFO rCtrInfo;
    public ushort nOldVersion;
    public byte nOldAddr;
    byte Reserved;
};
