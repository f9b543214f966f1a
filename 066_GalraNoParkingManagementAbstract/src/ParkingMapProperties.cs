/*
 * Map fields shared by ParkingMapDto and UpdateParkingMapDto.
 */
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class ParkingMapProperties
{
    public string Name { get; set; }

    public string Level { get; set; }

    public Guid FileId { get; set; }
}
