/*
 * A named daily time slot given as times of day, with a late arrival tolerance and an in-use flag.
 */
using System;

// ReSharper disable once CheckNamespace
namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class BookingTimeSlotDto
{
    /// <summary>
    /// The Id is nullable, so a slot can exist without one.
    /// </summary>
    public Guid? Id { get; set; }

    public string Name { get; set; }

    public TimeSpan StartTime { get; set; }

    public TimeSpan EndTime { get; set; }

    public int LateArrivalTolerance { get; set; }

    public bool InUse { get; set; }
}
