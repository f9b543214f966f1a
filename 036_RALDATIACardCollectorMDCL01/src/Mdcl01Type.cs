/*
 * Exports Mdcl01 to MEF as an IDeviceType, pairing the driver class with a fixed Guid.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.CardCollector.MDCL01
{
    [Export(typeof(IDeviceType))]
    public class Mdcl01Type : IDeviceType
    {
        /// <summary>
        /// A new Guid is built on each read, but it always has the same value.
        /// </summary>
        public Guid Id => new("6DA7BE29-2C31-48C1-9EC7-BB2C1D4C4B7A");

        public Type Type => typeof(Mdcl01);
    }
}
