/*
 * Exports the PCSC reader class through MEF as a device type under a fixed Guid.
 */
using RALDATIA.Devices.Shared.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RALDATIA.RfidReaders.PCSC
{
	[Export(typeof(IDeviceType))]
	public class PCSCType : IDeviceType
	{
		public Guid Id => new("F8B10947-3C4C-4F30-8E70-56D86F5BF2FF");
		public Type Type => typeof(PCSC);
	}
}
