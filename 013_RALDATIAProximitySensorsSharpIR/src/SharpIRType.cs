/*
 * Exports the device type for MEF discovery, pairing a fixed Guid with the SharpIR class.
 */
using System;
using System.ComponentModel.Composition;

using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.ProximitySensors.SharpIR;

[Export(typeof(IDeviceType))]
public class SharpIRType : IDeviceType
{
    public Guid Id => new ("F658A346-E4F1-42EF-BC92-E12E9C80F013");
    public Type Type => typeof (SharpIR);
}
