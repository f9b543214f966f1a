namespace RALDATIA.Devices.Shared.Interfaces;

public interface IRfidReader : IDevice
{
	string LastCode { get; }

	DateTime LastCodeReadDateTime { get; }

	bool IsEnabled { get; }

	event ReadCompleteDelegate ReadComplete;

	Task<DeviceOperationResult> Enable();

	Task<DeviceOperationResult> Disable();

	Task<DeviceOperationResult<string>> Read(int timeoutMSec = -1, CancellationToken cancellationToken = default);

	void CancelReading();
}
