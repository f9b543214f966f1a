using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.DocumentScanners.Calrefen.PageScan;

/// <summary>
/// Подключаемые сканеры документов Calrefen модель compact scanner
/// </summary>
[Export(typeof(IDeviceType))]
public class PageScanType : IDeviceType
{
    /// <summary>
    /// This fixed value identifies this device type to MEF importers of IDeviceType, so it must not
    /// change.
    /// </summary>
    public Guid Id => new Guid("A590E5C6-DCFF-44B7-A95C-AC3169979532");
    /// <summary>
    /// This is the device class created for this type.
    /// </summary>
    public Type Type => typeof(PageScan);
}
