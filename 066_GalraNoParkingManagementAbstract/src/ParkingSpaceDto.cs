/*
 * A full parking space: shared fields plus identifier, company and the full long-term booking
 * model.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class ParkingSpaceDto : ParkingSpaceProperties, IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public LongTermBookingDto LongTermBooking { get; set; }
}
