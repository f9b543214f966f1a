using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Structure of new events notification
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_N_NEW_EVENT_INFO
{
    public int nNewCount; // count of new events
    public int nWriteIdx; // write index
    public int nReadIdx; // read index
    /// <summary>
    /// SizeConst 16 matches the 16-byte key number buffer the reader decodes into.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] rLastNum; // last key number
};
