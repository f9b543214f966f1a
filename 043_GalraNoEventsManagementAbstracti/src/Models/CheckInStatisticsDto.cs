/*
 * Dashboard chart data: the chosen statistic type plus an array of CheckInStatisticItemDto counts.
 */
using GalraNo.EventsManagement.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class CheckInStatisticsDto
{
    public DashboardStatisticType StatisticType { get; set; }

    public CheckInStatisticItemDto[] Items { get; set; }
}
