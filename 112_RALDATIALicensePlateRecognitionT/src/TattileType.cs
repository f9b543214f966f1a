/*
 * Exported through MEF as a device type, pairing a fixed identifier with the Tattile device class.
 */
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.LicensePlateRecognition.Tattile;

[Export(typeof(IDeviceType))]
public class TattileType : IDeviceType
{
    public Guid Id => new ("1417B586-CF5A-413E-84ED-BC6D56C57813");
    public Type Type => typeof(Tattile);
}
