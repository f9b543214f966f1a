/*
 * Recurrence rule: a name, the recurrence type, an int Recurs value, and optional end conditions
 * by occurrence count or by date.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventRecurSettingsProperties
{
    public string Name { get; set; }

    public EventRecurType RecurType { get; set; }

    public int Recurs { get; set; }

    public int? EndAfterOccurences { get; set; }

    public DateTime? EndBy { get; set; }
}
