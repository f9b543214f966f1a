/*
 * Adds an id and a room count to the location's external id and name.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class LocationDto : LocationProperties, IModelWithId
    {
        public Guid Id { get; set; }
        public int NumberOfRooms { get; set; }
    }
}
