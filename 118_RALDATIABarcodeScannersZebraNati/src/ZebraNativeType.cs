/*
 * Exports the ZebraNative driver as an IDeviceType through MEF, pairing it with a fixed
 * identifier.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.BarcodeScanners.ZebraNative;

[Export (typeof (IDeviceType))]
public class ZebraNativeType : IDeviceType
{
    public Guid Id => Guid.Parse ("8CDBCBB5-1E11-4756-AF4C-6C33A98ADA14");
    public Type Type => typeof(ZebraNative);
}
