/*
 * Adds the target person's id to the editable person fields.
 */
using System;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class UpdatePersonDto : PersonProperties
    {
        public Guid Id { get; set; }
    }
}
