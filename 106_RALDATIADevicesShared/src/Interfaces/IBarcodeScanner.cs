namespace RALDATIA.Devices.Shared.Interfaces;

public interface IBarcodeScanner : IDevice
{
	string LastBarcode { get; }

	bool IsEnabled { get; }

	event ScanCompleteDelegate ScanComplete;

	Task<DeviceOperationResult> Enable();

	Task<DeviceOperationResult> Disable();

	Task<DeviceOperationResult<string>> ReadBarcode();
}
