/*
 * Asks for an API token for one hardware instance, giving its name, expiry time and roles.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class GenerateApiTokenRequest
{
    public Guid HardwareInstanceId { get; set; }
    public string HardwareName { get; set; }
    public DateTime ExpireAt { get; set; }
    public string[] Roles { get; set; }
}
