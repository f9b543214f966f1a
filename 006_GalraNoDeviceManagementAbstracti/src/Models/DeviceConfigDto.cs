/*
 * Configuration text with an integer version and a flag telling whether rollback is possible.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceConfigDto
{
    public string ConfigText { get; set; }
    public int Version { get; set; }
    public bool CanRollback { get; set; }
}
