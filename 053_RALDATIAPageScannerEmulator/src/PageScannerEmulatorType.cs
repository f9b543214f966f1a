/*
 * Exports the emulator through MEF as a device type, pairing a fixed identifier with the emulator
 * class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.PageScanner.Emulator;

[Export(typeof(IDeviceType))]
public class PageScannerEmulatorType : IDeviceType
{
    public Guid Id => new("00000000-7B62-48BB-A09A-6A00FB1C0021");

    public Type Type => typeof(PageScannerEmulator);
}
