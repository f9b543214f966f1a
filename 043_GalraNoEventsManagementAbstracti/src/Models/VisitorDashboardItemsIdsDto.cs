/*
 * Identifies one dashboard item by its event id and visitor id.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class VisitorDashboardItemsIdsDto
{
    public Guid EventId { get; set; }

    public Guid VisitorId { get; set; }
}
