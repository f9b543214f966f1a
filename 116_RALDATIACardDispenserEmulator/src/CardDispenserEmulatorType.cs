/*
 * Registers the emulator as a device type through an MEF export, pairing a fixed identifier with
 * the CardDispenserEmulator class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.CardDispenser.Emulator;

[Export(typeof(IDeviceType))]
public class CardDispenserEmulatorType : IDeviceType
{
    public Guid Id => new("00000000-7B62-48BB-A09A-6A00FB1C0012");

    public Type Type => typeof(CardDispenserEmulator);
}
