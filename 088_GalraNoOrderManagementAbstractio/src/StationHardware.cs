/*
 * Hardware-side view of a station: its Id, enabled flag, and the lock and LED wiring of each
 * storage as StationStorageHardwareDto items.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class StationHardware
    {
        public Guid Id { get; set; }
        public bool Enabled { get; set; }
        public StationStorageHardwareDto[] Storages { get; set; }
    }
}
