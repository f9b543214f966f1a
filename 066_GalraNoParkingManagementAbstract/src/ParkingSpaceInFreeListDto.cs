/*
 * A parking space in a free-space list: location, type and its free time slots. Unlike
 * ParkingSpaceInListDto it does not extend ParkingSpaceProperties, so it lacks
 * AvailableForBooking, and Number carries the ClientSideLikeFilter attribute.
 */
using GalraNo.Common.Domain.Entities;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

// ReSharper disable once CheckNamespace
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class ParkingSpaceInFreeListDto : IModelWithId
{
    #region Implementation of the `IModelWithId` interface

    public Guid Id { get; set; }

    #endregion

    public Guid CompanyId { get; set; }

    [ClientSideLikeFilter]
    public string Number { get; set; }

    public string Level { get; set; }

    public string Area { get; set; }

    public ParkingSpaceType Type { get; set; }

    public FreeBookingTimeSlotDto[] FreeSlots { get; set; }
}
