/*
 * The free and total parking space counts for one parking space type.
 */
using GalraNo.ParkingManagement.Domain.Shared.Enums;

// ReSharper disable once CheckNamespace
namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class ParkingSpaceStatisticsDto
{
    public ParkingSpaceType Type { get; set; }

    public int FreeSpaces { get; set; }

    public int TotalSpaces { get; set; }
}
