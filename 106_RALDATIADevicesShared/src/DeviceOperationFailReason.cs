namespace RALDATIA.Devices.Shared;

/// <summary>
/// HardwareFail is zero and therefore the default for every result.
/// </summary>
public enum DeviceOperationFailReason
{
    HardwareFail,
	
    BadArguments,
	
    TryLater,
    
    Initialization
}
