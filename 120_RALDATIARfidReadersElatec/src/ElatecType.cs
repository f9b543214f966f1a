/*
 * Registers the Elatec reader class with MEF as an IDeviceType export under a fixed identifier.
 */
using RALDATIA.Devices.Shared.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RALDATIA.RfidReaders.Elatec;

[Export(typeof(IDeviceType))]
public class ElatecType : IDeviceType
{
    public Guid Id => new Guid("06213F76-3464-4706-B89F-6875147BFE7B");

    public Type Type => typeof(Elatec);
}
