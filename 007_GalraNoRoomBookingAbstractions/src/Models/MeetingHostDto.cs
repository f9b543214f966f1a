/*
 * Holds a meeting host's id, email and names to satisfy IPersonBasicProperties, and is the type of
 * MeetingProperties.Host.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class MeetingHostDto : IPersonBasicProperties
    {
        public Guid Id { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
