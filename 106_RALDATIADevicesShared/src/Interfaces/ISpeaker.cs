namespace RALDATIA.Devices.Shared.Interfaces;

public interface ISpeaker : IDevice
{
	DeviceOperationResult SetVolume(int value);

	DeviceOperationResult<int> GetVolume();
}
