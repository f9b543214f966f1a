/*
 * Exports the emulator through MEF as a device type, mapping a fixed identifier to
 * BarcodeScannerEmulator.
 */
using System;

using System.ComponentModel.Composition;

using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.BarcodeScanner.Emulator;

[Export(typeof(IDeviceType))]
public class BarcodeScannerEmulatorType : IDeviceType
{
    public Guid Id => new("00000000-7B62-48BB-A09A-6A00FB1C0013");

    public Type Type => typeof(BarcodeScannerEmulator);
}
