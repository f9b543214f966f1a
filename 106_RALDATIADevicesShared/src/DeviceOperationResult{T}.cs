/*
 * Adds a typed Data payload to DeviceOperationResult.
 */
namespace RALDATIA.Devices.Shared;

public class DeviceOperationResult<T> : DeviceOperationResult
{
    public T? Data { get; }
    
    public DeviceOperationResult(bool isSuccessful, string? message) : base(isSuccessful, message)
    {

    }
    
    public DeviceOperationResult(T? data, bool isSuccessful = true, string? message = null, string? code = null, DeviceOperationFailReason failReason = DeviceOperationFailReason.HardwareFail) : base(isSuccessful, message, code, failReason)
    {
        Data = data;
    }
    
    /// <summary>
    /// Copies only IsSuccessful and Message from the given result; its Code, AdditionalMessage and
    /// FailReason are not carried over, so FailReason falls back to HardwareFail.
    /// </summary>
    public DeviceOperationResult(T? data, DeviceOperationResult deviceOperationResult) : base(deviceOperationResult.IsSuccessful, deviceOperationResult.Message)
    {
        Data = data;
    }
}
