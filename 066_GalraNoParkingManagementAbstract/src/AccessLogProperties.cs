/*
 * Shared fields of one access event: plate, optional booking, access method, event kind and its
 * date and time.
 */
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class AccessLogProperties
{
    public Guid? BookingId { get; set; }

    public string LicensePlate { get; set; }

    public AccessMethod AccessMethod { get; set; }

    public Event Event { get; set; }

    public DateTime EventDateTime { get; set; }
}
