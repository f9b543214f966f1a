/*
 * Holds a scanned code and a device name, set once and read-only afterwards.
 */
namespace RALDATIA.Messages;

public class BarcodeScannedMessage(string deviceName, string code)
{
    public string Code { get; } = code;
    public string DeviceName { get; } = deviceName;
}
