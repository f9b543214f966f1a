using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.CardCollector.EvolisCardCollector
{
	/// <summary>
	/// The evolis device type
	/// </summary>
	[Export(typeof(IDeviceType))]
	public class EvolisType : IDeviceType
	{
        /// <summary>
        /// Gets the identifier of the device type.
        /// </summary>
        public Guid Id => new Guid("E09FCBCD-C17A-49D1-9C54-5A73397E8A63");

		/// <summary>
		/// Gets the type of the concrete device.
		/// </summary>
		/// <value>
		/// The type of the concrete device.
		/// </value>
		public Type Type => typeof(EvolisCardCollector);
	}
}
