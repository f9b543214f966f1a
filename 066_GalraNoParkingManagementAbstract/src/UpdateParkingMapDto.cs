/*
 * A map update that reuses the map fields with a nullable Id.
 */
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class UpdateParkingMapDto : ParkingMapProperties
{
    public Guid? Id { get; set; }
}
