namespace RALDATIA.Devices.Shared.Interfaces;

public interface ILock : IDevice
{
	event LockReadStateChangedDelegate LockReadStateChanged;

	event DoorReadStateChangedDelegate DoorReadStateChanged;

	Task<DeviceOperationResult> CheckLock(int number);

	bool IsLockedReadLastState(int number);

	bool IsLockedWriteLastState(int number);

	bool IsDoorClosedReadLastState(int number);

	void SetReadLocked(int number, bool value);

	void SetReadDoorClosed(int number, bool value);

	Task<DeviceOperationResult> Lock();

	Task<DeviceOperationResult> UnLock();

	Task<DeviceOperationResult> Lock(int number);

	Task<DeviceOperationResult> UnLock(int number);

	Task<DeviceOperationResult> UnLock(int number, int autoLockTime);
}
