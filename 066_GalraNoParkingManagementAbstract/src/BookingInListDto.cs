/*
 * A booking summary for lists that nests parking space and time slot summaries and display names
 * instead of bare identifiers. It does not inherit BookingProperties, so it repeats those fields
 * and adds status, trigger and creator.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class BookingInListDto : IModelWithId
{
    #region implementation of the interface 'IModelWithId'

    public Guid Id { get; set; }

    #endregion

    public ParkingSpaceInfoDto ParkingSpace { get; set; }

    public string UserFullName { get; set; }
    /// <summary>
    /// UserId and VisitorId are both nullable, so the type itself requires neither.
    /// </summary>
    public Guid? UserId { get; set; }

    public Guid? VisitorId { get; set; }

    public string[] LicensePlates { get; set; }

    public BookingTimeSlotDto BookingTimeSlot { get; set; }

    public DateTime StartDateTime { get; set; }
    /// <summary>
    /// Nullable, unlike StartDateTime, so a booking can be listed without an end.
    /// </summary>
    public DateTime? EndDateTime { get; set; }

    public bool LongTerm { get; set; }

    public BookingStatus Status { get; set; }
    public ChangeBookingStatusTrigger ChangeStatusTrigger { get; set; }

    public Guid CreatedBy { get; set; }

    public string CreatedByFullName { get; set; }
}
