namespace RALDATIA.Agent.Shared.Enums;

public enum OperationResultCode
{
    /// <summary>
    /// Undefined is the default value of this type.
    /// </summary>
    Undefined,
    Ok,
    KnownError,

    // The message holds the error code the server returned (110 ConfirmActivation), which 077
    // reads as the firmware-mismatch resource key.
    CustomErrorCode = KnownError,
    FirmwareVersionMismatch = KnownError
}
