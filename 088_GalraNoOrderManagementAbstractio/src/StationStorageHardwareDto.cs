/*
 * Per-storage hardware wiring: an Id, an enabled flag, and for the lock and the LED each a
 * nullable device id with an int port. It repeats the hardware fields of
 * StationStoragePropertiesDto, minus the Name, and adds an Id.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class StationStorageHardwareDto
    {
        public Guid Id { get; set; }
        public bool Enabled { get; set; }
        public Guid? LockDeviceHardwareId { get; set; }
        public int LockPort { get; set; }
        public Guid? LedDeviceHardwareId { get; set; }
        public int LedPort { get; set; }
    }
}
