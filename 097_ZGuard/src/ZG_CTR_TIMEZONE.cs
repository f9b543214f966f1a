using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// A time zone (schedule) of the controller.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_CTR_TIMEZONE
{
    public byte nDayOfWeeks; // days of week mask
    public byte nBegHour; // begin hour
    public byte nBegMinute; // begin minute
    public byte nEndHour; // end hour
    public byte nEndMinute; // end minute
}
