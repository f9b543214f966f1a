/*
 * Registers NPI as a device type for MEF discovery under a fixed identifier.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Printers.NPI;

[Export(typeof(IDeviceType))]
public class NPIType : IDeviceType
{
    public Guid Id { get; } = new("48800423-1313-4A4F-B061-0236E6A3A441");
    public Type Type { get; } = typeof(NPI);
}
