/*
 * Declares the station's configuration loading and storage locking: one storage, a listed set, or
 * the overloads without ids, which the controller calls when no ids are given. It also declares
 * reading lock states keyed by storage id.
 */
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared;

namespace RALDATIA.Plugin.OrderStation.Interfaces;

public interface IStationManager
{
	Task LoadConfiguration(CancellationToken token);

	Task<DeviceOperationResult> UnlockStorage(Guid storageId, int autoLockTimeoutMilliseconds);

	Task<DeviceOperationResult> LockStorage(Guid storageId);

	Task<DeviceOperationResult> UnlockStorages(Guid[] storagesIds, int autoLockTimeoutMilliseconds);
	Task<DeviceOperationResult> LockStorages(Guid[] storagesIds);

	Task<DeviceOperationResult> UnlockStorages();
	Task<DeviceOperationResult> LockStorages();
	Task<Dictionary<Guid, LockStateDto>> GetStoragesLocksState();
}
