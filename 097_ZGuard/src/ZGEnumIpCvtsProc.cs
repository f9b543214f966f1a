/*
 * Stdcall callback type receiving IP converter info with its port info and user data.
 */
using System.Runtime.InteropServices;

using ZPort;

namespace ZGuard;

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate bool ZG_ENUMIPCVTSPROC(
    ref ZG_ENUM_IPCVT_INFO pInfo,
    ref ZP_PORT_INFO pPort,
    IntPtr pUserData);
