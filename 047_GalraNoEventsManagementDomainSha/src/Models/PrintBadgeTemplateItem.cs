/*
 * Pairs a visit type id with a badge id.
 */
using System;

namespace GalraNo.EventsManagement.Domain.Shared.Models;

public sealed class PrintBadgeTemplateItem
{
    public Guid VisitTypeId { get; set; }
    public Guid BadgeId { get; set; }
}
