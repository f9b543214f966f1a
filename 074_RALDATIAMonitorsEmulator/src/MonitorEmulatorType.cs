/*
 * Exports MonitorEmulator through MEF as an IDeviceType, pairing a fixed Guid id with the emulator
 * class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Monitors.Emulator
{
    [Export(typeof(IDeviceType))]
    public class MonitorEmulatorType : IDeviceType
    {
        public Guid Id => new("00000000-7B62-48BB-A09A-6A00FB1C0005");
        public Type Type => typeof(MonitorEmulator);
    }
}
