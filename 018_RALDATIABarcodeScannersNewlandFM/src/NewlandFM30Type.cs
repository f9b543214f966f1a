/*
 * Exported through MEF as an IDeviceType, pairing a fixed identifier with the NewlandFM30 class
 * for discovery.
 */
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.BarcodeScanners.NewlandFM30
{
    [Export(typeof(IDeviceType))]
    public class NewlandFM30Type : IDeviceType
    {
        public Guid Id => new("F2CD3C08-58B9-4BAF-A0BB-51F0BC524148");

        public Type Type => typeof(NewlandFM30);
    }
}
