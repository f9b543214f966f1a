/*
 * Stdcall callback type receiving found-controller info with a position, a maximum and user data.
 */
using System.Runtime.InteropServices;

namespace ZGuard;

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate bool ZG_ENUMCTRSPROC(
    ref ZG_FIND_CTR_INFO pInfo,
    int nPos,
    int nMax,
    IntPtr pUserData);
