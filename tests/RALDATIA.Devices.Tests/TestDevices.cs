using System.ComponentModel.Composition;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Devices.Tests;

/// <summary>
/// A device whose initialization and checks fail as often as the test says, to drive
/// DeviceManager's check and reset loops.
/// </summary>
public class FlakyDevice : DeviceBase
{
    public static int InitializeFailures;
    public static int CheckFailures;

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.InputOutput;
    public override string ModelName => "Flaky";
    public override string ManufacturerName => "Tests";

    protected override Task<DeviceOperationResult> InitializeImplementation() =>
        Task.FromResult(new DeviceOperationResult(Interlocked.Decrement(ref InitializeFailures) < 0, "init failed"));

    protected override Task<DeviceOperationResult> CheckInt() =>
        Task.FromResult(new DeviceOperationResult(Interlocked.Decrement(ref CheckFailures) < 0, "check failed"));
}

[Export(typeof(IDeviceType))]
public class FlakyDeviceType : IDeviceType
{
    public Guid Id => Guid.Parse("00000000-0000-0000-0000-0000000000F1");
    public Type Type => typeof(FlakyDevice);
}
