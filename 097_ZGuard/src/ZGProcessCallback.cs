using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Callback function that reports operation progress
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate bool ZG_PROCESSCALLBACK(
    int nPos,
    int nMax,
    IntPtr pUserData);
