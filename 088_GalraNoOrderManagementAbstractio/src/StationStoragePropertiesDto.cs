/*
 * Storage fields shared by the create, update and read models: a name, an enabled flag, and a lock
 * and an LED that each pair a nullable device id with an int port. A port is a plain int, so it is
 * 0 when unset even while its device id is null.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class StationStoragePropertiesDto
    {
        public string Name { get; set; }
        public Guid? LockDeviceHardwareId { get; set; }
        public int LockPort { get; set; }
        public Guid? LedDeviceHardwareId { get; set; }
        public int LedPort { get; set; }
        public bool Enabled { get; set; }
    }
}
