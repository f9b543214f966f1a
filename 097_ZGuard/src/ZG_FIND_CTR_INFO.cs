using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Like ZG_CTR_INFO but without the line buffer fields; Pack 1 and field order fix the layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_FIND_CTR_INFO
{
    public ZG_CTR_TYPE nType;
    public byte nTypeCode; // controller type code
    public byte nAddr; // controller address
    public ushort nSn; // serial number
    public ushort nVersion; // firmware version
    public int nMaxKeys; // max quantity of keys in controller's memory
    public int nMaxEvents; // max quantity of events in controller's memory
    public uint nFlags; // additional flags
    public ZG_CTR_SUB_TYPE nSubType; // controller subtype
};
