namespace RALDATIA.Devices.Shared.Interfaces;

public interface IPrinter : IDevice
{
	PaperStatus LastPaperStatus { get; }

	Task<PaperStatus> GetPaperStatus();

	Task<DeviceOperationResult> PrintPdf(Stream data, int fromPage = 0, int toPage = 0);

	Task<DeviceOperationResult> PrintImage(byte[] data);

	Task<DeviceOperationResult> PrintText(TextData[] data);

	int GetPaperWidth();

	int? GetPaperHeight();

	bool GetUseDispenserForPrinting();
}
