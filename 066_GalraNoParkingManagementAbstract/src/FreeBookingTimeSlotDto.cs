/*
 * A reduced time slot used for a free space's FreeSlots; it has no tolerance or in-use fields,
 * unlike BookingTimeSlotDto.
 */
using System;

// ReSharper disable once CheckNamespace
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class FreeBookingTimeSlotDto
{
    public Guid? Id { get; set; }

    public string Name { get; set; }

    public TimeSpan StartTime { get; set; }

    public TimeSpan EndTime { get; set; }
}
