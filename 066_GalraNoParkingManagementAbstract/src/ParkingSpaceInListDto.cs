/*
 * A parking space row for lists: shared fields, identifier, company and the reduced long-term
 * booking.
 */
using GalraNo.Common.Models.Interfaces;
using System;
using System.Text.Json.Serialization;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class ParkingSpaceInListDto : ParkingSpaceProperties, IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    /// <summary>
    /// System.Text.Json skips this property on both serialization and deserialization.
    /// </summary>
    [JsonIgnore]
    public string[] LicensePlates { get; set; }

    public LongTermBookingInListDto LongTermBooking { get; set; }
}
