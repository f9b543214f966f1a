/*
 * An access log entry as shown in a list: the shared log fields plus an identifier and the linked
 * booking summary.
 */
using GalraNo.Common.Models.Interfaces;
using System;
using System.Text.Json.Serialization;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class AccessLogInListDto : AccessLogProperties, IModelWithId
{
    #region implementation of the interface 'IModelWithId'

    public Guid Id { get; set; }

    #endregion

    /// <summary>
    /// System.Text.Json skips this property in both directions.
    /// </summary>
    [JsonIgnore]
    public string[] LicensePlates { get; set; }

    public BookingInListDto BookingInfo { get; set; }
}
