/*
 * Exports an IDeviceType through MEF so the host can find the Zvt device class under a fixed GUID.
 */
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.PaymentTerminal.ZVT;

namespace RALDATIA.PaymentTerminal.ZVT
{
    [Export(typeof(IDeviceType))]
    public class ZvtType : IDeviceType
    {
        public System.Guid Id { get; } = System.Guid.Parse("3C1BC51E-A956-4395-91D9-8D3394D48941");
        public System.Type Type { get; } = typeof(Zvt);
    }
}
