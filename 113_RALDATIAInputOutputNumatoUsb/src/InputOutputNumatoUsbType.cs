/*
 * Exports this device type through MEF as an IDeviceType, pairing a fixed Guid with the
 * InputOutputNumatoUsb class.
 */
using System;
using RALDATIA.Devices.Shared.Interfaces;
using System.ComponentModel.Composition;

namespace RALDATIA.InputOutput.Numato.Usb
{
    [Export(typeof(IDeviceType))]
    public class InputOutputNumatoUsbType : IDeviceType
    {
        public Guid Id => new Guid("8E1C8548-1CA2-4628-9D94-902CE4318CD4");

        public Type Type => typeof (InputOutputNumatoUsb);
    }
}
