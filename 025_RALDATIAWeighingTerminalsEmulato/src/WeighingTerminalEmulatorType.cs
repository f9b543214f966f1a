/*
 * Exports the emulator through MEF as an IDeviceType, pairing a fixed identifier with the
 * WeighingTerminalEmulator class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.WeighingTerminals.Emulator;

[Export(typeof(IDeviceType))]
public class WeighingTerminalEmulatorType : IDeviceType
{
	public Guid Id { get; } = new Guid("00000000-7B62-48BB-A09A-6A00FB1C0019");

	public Type Type { get; } = typeof(WeighingTerminalEmulator);
}
