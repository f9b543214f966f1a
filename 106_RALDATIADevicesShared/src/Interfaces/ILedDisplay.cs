namespace RALDATIA.Devices.Shared.Interfaces;

public interface ILedDisplay : IDevice
{
	int SupportedLines { get; }

	string[] Lines { get; }

	Task<DeviceOperationResult> Display(string[] lines);
}
