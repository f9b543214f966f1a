/*
 * Exports this device type through MEF, pairing a fixed identifier with the EvolisCardDispenser
 * class.
 */
using RALDATIA.Devices.Shared.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RALDATIA.CardDispenser.EvolisCardDispenser
{
    [Export(typeof(IDeviceType))]
    public class EvolisType : IDeviceType
    {
        /// <summary>
        /// Parsed anew on each read, but always the same value.
        /// </summary>
        public Guid Id => new Guid("E3B80C42-A44E-4CB1-B1A4-360D6C448A2A");

        public Type Type => typeof(EvolisCardDispenser);
    }
}
