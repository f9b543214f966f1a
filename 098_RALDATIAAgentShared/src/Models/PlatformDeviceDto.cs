/*
 * Platform device record: id, name, group name and an address object holding coordinates.
 */
using System;

namespace RALDATIA.Agent.Shared.Models
{
    public class PlatformDeviceDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string GroupName { get; set; }
        public PlatformDeviceAddressDto Address { get; set; }
    }
}
