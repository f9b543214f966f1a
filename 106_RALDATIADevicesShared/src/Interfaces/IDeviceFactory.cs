namespace RALDATIA.Devices.Shared.Interfaces;

public interface IDeviceFactory
{
	Task<IDevice[]> BuildDevices(string filePath);

	Task<IDevice?> CreateDevice(DeviceConfiguration deviceElement);

	Guid GetDeviceIdByType(Type type);

	Type? GetDeviceTypeById(Guid id);
}
