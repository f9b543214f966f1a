/*
 * Exports an IDeviceType through MEF that pairs a fixed identifier with the LedEmulator class.
 */
using RALDATIA.Devices.Shared.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RALDATIA.Led.Emulator
{
	[Export(typeof (IDeviceType))]
	public class LedEmulatorType : IDeviceType
	{
		#region Implementation of IDeviceType

		/// <summary>
		/// Parsed anew on each access, but the value is constant.
		/// </summary>
		public Guid Id { get { return new Guid("00000000-7B62-48BB-A09A-6A00FB1C0003"); } }

		public Type Type { get { return typeof(LedEmulator); } }

		#endregion
	}
}
