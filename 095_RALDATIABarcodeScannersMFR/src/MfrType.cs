/*
 * Exported through MEF as an IDeviceType, pairing a fixed identifier with the Mfr device class.
 */
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.BarcodeScanners.MFR;

[Export(typeof(IDeviceType))]
public class MfrType : IDeviceType
{
    public Guid Id { get => new("D2B54B1A-D7C9-4DA3-AACE-22395488689B"); }
    public Type Type { get => typeof(Mfr); }
}
