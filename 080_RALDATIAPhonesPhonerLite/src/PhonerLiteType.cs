using System.ComponentModel.Composition;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Phones.PhonerLite;

/// <summary>
/// A device.
/// </summary>
[Export(typeof(IDeviceType))]
public class PhonerLiteType : IDeviceType
{
    /// <summary>
    /// Gets the ID of the driver or type.
    /// </summary>
    public Guid Id => new ("104811C8-A8F1-431B-83AB-01D26D3FA840"); 

    /// <summary>
    /// Gets the type of the device 
    /// </summary>
    public Type Type => typeof(PhonerLite);
}
