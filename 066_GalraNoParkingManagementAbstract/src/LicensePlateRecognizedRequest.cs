/*
 * A request naming the device that read a plate and the plate text.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class LicensePlateRecognizedRequest
{
    public string DeviceHardwareName { get; set; }
    public string LicensePlate { get; set; }
}
