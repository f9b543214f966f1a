using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Callback function that handle events
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate bool ZG_ENUMCTREVENTSPROC(
    int nIdx,
    ref ZG_CTR_EVENT pEvent,
    int nPos,
    int nMax,
    IntPtr pUserData);
