using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
/// Placeholder device standing in for one that could not be created; it starts Degraded with the
/// given message.
/// </summary>
public class ErrorDevice : DeviceBase
{
    public ErrorDevice(string modelName, string manufacturerName, string message)
    {
        ModelName = modelName;
        ManufacturerName = manufacturerName;
        SetState(DeviceState.Degraded, message);
    }

    public override DeviceFunctionalClass FunctionalClass { get; } = DeviceFunctionalClass.Unknown;

    public override string ModelName { get; }

    public override string ManufacturerName { get; }

    /// <summary>
    /// Checks always succeed, so a Check call moves this device to Operational.
    /// </summary>
    protected override Task<DeviceOperationResult> CheckInt() => Task.FromResult(new DeviceOperationResult(true));
}
