/*
 * Exception that carries a failed DeviceOperationResult, takes its message as the exception
 * message and exposes its fail reason.
 */
namespace RALDATIA.Devices.Shared.Exceptions;

public class DeviceOperationException : Exception
{
    public DeviceOperationResult DeviceOperationResult { get; }
    
    public DeviceOperationFailReason FailReason => DeviceOperationResult.FailReason;
    
    public DeviceOperationException(DeviceOperationResult operationResult): base(operationResult.Message)
    {
        DeviceOperationResult = operationResult;
    }

    /// <summary>
    /// Throws for any result whose IsSuccessful is false and returns quietly otherwise.
    /// </summary>
    public static void ThrowIfNotSuccessful(DeviceOperationResult operationResult)
    {
        if (!operationResult.IsSuccessful)
        {
            throw new DeviceOperationException(operationResult);
        }
    }
}
