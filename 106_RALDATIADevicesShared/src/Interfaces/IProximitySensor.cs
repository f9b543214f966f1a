namespace RALDATIA.Devices.Shared.Interfaces;

public interface IProximitySensor : IDevice
{
	bool IsObjectNearbyPresentLastState { get; }

	double? LastDistance { get; }

	Task<DeviceOperationResult<bool>> GetObjectNearbyPresent();
}
