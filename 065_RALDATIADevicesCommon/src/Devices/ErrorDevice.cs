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
    private readonly string _message;

    public ErrorDevice(string modelName, string manufacturerName, string message)
    {
        ModelName = modelName;
        ManufacturerName = manufacturerName;
        _message = message;
        SetState(DeviceState.Degraded, message);
    }

    public override DeviceFunctionalClass FunctionalClass { get; } = DeviceFunctionalClass.Unknown;

    public override string ModelName { get; }

    public override string ManufacturerName { get; }

    /// <summary>
    /// Checks always fail, so a Check call never moves this device to Operational.
    /// </summary>
    protected override Task<DeviceOperationResult> CheckInt() => Task.FromResult(new DeviceOperationResult(false));

    /// <summary>
    /// Initialization always fails with the creation error, so the reset loop that a failed check
    /// starts never moves this device to Operational either.
    /// </summary>
    protected override Task<DeviceOperationResult> InitializeImplementation() => Task.FromResult(new DeviceOperationResult(false, _message));
}
