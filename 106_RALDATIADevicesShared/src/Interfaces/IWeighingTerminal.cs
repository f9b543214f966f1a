using RALDATIA.Devices.Shared.Models;

namespace RALDATIA.Devices.Shared.Interfaces;

public interface IWeighingTerminal : IDevice
{
	long LastWeight { get; }

	string LastAlibiNumber { get; }

	double LastWeightKg { get; }

	Task<DeviceOperationResult<long>> GetWeight();

	Task<DeviceOperationResult<StableWeight>> GetStableWeight();
}
