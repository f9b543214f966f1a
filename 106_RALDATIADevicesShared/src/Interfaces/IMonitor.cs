namespace RALDATIA.Devices.Shared.Interfaces;

public interface IMonitor : IDevice
{
	bool IsPowerOn { get; }

	bool IsSleepingState { get; }

	DeviceOperationResult SetBrightness(int value);

	DeviceOperationResult<int> GetBrightness();

	DeviceOperationResult PowerOn();

	DeviceOperationResult PowerOff();
}
