/*
 * A booking limit tied to a role: a maximum booking count, a time range given as number and unit,
 * and the space types it covers.
 */
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class RuleDto
{
    /// <summary>
    /// Nullable, so a rule can be sent without an identifier.
    /// </summary>
    public Guid? Id { get; set; }

    public short TimeRangeLimitNumber { get; set; }
    public short MaxNumberOfBookings { get; set; }
    public TimeRangeLimitUnit TimeRangeLimitUnit { get; set; }

    public ParkingSpaceType[] ParkingSpaceTypes { get; set; }

    public Guid RoleId { get; set; }
}
