/*
 * Pairs a read RFID code with a DeviceOperationResult built from the success flag and message.
 */
namespace RALDATIA.Devices.Shared;

public class RfidReadResult
{
    public RfidReadResult(string code, bool isSuccessful = true, string? message = null)
    {
        Code = code;
        OperationResult = new DeviceOperationResult(isSuccessful, message);
    }
    
    public string Code { get; }
    public DeviceOperationResult OperationResult { get; }
}
