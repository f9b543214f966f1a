using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
///  ZG_CTR_INFO structure
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
public struct ZG_CTR_INFO
{
    /// <summary>
    /// Field order, Pack 1 and the unnamed Reserved field set the native layout.
    /// </summary>
    public ZG_CTR_TYPE nType; // controller type
    public byte nTypeCode; // controller type code
    public byte nAddr; // controller address
    public ushort nSn; // controller serial number
    public ushort nVersion; // firmware version
    public int nInfoLineCount; // properties list line's number
    public int nMaxKeys; // max quantity of keys in controller's memory
    /// <summary>
    /// The reader wraps event indexes modulo this value, so zero would make the wrap throw.
    /// </summary>
    public int nMaxEvents; // max quantity of events in controller's memory
    public uint nFlags; // flags, to let's know controller's working mode and card length
    ushort Reserved;
    /// <summary>
    /// Marshalled as a wide string pointer because the struct uses CharSet.Unicode.
    /// </summary>
    [MarshalAs(UnmanagedType.LPTStr)] public string pszLinesBuf;
    public int nLinesBufMax;
    public ZG_CTR_SUB_TYPE nSubType; // subtype of controller
    public int nOptReadItems; // mask of options that be read (when "nOptMask" is set to "ZG_OM_USE_FLAGS" in the last parameter for the "ZG_Ctr_XXX" functions)
    public int nOptWriteItems; // mask of options that be written (when "nOptMask" is set to "ZG_OM_USE_FLAGS" in the last parameter for the "ZG_Ctr_XXX" functions)
}
