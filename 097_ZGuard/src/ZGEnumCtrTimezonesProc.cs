/*
 * Stdcall callback type receiving a controller time zone by index, plus user data.
 */
using System.Runtime.InteropServices;

namespace ZGuard;

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate bool ZG_ENUMCTRTIMEZONESPROC(
    int nIdx,
    ref ZG_CTR_TIMEZONE pTz,
    IntPtr pUserData);
