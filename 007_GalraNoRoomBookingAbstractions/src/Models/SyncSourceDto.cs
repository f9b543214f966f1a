/*
 * Adds an id to the sync source properties.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class SyncSourceDto : SyncSourceProperties, IModelWithId
    {
        public Guid Id { get; set; }
    }
}
