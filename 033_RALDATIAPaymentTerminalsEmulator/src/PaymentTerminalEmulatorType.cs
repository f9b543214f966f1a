/*
 * Exports the emulator as an IDeviceType through MEF, pairing a fixed GUID with the
 * PaymentTerminalEmulator class.
 */
using RALDATIA.Devices.Shared.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RALDATIA.PaymentTerminals.Emulator
{
	[Export(typeof(IDeviceType))]
	public class PaymentTerminalEmulatorType : IDeviceType
	{
		public Guid Id => new Guid("00000000-7B62-48BB-A09A-6A00FB1C0002");
		public Type Type => typeof(PaymentTerminalEmulator);
	}
}
