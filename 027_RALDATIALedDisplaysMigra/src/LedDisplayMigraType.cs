/*
 * Registers the Migra display through MEF as an IDeviceType, pairing a fixed GUID with the
 * LedDisplayMigra implementation.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.LedDisplays.Migra;

namespace RALDATIA.LedDisplays.Migra;

[Export(typeof(IDeviceType))]
public class LedDisplayMigraType : IDeviceType
{
    public Guid Id => new Guid("EEF171E9-BE91-43A6-8A0F-F8B56EE47F85");

    public Type Type => typeof(LedDisplayMigra);
}
