/*
 * Exports the emulator through MEF as a device type, pairing a fixed GUID with the LockEmulator
 * class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Locks.Emulator
{
    [Export(typeof(IDeviceType))]
    public class LockEmulatorType : IDeviceType
    {
        public Guid Id
            => Guid.Parse("00000000-7B62-48BB-A09A-6A00FB1C0001");
        public Type Type
            => typeof(LockEmulator);
    }

}
