/*
 * A long-term booking attached to a ParkingSpaceDto: user and creator with display names, plates,
 * status and time slot. It has no dates and no parking space reference, unlike BookingInListDto.
 */
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class LongTermBookingDto
{
    public Guid Id { get; set; }

    public Guid? UserId { get; set; }

    public string UserFullName { get; set; }

    public Guid CreatedBy { get; set; }

    public string CreatedByFullName { get; set; }

    public string[] LicensePlates { get; set; }

    public BookingStatus Status { get; set; }

    public BookingTimeSlotDto BookingTimeSlot { get; set; }
}
