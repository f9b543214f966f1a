/*
 * Booking fields shared by the create and update models and by BookingDto; only ParkingSpaceId and
 * StartDateTime are non-nullable.
 */
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class BookingProperties
{
    public Guid ParkingSpaceId { get; set; }

    public Guid? UserId { get; set; }
    public Guid? VisitorId { get; set; }

    public string[] LicensePlates { get; set; }

    /// <summary>
    /// Nullable, so a booking can carry a start time without naming a slot.
    /// </summary>
    public Guid? BookingTimeSlotId { get; set; }
    public DateTime StartDateTime { get; set; }
    public DateTime? EndDateTime { get; set; }
    
    public bool LongTerm { get; set; }
}
