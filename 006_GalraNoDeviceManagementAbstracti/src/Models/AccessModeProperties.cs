/*
 * Holds an access mode's name and configuration text, with no identifier.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public class AccessModeProperties
{
    public string Name { get; set; }
    public string Config { get; set; }
}
