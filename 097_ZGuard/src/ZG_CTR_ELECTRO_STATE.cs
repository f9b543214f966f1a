/*
 * Native power-supply state made of three unsigned 32-bit values, laid out sequentially with
 * 1-byte packing.
 */
using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Power supply state
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_CTR_ELECTRO_STATE
{
    public uint nPowerFlags;
    public uint nPowerConfig;
    public uint nPowerDelay;
}
