/*
 * A request naming the scanning device, the scanned code and a license plate.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class CodeScannedRequest
{
    public string DeviceHardwareName { get; set; }
    public string Code { get; set; }
    public string LicensePlate { get; set; }
}
