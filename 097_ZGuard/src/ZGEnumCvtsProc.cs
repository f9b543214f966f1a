/*
 * Stdcall callback type receiving enumerated converter info with its port info and user data.
 */
using System.Runtime.InteropServices;

using ZPort;

namespace ZGuard;

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate bool ZG_ENUMCVTSPROC(
    ref ZG_ENUM_CVT_INFO pInfo,
    ref ZP_PORT_INFO pPort,
    IntPtr pUserData);
