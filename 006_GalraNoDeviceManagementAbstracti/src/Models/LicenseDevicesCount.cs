/*
 * Pairs a license id with the number of devices counted for it.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class LicenseDevicesCount
    {
        public Guid LicenseId { get; set; }
        public int DevicesCount { get; set; }
    }
}
