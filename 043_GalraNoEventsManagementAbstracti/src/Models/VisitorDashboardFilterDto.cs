/*
 * Dashboard filter that picks a statistic type and can narrow it to one visit type id.
 */
using System;
using GalraNo.EventsManagement.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class VisitorDashboardFilterDto
{
    public DashboardStatisticType StatisticType { get; set; }

    public Guid? VisitTypeId { get; set; }
}
