/*
 * A slimmer long-term booking for space lists: user, creator and plates only, with no Id, status
 * or slot.
 */
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class LongTermBookingInListDto
{
    public Guid? UserId { get; set; }

    public string UserFullName { get; set; }

    public Guid CreatedBy { get; set; }

    public string CreatedByFullName { get; set; }

    public string[] LicensePlates { get; set; }
}
