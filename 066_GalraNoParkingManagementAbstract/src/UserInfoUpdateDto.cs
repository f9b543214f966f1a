/*
 * A request pairing a user identifier with a new set of plates.
 */
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class UserInfoUpdateDto
{
    public Guid UserId { get; set; }

    public string[] LicensePlates { get; set; }
}
