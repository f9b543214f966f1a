/*
 * Exports through MEF a device type that maps a fixed Guid to the VKP80III printer class.
 */
using System.ComponentModel.Composition;

using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Printers.VKP80III;

[Export(typeof(IDeviceType))]
public class VKP80IIIType : IDeviceType
{
    public Guid Id => new Guid("32F129E4-506C-428E-A876-901A398E7F0D");
    public Type Type => typeof(VKP80III);
}
