/*
 * Exports an IDeviceType through MEF that maps a fixed Guid to Vuquest3310.
 */
using RALDATIA.Devices.Shared.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RALDATIA.BarcodeScanners.Vuquest3310;

[Export(typeof(IDeviceType))]
public class Vuquest3310Type : IDeviceType
{
    /// <summary>
    /// Built on every get, but the value never changes.
    /// </summary>
    public Guid Id => new("C674889A-FDA5-4C82-8389-78068D9466E8");
    public Type Type => typeof(Vuquest3310);
}
