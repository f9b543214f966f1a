/*
 * The parking space summary nested in BookingInListDto. It repeats location and type from
 * ParkingSpaceProperties without inheriting them, so it omits AvailableForBooking.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class ParkingSpaceInfoDto : IModelWithId
{
    #region Implementation of the `IModelWithId` interface

    public Guid Id { get; set; }

    #endregion

    public string Number { get; set; }

    public string Level { get; set; }

    public string Area { get; set; }

    public ParkingSpaceType Type { get; set; }
}
