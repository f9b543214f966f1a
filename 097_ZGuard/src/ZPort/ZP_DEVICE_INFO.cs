using System.Runtime.InteropServices;

namespace ZPort;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZP_DEVICE_INFO
{
    public uint cbSize; // structure size
    public uint nTypeId; // device type
    public uint nModel; // model
    public uint nSn; // serial number
    public uint nVersion; // firmware version
}
