using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Licensing information
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_CVT_LIC_INFO
{
    /// <summary>
    /// Pack 1 with the private Reserved field keeps the later fields at their native offsets.
    /// </summary>
    public ushort nStatus;
    ushort Reserved;
    public int nMaxCtrs;
    public int nMaxKeys;
    public ushort nMaxYear;
    public ushort nMaxMon;
    public ushort nMaxDay;
    public ushort nDownCountTime;
}

/// <summary>
/// License state info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_CVT_LIC_SINFO
{
    public int nLicN;
    public int nMaxCtrs;
    public int nMaxKeys;
}

/// <summary>
/// Converter operation speed
/// </summary>
public enum ZG_CVT_SPEED
{
    /// <summary>
    /// Each value equals its baud rate in bits per second.
    /// </summary>
    ZG_SPEED_19200 = 19200,
    ZG_SPEED_57600 = 57600
}
