/*
 * Registers MaxBotix as a device type through a MEF export under a fixed GUID, so it can be
 * discovered and created by that identifier.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.ProximitySensors.MaxBotix;

[Export(typeof(IDeviceType))]
public class MaxBotixType : IDeviceType
{
    public Guid Id => new("E108E84D-1B6F-4859-BE24-98F1F40F8009");
    public Type Type => typeof(MaxBotix);
}
