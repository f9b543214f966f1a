/*
 * Outcome of a device call, holding a success flag, a message, an optional code and a fail reason,
 * built either from explicit values or from an error enum.
 */
namespace RALDATIA.Devices.Shared;

public class DeviceOperationResult
{
    public bool IsSuccessful { get; }
    public string? Message { get; }
    public string? AdditionalMessage { get; }
    public string? Code { get; }

    /// <summary>
    /// Defaults to HardwareFail even for successful results, so it means something only when
    /// IsSuccessful is false.
    /// </summary>
    public DeviceOperationFailReason FailReason { get; }
    
    public DeviceOperationResult(bool isSuccessful = true, string? message = null, string? code = null, DeviceOperationFailReason failReason = DeviceOperationFailReason.HardwareFail)
    {
        IsSuccessful = isSuccessful;
        Message = message;
        Code = code;
        FailReason = failReason;
    }
    
    /// <summary>
    /// The same result for callers that name the flag "success"; a positional bool picks the
    /// constructor above.
    /// </summary>
    public DeviceOperationResult(bool? success, string? message = null, string? code = null, DeviceOperationFailReason failReason = DeviceOperationFailReason.HardwareFail)
        : this(success ?? true, message, code, failReason)
    {
    }

    public DeviceOperationResult(bool isSuccessful, string? message, DeviceOperationFailReason failReason)
        : this(isSuccessful, message, null, failReason)
    {
    }

    public DeviceOperationResult(Enum code) : this(code, null)
    {
        
    }

    public DeviceOperationResult(Enum code, string? additionalMessage)
    {
        // Counts as success only when code has the same enum type and value as
        // ErrorConstants.Common.Ok; an equal number from another enum type counts as failure.
        IsSuccessful = object.Equals(code, ErrorConstants.Common.Ok);
        Message = GalraNo.Common.Models.Errors.ErrorCodeExtension.GetMessage(code);
        Code = GalraNo.Common.Models.Errors.ErrorCodeExtension.GetCode(code);
        FailReason = DeviceOperationFailReason.HardwareFail;
        // Only this constructor sets AdditionalMessage; the others leave it null.
        AdditionalMessage = additionalMessage;
    }
}
