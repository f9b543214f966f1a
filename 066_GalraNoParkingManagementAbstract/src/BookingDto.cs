using GalraNo.Common.Models.Interfaces;
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

/// <summary>
/// A full booking: the editable fields from BookingProperties plus the identifier and current
/// status, which the base class does not carry.
/// </summary>
public class BookingDto : BookingProperties, IModelWithId
{
    #region implementation of the interface 'IModelWithId'

    public Guid Id { get; set; }

    #endregion

    public BookingStatus Status { get; set; }
}
