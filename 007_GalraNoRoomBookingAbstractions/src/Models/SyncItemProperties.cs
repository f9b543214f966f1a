/*
 * Links a room to a synchronization source with a sync type and an active flag.
 */
using System;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class SyncItemProperties
    {
        public bool IsActive { get; set; }
        public Guid SynchronizationSourceId { get; set; }

        public SyncType SynchronizationType { get; set; }
        public Guid RoomId { get; set; }
    }
}
