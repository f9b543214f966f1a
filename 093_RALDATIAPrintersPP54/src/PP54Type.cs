/*
 * Exported through MEF as an IDeviceType, pairing a fixed identifier with the PP54 printer class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Printers.PP54
{
    [Export(typeof(IDeviceType))]
    public class PP54Type : IDeviceType
    {
        public Guid Id => new Guid("086D84D7-7A8A-4806-84B9-7010F5B79E05");
        public Type Type => typeof(PP54);
    }
}
