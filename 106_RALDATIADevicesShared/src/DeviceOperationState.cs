namespace RALDATIA.Devices.Shared;

/// <summary>
/// The operation a busy device is running.
/// </summary>
public enum DeviceOperationState
{
	Undefined = 0,
	CardGiveOut = 1
}
