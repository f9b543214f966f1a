/*
 * Exports MicroSip to MEF as a device type under a fixed Guid, with MicroSip as its implementation
 * type.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Phones.MicroSip
{
	[Export(typeof(IDeviceType))]
	public class MicroSipType : IDeviceType
	{
		public Guid Id { get { return new Guid("25ED9C1D-3449-48E7-8235-ADD32DD81F5A"); } }

		public Type Type { get { return typeof(MicroSip); } }
	}
}
