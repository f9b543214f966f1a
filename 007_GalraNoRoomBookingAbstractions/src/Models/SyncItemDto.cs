/*
 * Adds an id and the room's external id to the sync item properties.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class SyncItemDto : SyncItemProperties, IModelWithId
    {
        public Guid Id { get; set; }
        public string RoomExternalId { get; set; }
    }
}
