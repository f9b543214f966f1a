/*
 * Abstract contract for monitors. It fixes the functional class to Monitor and leaves brightness,
 * power switching and the power and sleep queries to subclasses; a brightness read returns a
 * result wrapping an int.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Devices.Common.Devices;

public abstract class Monitor<T> : DeviceBase<T>, IMonitor where T : new()
{
    public override DeviceFunctionalClass FunctionalClass { get; } = DeviceFunctionalClass.Monitor;

    public abstract DeviceOperationResult SetBrightness(int value);

    public abstract DeviceOperationResult<int> GetBrightness();

    public abstract DeviceOperationResult PowerOn();

    public abstract DeviceOperationResult PowerOff();

    public abstract bool IsPowerOn { get; }

    public abstract bool IsSleepingState { get; }
}
