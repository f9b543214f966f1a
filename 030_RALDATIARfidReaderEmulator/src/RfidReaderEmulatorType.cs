/*
 * Registers the emulator as a MEF-exported device type, pairing a fixed identifier with the
 * RfidReaderEmulator class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.RfidReader.Emulator;

[Export(typeof(IDeviceType))]
public class RfidReaderEmulatorType : IDeviceType
{
    public Guid Id => new ("00000000-7B62-48BB-A09A-6A00FB1C0014");
    public Type Type => typeof(RfidReaderEmulator);
}
