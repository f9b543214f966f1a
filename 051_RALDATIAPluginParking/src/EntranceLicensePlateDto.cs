/*
 * Pairs a license plate string with a device hardware name, as returned by the last-license-plate
 * endpoint.
 */
namespace RALDATIA.Plugin.Parking;

public class EntranceLicensePlateDto
{
    public string DeviceHardwareName
    {
        get; set;
    }
    public string LicensePlate
    {
        get; set;
    }
}
