/*
 * A device configuration, held as an array of hardware items.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class DeviceConfigurationDto
{
    public HardwareItemDto[] Items { get; set; }
}
