/*
 * Pairs a scanned barcode string with a DeviceOperationResult built from the success flag and
 * message, and defaults to success.
 */
namespace RALDATIA.Devices.Shared;

public class BarcodeScanResult
{
    public BarcodeScanResult(string barcode, bool isSuccessful = true, string? message = null)
    {
        Barcode = barcode;
        OperationResult = new DeviceOperationResult(isSuccessful, message);
    }
    
    public string Barcode { get; }
    public DeviceOperationResult OperationResult { get; }
}
