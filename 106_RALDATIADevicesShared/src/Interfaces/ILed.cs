using System.Drawing;

namespace RALDATIA.Devices.Shared.Interfaces;

public interface ILed : IDevice
{
	bool IsOnLastState(int number);

	Color LastColor(int number);

	Task<DeviceOperationResult> On(int number);

	Task<DeviceOperationResult> On(int number, string colorString, bool blink);

	Task<DeviceOperationResult> On(int number, byte red, byte green, byte blue, bool blink);

	Task<DeviceOperationResult> On(int number, Color color, bool blink);

	Task<DeviceOperationResult> Off(int number);

	Task<DeviceOperationResult> OffAll();
}
