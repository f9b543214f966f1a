/*
 * Exports the page scanner device type for MEF discovery under a fixed id, mapping it to
 * CustomPageScanner.
 */
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.PageScanners.Custom.Generic;

[Export(typeof(IDeviceType))]
public class CustomPageScannerType : IDeviceType
{
    public Guid Id => new("5C25F296-0EDB-484E-A1C8-B1D3BED1A2FD");
    public Type Type => typeof(CustomPageScanner);
}
