namespace RALDATIA.Devices.Shared.Interfaces;

public interface IProximitySensor : IDevice
{
	bool IsObjectNearbyPresentLastState { get; }

	double? LastDistance { get; }

	/// <summary>
	/// Distance range in which an object counts as present (set through the agent's API).
	/// </summary>
	ProximityProcessingOptions ProcessingOptions { get; set; }

	Task<DeviceOperationResult<bool>> GetObjectNearbyPresent();
}
