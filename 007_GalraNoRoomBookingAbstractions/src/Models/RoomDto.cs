/*
 * Adds an id, a location name and a source system to the room properties.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class RoomDto : RoomProperties, IModelWithId
    {
        public Guid Id { get; set; }

        public string LocationName { get; set; }
        public SourceSystem SourceSystem { get; set; }
    }
}
