/*
 * Wraps an array of DeviceLogModel entries in a single Items property.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceLogsModel
{
    public DeviceLogModel[] Items { get; set; }
}
