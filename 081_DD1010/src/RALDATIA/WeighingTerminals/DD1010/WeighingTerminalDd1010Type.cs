/*
 * Registers the DD1010 device type through an MEF export, pairing a fixed identifier with the
 * terminal class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.WeighingTerminals.DD1010
{
    [Export(typeof(IDeviceType))]
    public class WeighingTerminalDd1010Type: IDeviceType
    {
        public Guid Id => new Guid("4857c77d-d143-4549-9acc-1cb81a773a1a");
        public Type Type => typeof(WeighingTerminalDd1010);
    }
}
