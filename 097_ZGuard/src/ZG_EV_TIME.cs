/*
 * Event timestamp for marshalling: bytes for month, day, hour, minute and second followed by three
 * reserved bytes, eight bytes in all.
 */
using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Event time
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_EV_TIME
{
    public byte nMonth;
    public byte nDay;
    public byte nHour;
    public byte nMinute;
    public byte nSecond;
    [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 3)]
    byte[] Reserved;
}
