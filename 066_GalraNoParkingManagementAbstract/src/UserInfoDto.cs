/*
 * A user identifier with that user's license plates.
 */
using System;

// ReSharper disable once CheckNamespace
namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class UserInfoDto
{
    public Guid Id { get; set; }

    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public string[] LicensePlates { get; set; } = Array.Empty<string>();
}
