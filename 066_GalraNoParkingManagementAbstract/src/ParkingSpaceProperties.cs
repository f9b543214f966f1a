/*
 * Parking space fields shared by the create, update, list and full models, including whether the
 * space can be booked.
 */
using GalraNo.ParkingManagement.Domain.Shared.Enums;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class ParkingSpaceProperties
{
    public string Number { get; set; }

    public string Level { get; set; }

    public string Area { get; set; }

    public ParkingSpaceType Type { get; set; }

    public bool AvailableForBooking { get; set; }
}
