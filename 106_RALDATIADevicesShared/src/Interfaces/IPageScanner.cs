using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Models;

namespace RALDATIA.Devices.Shared.Interfaces;

public interface IPageScanner : IDevice
{
	event PageScannerEventDelegate PaperInserted;

	event PageScannerEventDelegate PaperRemoved;

	bool PaperPresent { get; }

	PageScannerLedState Led { get; }

	Task<ScannedPageDto> Scan(PageScanRequest request);

	Task<DeviceOperationResult> Eject();

	Task<DeviceOperationResult> Retract();

	Task<DeviceOperationResult> SetLed(PageScannerLedColor color, PageScannerLedMode mode, PageScannerLedArea area);

	Task<DeviceOperationResult> SetLedAuto();
}
