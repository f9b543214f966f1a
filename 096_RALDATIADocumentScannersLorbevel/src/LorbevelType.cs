/*
 * Exports a MEF device type that pairs a fixed identifier with the Lorbevel class.
 */
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.DocumentScanners.Lorbevel;

[Export(typeof(IDeviceType))]
public class LorbevelType : IDeviceType
{
    public Guid Id => new("BF52DC47-6B4E-4EA4-8F66-A44C00327320");
    public Type Type => typeof(Lorbevel);
}
