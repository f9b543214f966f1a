namespace RALDATIA.Devices.Shared;

/// <summary>
/// HardwareFail is zero and therefore the default for every result.
/// </summary>
public enum DeviceOperationFailReason
{
    HardwareFail,
	
    BadArguments,
	
    TryLater,
    
    Initialization,

    /// <summary>
    /// A failure that is not a fault: the operation waits for something else (platform client,
    /// API start-up), so the device goes Offline instead of Degraded and is simply tried again.
    /// </summary>
    WithoutComplaint,

    // Names the drivers and callers use for the same reasons.
    None = HardwareFail,
    Undefined = HardwareFail,
    NotFound = HardwareFail,
    UsageErrors = BadArguments,
    NotSupportedInSettings = BadArguments,
    Busy = TryLater,
    DeviceBusy = TryLater,
    DeviceIsBusy = TryLater,
    UnavailableForNow = TryLater,
    DeviceUnavailable = TryLater,
    WrongState = TryLater,
    DeviceWrongState = TryLater,
    PostponedOperation = WithoutComplaint,
    DependentOperation = WithoutComplaint,
    AuthClientNotInitialized = WithoutComplaint,
    MonitoringUnavailable = WithoutComplaint
}
