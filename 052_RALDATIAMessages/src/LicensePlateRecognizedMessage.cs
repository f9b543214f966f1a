/*
 * Holds a recognized plate string and a device name, both read-only after construction.
 */
namespace RALDATIA.Messages;

public class LicensePlateRecognizedMessage(string deviceName, string licensePlate)
{
    public string LicensePlate { get; } = licensePlate;
    public string DeviceName { get; } = deviceName;
}
