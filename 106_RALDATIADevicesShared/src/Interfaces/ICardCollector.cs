namespace RALDATIA.Devices.Shared.Interfaces;

public interface ICardCollector : IDevice
{
	event CardInsertedDelegate CardInserted;

	bool CardPresent { get; }

	bool IsEnabled { get; }

	CardCollectorStatus LastStatus { get; }

	Task<DeviceOperationResult> TakeCardOut();

	Task<DeviceOperationResult> TakeCardIn();

	Task<DeviceOperationResult> Enable();

	Task<DeviceOperationResult> Disable();
}
