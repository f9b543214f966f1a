using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Monitors.Generic
{
    [Export(typeof(IDeviceType))]
    public class GenericMonitorType : IDeviceType
    {
        public Guid Id => new("9E3C1A52-6F0B-4D8E-B7A4-2C5D8F1E0A61");
        public Type Type => typeof(GenericMonitor);
    }
}
