/*
 * Exports EAA06 as a device type under a fixed identifier for MEF discovery.
 */
#nullable disable
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Locks.EAA06;

[Export(typeof(IDeviceType))]
public class EAA06Type: IDeviceType {
    public Guid Id => new("4E455B8A-7B62-48BB-A09A-6A00FB1C0001");

    public Type Type => typeof(EAA06);
}
