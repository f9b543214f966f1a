/*
 * Exports the device type through MEF under a fixed Guid, linking that identifier to the Onn
 * class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Led.Onn {
    [Export(typeof(IDeviceType))]
    public class OnnType : IDeviceType {
        public Guid Id => new Guid("6DA7BE29-2C31-48C1-9EC7-BB2C1D4C4B7B");
        public Type Type => typeof(Onn);
    }
}
