namespace RALDATIA.Devices.Shared.Interfaces;

/// <summary>
/// A device driver type, exported by each driver assembly for MEF: hardware id and the device class.
/// </summary>
public interface IDeviceType
{
	Guid Id { get; }

	Type Type { get; }
}
