/*
 * Stdcall callback type receiving a controller key with its index, position, maximum and user
 * data.
 */
using System.Runtime.InteropServices;

namespace ZGuard;

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate bool ZG_ENUMCTRKEYSPROC(
    int nIdx,
    ref ZG_CTR_KEY pKey,
    int nPos,
    int nMax,
    IntPtr pUserData);
