/*
 * Exports the emulator as a device type, pairing a fixed identifier with the CardCollectorEmulator
 * class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.CardCollector.Emulator;

[Export(typeof(IDeviceType))]
public class CardCollectorEmulatorType : IDeviceType
{
    public Guid Id => new("00000000-7B62-48BB-A09A-6A00FB1C0016");
    public Type Type => typeof(CardCollectorEmulator);
}
